// Stand-in for the add-in's update server (www.updates.example): a small HTTP server on loopback
// that serves the files of a folder by the request's path. The add-in reaches it as a proxy
// (http_proxy=http://127.0.0.1:<port>), so the request line carries the absolute URL; plain paths
// are served too. Usage: UpdateServer.exe <port> [folder], the folder defaulting to www beside it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UpdateServer
{
    public static class Server
    {
        private static TcpListener listener;

        /// <summary>The folder that is served; it may be changed while the server runs.</summary>
        public static string Folder { get; set; }

        public static int Main(string[] args)
        {
            int port = Start(int.Parse(args[0]), args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "www"));
            Console.WriteLine("Update server on http://127.0.0.1:" + port + "/ serving " + Folder);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>Starts listening on 127.0.0.1 (port 0 picks a free one) and returns the port.</summary>
        public static int Start(int port, string folder)
        {
            Folder = folder;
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
            using (NetworkStream stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { } // headers
                string target = requestLine.Length > 1 ? requestLine[1] : "/";
                string path = target.StartsWith("http://") ? new Uri(target).AbsolutePath : target.Split('?')[0];
                string file = Path.Combine(Folder, Uri.UnescapeDataString(path).TrimStart('/'));
                byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("Not found");
                string head = (File.Exists(file) ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") +
                    "\r\nContent-Type: application/octet-stream\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(body, 0, body.Length);
            }
        }
    }
}
