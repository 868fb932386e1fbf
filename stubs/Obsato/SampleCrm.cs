// Stands in for a Welvarel CRM installation: makes the sample CRM database (SQLite, from the
// schema and data in stubs/crm), its attachment folders and the encrypted obsato.ini.
using System.IO;
using System.Text;
using Mono.Data.Sqlite;
using OutlookAddin2.OBSATO;

namespace Obsato
{
    public static class SampleCrm
    {
        /// <summary>
        /// Makes folder/crm.db, folder/mailattachments, folder/noteattachments and folder/obsato.ini
        /// for type "MDB" (Jet) or a SQL Server type such as "SQL", and returns the Windows-style
        /// path of obsato.ini, as a user types it in the add-in's Setup.
        /// </summary>
        public static string Create(string folder, string type = "MDB")
        {
            folder = Path.GetFullPath(folder);
            string windowsFolder = folder.Replace('/', '\\');
            Directory.CreateDirectory(Path.Combine(folder, "mailattachments"));
            Directory.CreateDirectory(Path.Combine(folder, "noteattachments"));
            string db = Path.Combine(folder, "crm.db");
            File.Delete(db);
            using (var con = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = db }.ConnectionString))
            {
                con.Open();
                using (var tran = con.BeginTransaction())
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = Script("schema.sql") + Script("sample.sql");
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "INSERT INTO setup (setupid, mailattachmentfolder, noteattachmentfolder) VALUES ('00', @mail, @note)";
                    cmd.Parameters.AddWithValue("@mail", windowsFolder + "\\mailattachments");
                    cmd.Parameters.AddWithValue("@note", windowsFolder + "\\noteattachments");
                    cmd.ExecuteNonQuery();
                    tran.Commit();
                }
            }

            // The add-in splits the decrypted text into lines and reads key=value pairs, trimmed.
            string ini = "[database]\r\ntype=" + type + "\r\ndatasource=" + windowsFolder + "\r\ncatalog=crm.db\r\n";
            if (type.ToUpper() != "MDB") ini += "userid=crm\r\npassword=welvarel\r\n";
            byte[] bytes = Encoding.ASCII.GetBytes(ini);
            Encryption.Encrypt(bytes); // encrypts the array in place
            File.WriteAllBytes(Path.Combine(folder, "obsato.ini"), bytes);
            return windowsFolder + "\\obsato.ini";
        }

        private static string Script(string name)
        {
            using (var reader = new StreamReader(typeof(SampleCrm).Assembly.GetManifestResourceStream(name)))
                return reader.ReadToEnd();
        }
    }
}
