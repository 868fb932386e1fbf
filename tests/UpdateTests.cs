/*
 * Exercises the add-in's Update button against a local update server. The static constructor
 * starts one server for the whole run and points the add-in at it through http_proxy. Each test
 * then sets the server's static Folder before clicking Update in a fresh sandbox. The
 * Dialogs.Answer steps check the update form's texts and, for a newer version, save the installer
 * and compare its bytes with the served file.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace OutlookAddin2.Tests
{
    /// <summary>The Update button against the stand-in update server.</summary>
    [Collection("addin")]
    public class UpdateTests
    {
        // The version list, release notes and installer that stubs/UpdateServer ships.
        private static readonly string shipped = Path.Combine(Path.GetDirectoryName(typeof(UpdateServer.Server).Assembly.Location), "www");

        static UpdateTests()
        {
            // One server for the run, with the certificate run.sh made; each test chooses the folder it
            // serves. The add-in reaches it through http_proxy, which Mono reads when the first
            // request is made: read it again.
            int port = UpdateServer.Server.Start(0, shipped, Environment.GetEnvironmentVariable("UPDATE_SERVER_PFX"));
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
        }

        private static void ClickUpdate(params Action<Form>[] steps)
        {
            // Each click gets its own sandbox, which is disposed once Dialogs.Answer returns.
            using (var sandbox = new Sandbox())
                Dialogs.Answer(() => sandbox.Explorer.ClickRibbon("Update"), steps);
        }

        private static string Text(Form form, string name) => form.Controls[name].Text;

        [Fact]
        public void NewerVersionIsOfferedAndDownloaded()
        {
            // Folder is static and shared by both tests, so it must be set before the click; the
            // shared "addin" collection keeps xUnit from running the tests at once.
            UpdateServer.Server.Folder = shipped;
            string target = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".msi");
            string message = null;

            ClickUpdate(
                form =>
                {
                    Assert.Equal("Er is een nieuwe versie beschikbaar: 1.1.0.0", Text(form, "labelNewVersionInfo"));
                    Assert.Contains("1.1.0", Text(form, "textReleaseNotes"));
                    Dialogs.Click(form, "Download");
                },
                save => Dialogs.ChooseFile(save, target),
                box => { message = Dialogs.MessageText(box); Dialogs.Click(box, "OK"); });

            Assert.Equal("De nieuwe versie is gedownload.", message);
            // Byte equality shows that the saved file is exactly the served installer.
            Assert.Equal(File.ReadAllBytes(Path.Combine(shipped, "downloads/obsato/1033/1.1.0/OBSATOOutlookAddinSetup.msi")), File.ReadAllBytes(target));
            File.Delete(target);
        }

        [Fact]
        public void OwnVersionIsUpToDate()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "downloads", "obsato");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "version_info.xml"), "<versions><version name='0.9.0' /><version name='1.0.0' /></versions>");
            File.WriteAllText(Path.Combine(folder, "version_info.txt"), "1.0.0\n- Eerste versie.");
            // Two levels up from obsato is the GUID folder, so the server finds
            // downloads/obsato/version_info.xml inside it.
            UpdateServer.Server.Folder = Path.GetDirectoryName(Path.GetDirectoryName(folder));

            ClickUpdate(
                form =>
                {
                    Assert.Equal("U beschikt over de meest recente versie: 1.0.0.0", Text(form, "labelNewVersionInfo"));
                    // The "\n" written to the file appears as Environment.NewLine in the text box.
                    Assert.Equal("1.0.0" + Environment.NewLine + "- Eerste versie.", Text(form, "textReleaseNotes"));
                    Assert.Equal("", Text(form, "labelDownloadLink"));
                    Dialogs.Click(form, "OK"); // closes without a download
                });
            // Removes the whole GUID tree, including both version files.
            Directory.Delete(UpdateServer.Server.Folder, true);
        }
    }
}
