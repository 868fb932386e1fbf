// Stand-in for the add-in's update server (https://www.updates.example): a small HTTPS server on
// loopback that serves the files of a folder by the request's path. The add-in reaches it as a proxy
// (http_proxy=http://127.0.0.1:<port>): it asks for a tunnel (CONNECT), and the request inside comes
// after the TLS handshake, for which the server shows the certificate it is given (a .pfx made by
// run.sh, which also has Mono trust it). Plain http is refused, as the add-in never uses it.
// Usage: UpdateServer.exe <port> <folder> <certificate.pfx>.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace UpdateServer
{
    public static class Server
    {
        private static TcpListener listener;

        /// <summary>The folder that is served; it may be changed while the server runs.</summary>
        public static string Folder { get; set; }

        /// <summary>The certificate shown for www.updates.example.</summary>
        public static X509Certificate2 Certificate { get; private set; }

        public static int Main(string[] args)
        {
            int port = Start(int.Parse(args[0]), args[1], args[2]);
            Console.WriteLine("Update server (proxy) on http://127.0.0.1:" + port + "/ serving " + Folder);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>Starts listening on 127.0.0.1 (port 0 picks a free one) and returns the port.</summary>
        public static int Start(int port, string folder, string certificate)
        {
            Folder = folder;
            Certificate = new X509Certificate2(certificate, "");
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start(listener);
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public static void Stop()
        {
            listener.Stop();
        }

        private static void Accept(object state)
        {
            var server = (TcpListener)state;
            try
            {
                while (true)
                {
                    TcpClient client = server.AcceptTcpClient();
                    new Thread(() => Answer(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { } // stopped
            catch (ObjectDisposedException) { }
        }

        private static void Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream network = client.GetStream())
            {
                if (ReadRequest(network)[0] != "CONNECT")
                {
                    Write(network, "HTTP/1.1 403 Forbidden", new byte[0]);
                    return;
                }
                byte[] established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                network.Write(established, 0, established.Length);
                using (var stream = new SslStream(network))
                {
                    stream.AuthenticateAsServer(Certificate, false, SslProtocols.Tls12, false);
                    string[] requestLine = ReadRequest(stream);
                    string target = requestLine.Length > 1 ? requestLine[1] : "/";
                    string file = Path.Combine(Folder, Uri.UnescapeDataString(target.Split('?')[0]).TrimStart('/'));
                    byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("Not found");
                    Write(stream, File.Exists(file) ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found", body);
                }
            }
        }

        /// <summary>Reads a request line and its headers (the client waits for the answer before it sends more).</summary>
        private static string[] ReadRequest(Stream stream)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { } // headers
            return requestLine;
        }

        private static void Write(Stream stream, string status, byte[] body)
        {
            byte[] head = Encoding.ASCII.GetBytes(status +
                "\r\nContent-Type: application/octet-stream\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
