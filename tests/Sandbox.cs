/*
 * Builds a separate world for one test: a random temporary folder holding a freshly created sample
 * CRM, a copy of the sample mailbox, and add-in settings saved to point at both. It also opens an
 * Outlook application with the add-ins loaded and an explorer shown. Tests drive the explorer and
 * inspect results through Query, CrmRequests and the mailbox folder. Dispose closes the explorer
 * and disposes the loaded modules.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using AddinExpress.MSO;
using Mono.Data.Sqlite;
using OutlookAddin2.OBSATO;
using OutlookHost;

namespace OutlookAddin2.Tests
{
    /// <summary>
    /// One test's world: fresh working copies of the sample CRM and the sample mailbox, the add-in's
    /// saved settings pointed at them (as Setup would leave them), and the stand-in Outlook with the
    /// add-in loaded and its explorer window open.
    /// </summary>
    public sealed class Sandbox : IDisposable
    {
        /// <summary>
        /// A static constructor runs once per process, so the add-in assembly is registered only
        /// once however many sandboxes are created.
        /// </summary>
        static Sandbox()
        {
            AddinHost.Register(typeof(AddinModule).Assembly.Location);
        }

        public Sandbox(string type = "MDB")
        {
            Folder = Path.Combine(Path.GetTempPath(), "addin-tests", Path.GetRandomFileName());
            CrmFolder = Path.Combine(Folder, "crm");
            IniPath = Obsato.SampleCrm.Create(CrmFolder, type);
            // The sample CRM's own assembly is copied in as obsato.exe beside the ini; CrmRequests
            // reads the obsato.log in this same folder.
            File.Copy(typeof(Obsato.SampleCrm).Assembly.Location, Path.Combine(CrmFolder, "obsato.exe"));
            MailboxFolder = Path.Combine(Folder, "mailbox");
            Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mailbox"), MailboxFolder);
            Outlook = new OutlookApplication(MailboxFolder);

            // Each identifier list holds ten slots, and only slot 1 gets the incident pattern.
            // That matches the index 1 EmailEntityType returns for incident subjects in
            // SetupTests.
            var settings = new Settings
            {
                WelvarelCrmPath = IniPath,
                ColumnLayout = Enumerable.Repeat("", 10).ToList(),
                EmailIdentifier = Enumerable.Repeat("", 10).ToList(),
                EntityIdentifier = Enumerable.Repeat("", 10).ToList(),
            };
            settings.EmailIdentifier[1] = settings.EntityIdentifier[1] = "INC\\d{5}";
            var importFolder = Outlook.Folders().First(f => f.Name == "Welvarel CRM");
            // The move-to folder is stored as the import folder's name, store id and entry id.
            settings.MoveToFolder = new[] { importFolder.Name, importFolder.StoreID, importFolder.EntryID };
            App.UserSettings = settings;
            App.SaveUserSettings();

            Modules = AddinHost.LoadAddins(Outlook);
            Explorer = new ExplorerWindow(Outlook, Modules);
            Explorer.Show();
        }

        public string Folder { get; }
        public string CrmFolder { get; }
        public string IniPath { get; }
        public string MailboxFolder { get; }
        public OutlookApplication Outlook { get; }
        public List<ADXAddinModule> Modules { get; }
        public ExplorerWindow Explorer { get; }

        /// <summary>Reads the sample CRM's database directly.</summary>
        public DataTable Query(string sql, params object[] values)
        {
            // Each call opens its own connection to crm.db. The adapter's Fill runs any statement,
            // so Query also serves UPDATEs, and values bind by position to @p0, @p1 and so on.
            using (var con = new SqliteConnection("Data Source=" + Path.Combine(CrmFolder, "crm.db")))
            using (var cmd = new SqliteCommand(sql, con))
            {
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                var table = new DataTable();
                new SqliteDataAdapter(cmd).Fill(table);
                return table;
            }
        }

        /// <summary>The requests the CRM program was started with, waiting a while for the expected count.</summary>
        public string[] CrmRequests(int expected = 1)
        {
            string log = Path.Combine(CrmFolder, "obsato.log");
            // Polls every 100 ms, at most 100 times (about ten seconds), until the log exists with
            // at least the expected number of lines. If the log never appears, an empty array is
            // returned.
            for (int i = 0; i < 100 && (!File.Exists(log) || File.ReadAllLines(log).Length < expected); i++) Thread.Sleep(100);
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        public void Dispose()
        {
            Explorer.Close();
            foreach (var module in Modules) module.Dispose();
        }

        internal static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            // Recursive copy that handles subfolders first, then files; File.Copy throws if a
            // target file already exists.
            foreach (string dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }
    }
}
