// Stands in for the Welvarel CRM program obsato.exe, which the add-in starts with
// '/show:<entity>,<id>' or '/show:<entity>,(new)'. It logs each request to obsato.log beside it
// and shows it for 15 seconds. '/setup:<folder> [type]' makes the sample CRM in folder instead.
using System;
using System.IO;
using System.Windows.Forms;

namespace Obsato
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string request = string.Join(" ", args);
            if (request.StartsWith("/setup:"))
            {
                Console.WriteLine(SampleCrm.Create(args[0].Substring(7), args.Length > 1 ? args[1] : "MDB"));
                return 0;
            }

            // Started as \folder\obsato.exe under MONO_IOMAP, Mono puts the current folder before that path.
            string exe = typeof(Program).Assembly.Location;
            if (Path.DirectorySeparatorChar == '/' && exe.Contains("\\")) exe = exe.Substring(exe.IndexOf('\\')).Replace('\\', '/');
            string folder = Path.GetDirectoryName(exe);
            File.AppendAllText(Path.Combine(folder, "obsato.log"), request + Environment.NewLine);
            var form = new Form { Text = "Welvarel CRM", Width = 400, Height = 120 };
            form.Controls.Add(new Label { Text = request, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
            var timer = new Timer { Interval = 15000 };
            timer.Tick += (sender, e) => form.Close();
            timer.Start();
            Application.Run(form);
            return 0;
        }
    }
}
