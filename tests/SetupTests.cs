/*
 * Drives the Setup dialog through the explorer ribbon and checks what reaches the saved config
 * file and App.UserSettings. One test starts from no settings at all and follows the chosen values
 * into a working subject search. The other gives a missing ini path and checks that the refusal
 * leaves both the file and the settings object as they were.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OutlookAddin2.OBSATO;
using Xunit;

namespace OutlookAddin2.Tests
{
    /// <summary>The Setup button: the settings the user chooses, saved once App accepts them.</summary>
    [Collection("addin")]
    public class SetupTests
    {
        /// <summary>
        /// Keeps UserAppDataPath up to and including 'Microsoft Outlook', whose 17 characters the
        /// +17 covers, and places the config file there.
        /// </summary>
        internal static string ConfigFile()
        {
            string path = Application.UserAppDataPath;
            return Path.Combine(path.Substring(0, path.IndexOf("Microsoft Outlook") + 17), "Welvarel CRM AddIn.config");
        }

        /// <summary>
        /// Types through the grid's editing control, as a user would, rather than setting the cell
        /// value directly.
        /// </summary>
        private static void Type(DataGridView grid, int row, int column, string text)
        {
            grid.CurrentCell = grid.Rows[row].Cells[column];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
        }

        [Fact]
        public void SettingsChosenFromNoneAreSavedAndUsed()
        {
            using (var sandbox = new Sandbox())
            {
                // With the file deleted and the settings cleared, Setup starts from nothing.
                File.Delete(ConfigFile());
                App.UserSettings = null;

                Dialogs.Answer(() => sandbox.Explorer.ClickRibbon("Setup"),
                    form =>
                    {
                        form.Controls["textCrmPath"].Text = sandbox.IniPath;
                        var grid = (DataGridView)form.Controls["gridIdentifiers"];
                        Assert.Equal("Incident", grid.Rows[0].Cells[0].Value);
                        // Grid row 0 is the Incident row, and its patterns end up at identifier
                        // index 1, which is why EmailEntityType below returns 1.
                        Type(grid, 0, 1, @"INC\d{5}");
                        Type(grid, 0, 2, @"INC\d{5}");
                        Dialogs.Click(form, "Kiezen...");
                    },
                    pick =>
                    {
                        // The folder picker lists folder objects; the import folder is chosen by
                        // name.
                        var list = Dialogs.Find<ListBox>(pick).Single();
                        list.SelectedItem = list.Items.Cast<Microsoft.Office.Interop.Outlook.MAPIFolder>().Single(f => f.Name == "Welvarel CRM");
                        Dialogs.Click(pick, "OK");
                    },
                    form =>
                    {
                        Assert.Equal("Welvarel CRM", form.Controls["textMoveToFolder"].Text);
                        Dialogs.Click(form, "OK");
                    });

                // Clearing the settings again forces LoadUserSettings to read them back from the
                // saved file.
                App.UserSettings = null;
                Assert.True(App.LoadUserSettings(false));
                Assert.Equal(sandbox.IniPath, App.UserSettings.WelvarelCrmPath);
                // The folder's stored store id is the mailbox folder path here.
                Assert.Equal(new[] { "Welvarel CRM", sandbox.MailboxFolder, "Welvarel CRM" }, App.UserSettings.MoveToFolder);
                Assert.Equal(10, App.UserSettings.ColumnLayout.Count);
                string searchText = null;
                Assert.Equal(1, Search.EmailEntityType(App.UserSettings, Search.EmailSubject("RE: Printer storing INC00012"), ref searchText));
                Assert.Equal("INC00012", searchText);
            }
        }

        [Fact]
        public void MissingConfigurationFileIsRefused()
        {
            using (var sandbox = new Sandbox())
            {
                Settings before = App.UserSettings;
                string saved = File.ReadAllText(ConfigFile());
                string message = null;

                Dialogs.Answer(() => sandbox.Explorer.ClickRibbon("Setup"),
                    form =>
                    {
                        // A path under the sandbox folder that does not exist, written with
                        // backslashes.
                        form.Controls["textCrmPath"].Text = Path.Combine(sandbox.Folder, "elders", "obsato.ini").Replace('/', '\\');
                        Dialogs.Click(form, "OK");
                    },
                    box => { message = Dialogs.MessageText(box); Dialogs.Click(box, "OK"); },
                    form => Dialogs.Click(form, "Annuleren"));

                Assert.Equal("Geef in de Setup het juiste pad naar het configuratiebestand 'obsato.ini' op.", message);
                // After the refusal and the cancel, the file's text and the very same settings
                // object remain.
                Assert.Equal(saved, File.ReadAllText(ConfigFile()));
                Assert.Same(before, App.UserSettings);
                Assert.Equal(sandbox.IniPath, App.UserSettings.WelvarelCrmPath);
            }
        }
    }
}
