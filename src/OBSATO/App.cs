/*
 * Holds the add-in's shared static state and the code that loads, checks and saves the user
 * settings. That state covers the active entity, e-mail flags and the loaded Settings. Settings
 * are XML-serialized to a config file in the Outlook folder, which is cut out of
 * Application.UserAppDataPath. LoadUserSettings fills UserSettings and then runs a chain of
 * checks: config path set, file present, connection string valid, attachment folder reachable. The
 * column-layout helpers read UserSettings lists by the position of ActiveEntity in EntityName, so
 * settings must be loaded and ActiveEntity set first. Serialization errors go through
 * AddTraceEntryToLogFile, which appends to a log under Documents and may show a dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace OutlookAddin2.OBSATO
{
    /// <summary>
    /// Every member except the empty constructor is static, so all callers share one set of
    /// active-entity, e-mail and settings state.
    /// </summary>
    class App
    {
        /// <summary>
        /// Members line up by position with EntityName and EntityType; for example
        /// (int)Entity.Account is 7, which picks "account" in EntityName and 2 in EntityType.
        /// </summary>
        public enum Entity { Dummy, Incident, Project, Contract, Opportunity, Salesorder, Invoice, Account, Contact, Asset, Campaign, }
        /// <summary>
        /// IndexOf returns the first match, so "contact" resolves to index 0, not 8, when the
        /// column-layout helpers look it up.
        /// </summary>
        public static List<string> EntityName = new List<string>() { "contact", "incident", "project", "contract", "opportunity", "salesorder", "invoice", "account", "contact", "asset", "campaign", };
        public static List<int> EntityType = new List<int>() { 1, 3, 4, 53, 22, 14, 84, 2, 1, 72, 59, };
        public static string ActiveNode { get; set; }
        public static string ActiveEntity { get; set; }
        public static string ActiveEntityKey { get; set; }
        public static string ActiveEntityID { get; set; }
        public static string ActiveEntityLabel { get; set; }
        public static Settings UserSettings { get; set; }
        public static string EmailMessageId { get; set; }
        public static string EmailReceivedByName { get; set; }
        public static bool EmailIsImported { get; set; }
        public static bool OpenRelatedEntity { get; set; }
        public static string ActiveRelatedEntity { get; set; }
        public static string ActiveRelatedEntityId { get; set; }
        public static string SenderSmtpAddress { get; set; }
        public static EmailActionType EmailAction;

        public enum EmailActionType { ImportEmail, CreateIncident, SendEmail }

        #region "Welvarel CRM Outlook AddIn"

        public App()
        {
        }

        /// <summary>
        /// Reloads the settings file on every call. If reading fails, DeSerializeObject yields null
        /// and the current UserSettings are kept through the ?? fallback.
        /// </summary>
        public static string GetWelvarelCrmPath()
        {
            // "Microsoft Outlook" is 17 characters long, so n + 17 cuts the app-data path just
            // after that folder name, e.g. "...\Microsoft Outlook\sub" becomes "...\Microsoft
            // Outlook".
            int n = Application.UserAppDataPath.IndexOf("Microsoft Outlook");
            string outlookFolder = Application.UserAppDataPath.Substring(0, n + 17);
            UserSettings = DeSerializeObject<Settings>(outlookFolder + "\\Welvarel CRM AddIn.config") ?? UserSettings;
            // A file holding 7 entries per list gets two empty entries added to each of the three
            // lists.
            if (UserSettings.EmailIdentifier.Count == 7)
            {
                UserSettings.ColumnLayout.Add("");
                UserSettings.ColumnLayout.Add("");
                UserSettings.EmailIdentifier.Add("");
                UserSettings.EmailIdentifier.Add("");
                UserSettings.EntityIdentifier.Add("");
                UserSettings.EntityIdentifier.Add("");
            }

            string path = UserSettings.WelvarelCrmPath;
            //Fix(remove) extra upperlevel for INI files downward compatibility 7.9.4 (ed incrmlicenseserver.ini)
            path = path.Substring(0, path.LastIndexOf("\\", path.Length - 2));
            return path;
        }

        /// <summary>
        /// ActiveEntity must be set and be one of the EntityName values; otherwise the index is -1
        /// and the list write fails.
        /// </summary>
        public static void SetColumnLayout(Settings settings, string columnWidth)
        {
            int i = EntityName.IndexOf(ActiveEntity.ToLower());
            settings.ColumnLayout[i] = columnWidth;
        }

        /// <summary>
        /// Replaces a null entry with "" and writes it back, so the caller and the settings both
        /// see an empty string rather than null.
        /// </summary>
        public static string GetColumnLayout(Settings settings)
        {
            int i = EntityName.IndexOf(ActiveEntity.ToLower());
            settings.ColumnLayout[i] = string.IsNullOrEmpty(settings.ColumnLayout[i]) ? "" : settings.ColumnLayout[i];
            return settings.ColumnLayout[i];
        }

        /// <summary>
        /// Returns true only when every check passes, stopping at the first one that fails.
        /// showError just suppresses the dialogs, not the checks. The two e-mail flags are reset on
        /// each call, before anything is read.
        /// </summary>
        public static bool LoadUserSettings(bool showError = true)
        {
            EmailIsImported = false;
            OpenRelatedEntity = false;

            int n = Application.UserAppDataPath.IndexOf("Microsoft Outlook");
            // The fallback folder name is still cut with n + 17 below.
            if (n < 0) { n = Application.UserAppDataPath.IndexOf("Microsoft Office Outlook"); }
            // The dialog does not stop the method; the substring and the load continue after it.
            if (n <= 0)
            {
                MessageBox.Show("Onbekende Outlook folder: " + Application.UserAppDataPath + ".\r\n\r\nNeem contact op met de Welvarel Support Desk.", "Welvarel CRM Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            string outlookFolder = Application.UserAppDataPath.Substring(0, n + 17);
            AddTraceEntryToLogFile("Add-in Folder " + outlookFolder, false);

            // A file that cannot be read counts as no settings.
            if (System.IO.File.Exists(outlookFolder + "\\Welvarel CRM AddIn.config") &&
                DeSerializeObject<Settings>(outlookFolder + "\\Welvarel CRM AddIn.config") is Settings saved)
            {
                UserSettings = saved;
                // Pads all three lists using EmailIdentifier's count: a file with 7 entries gets 3
                // more in each, and one with 10 or more gets none.
                for (int i = UserSettings.EmailIdentifier.Count; i < 10; i++)
                {
                    UserSettings.ColumnLayout.Add("");
                    UserSettings.EmailIdentifier.Add("");
                    UserSettings.EntityIdentifier.Add("");
                }
            }
            else
            {
                UserSettings = new Settings();
            }

            // The checks run in this order, each depending on the one before: a path is set, the
            // file exists, a connection can be built, and the attachment folder is reachable.
            if (string.IsNullOrEmpty(UserSettings.WelvarelCrmPath))
            {
                if (showError) MessageBox.Show("Geef in de Setup het pad naar het configuratiebestand 'obsato.ini' op.", "Welvarel CRM Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!System.IO.File.Exists(UserSettings.WelvarelCrmPath))
            {
                if (showError) MessageBox.Show("Geef in de Setup het juiste pad naar het configuratiebestand 'obsato.ini' op.", "Welvarel CRM Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (!Sql.IsValidConnectionString())
            {
                if (showError) MessageBox.Show("Het gebruik van de Add-in vereist Welvarel CRM versie 7.9.5 of hoger.", "Welvarel CRM Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Reads the attachment folder from the setup row with id '00'; if that directory does
            // not exist, the add-in reports it and is not usable.
            string mailattachmentfolder = Sql.RetrieveColumnValue("SELECT mailattachmentfolder FROM setup WHERE setupid = '00'");
            if (!System.IO.Directory.Exists(mailattachmentfolder))
            {
                if (showError) MessageBox.Show("De Add-in module heeft geen toegang tot de map '" + mailattachmentfolder + "'.", "Welvarel CRM Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the same checks as LoadUserSettings on the settings already in memory, without
        /// reloading them, and always shows its dialogs. It also guards against UserSettings being
        /// null.
        /// </summary>
        public static bool IsValidCrmConfigFile()
        {
            if (UserSettings == null)
            {
                MessageBox.Show("Geef in de Setup het pad naar het configuratiebestand 'obsato.ini' op.", "Welvarel CRM Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (!System.IO.File.Exists(UserSettings.WelvarelCrmPath))
            {
                MessageBox.Show("Geef in de Setup het juiste pad naar het configuratiebestand 'obsato.ini' op.", "Welvarel CRM Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!Sql.IsValidConnectionString())
            {
                MessageBox.Show("Database verbinding met OBSATO 7.9.6 of hoger kan niet worden opgezet, controleer het opgegeven obsato.ini bestand.", "Welvarel CRM Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            string mailattachmentfolder = Sql.RetrieveColumnValue("SELECT mailattachmentfolder FROM setup WHERE setupid = '00'");
            if (!System.IO.Directory.Exists(mailattachmentfolder))
            {
                MessageBox.Show("De Add-in module heeft geen toegang tot de map '" + mailattachmentfolder + "'.", "Welvarel CRM Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes to the same config file that LoadUserSettings reads, so saved changes are seen on
        /// the next load.
        /// </summary>
        public static void SaveUserSettings()
        {
            int n = Application.UserAppDataPath.IndexOf("Microsoft Outlook");
            string outlookFolder = Application.UserAppDataPath.Substring(0, n + 17);
            SerializeObject<Settings>(UserSettings, outlookFolder + "\\Welvarel CRM AddIn.config");
        }

        /// <summary>
        /// The serializer is built from the object's runtime type, not T. A null object writes
        /// nothing. Any failure is logged with a dialog and not rethrown.
        /// </summary>
        public static void SerializeObject<T>(T serializableObject, string fileName)
        {
            if (serializableObject == null) { return; }

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(serializableObject.GetType());
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                {
                    serializer.Serialize(stream, serializableObject);
                    stream.Position = 0;
                    xmlDocument.Load(stream);
                    // Save overwrites any existing file, and the whole XML is built in memory
                    // first.
                    xmlDocument.Save(fileName);
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                //Log exception here
                AddTraceEntryToLogFile(ex.Message + "\r\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Deserializes an xml file into an object
        /// </summary>
        public static T DeSerializeObject<T>(string fileName)
        {
            // An empty name returns default(T), which is null for Settings; callers rely on that
            // through ?? and the pattern match.
            if (string.IsNullOrEmpty(fileName)) { return default(T); }

            var result = default(T);

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // With XmlResolver null, external entities and DTD references are not fetched
                // while loading.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(fileName);
                string xmlString = xmlDocument.OuterXml;

                using (System.IO.StringReader read = new System.IO.StringReader(xmlString))
                {
                    Type outType = typeof(T);

                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(outType);
                    using (XmlReader reader = new XmlTextReader(read) { XmlResolver = null })
                    {
                        result = (T)serializer.Deserialize(reader);
                        reader.Close();
                    }

                    read.Close();
                }
            }
            catch (Exception ex)
            {
                //Log exception here
                AddTraceEntryToLogFile(ex.Message + "\r\n" + ex.StackTrace, true);
            }

            // After any failure this is still default(T), because the exception is logged and
            // swallowed.
            return result;
        }

        /// <summary>
        /// Appends to outlookaddin.log in a "Welvarel CRM" folder under the user's Documents,
        /// creating the folder if needed. A failure to write shows its own dialog and then carries
        /// on.
        /// </summary>
        public static void AddTraceEntryToLogFile(string text, bool showError = true)
        {
            string folder = System.IO.Path.Combine(Environment.ExpandEnvironmentVariables("%userprofile%"), "Documents") + "\\Welvarel CRM";
            try
            {
                if (!System.IO.Directory.Exists(folder))
                {
                    System.IO.Directory.CreateDirectory(folder);
                }
                // Empty text appends just a line break, with no timestamp.
                if (string.IsNullOrEmpty(text))
                    System.IO.File.AppendAllText(folder + "\\outlookaddin.log", "\r\n");
                else
                    System.IO.File.AppendAllText(folder + "\\outlookaddin.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + text + "\r\n");
            }
            catch (Exception)
            {
                MessageBox.Show("Fout kan niet worden gelogd in '" + folder + "\\outlookaddin.log'", "Welvarel CRM Add-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // When showError is true, text must not be null, since Contains is called on it.
            if (showError)
            {
                if (text.Contains("\r\n"))
                {
                    try
                    {
                        // Only the first line is shown, so a logged exception shows its message
                        // but not the stack trace that follows it.
                        string[] strings = text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                        MessageBox.Show(strings[0], "Welvarel CRM Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    catch
                    {
                        MessageBox.Show(text, "Welvarel CRM Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    MessageBox.Show(text, "Welvarel CRM Add-in", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        #endregion
    }
}
