using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AddinExpress.MSO;
using Microsoft.Win32;
using OutlookAddin2.OBSATO;
using OutlookHost;
using Xunit;

namespace OutlookAddin2.Tests
{
    /// <summary>The add-in as the stand-in Outlook registers and loads it.</summary>
    [Collection("addin")]
    public class HostTests
    {
        /// <summary>
        /// Registry path of the add-in's key under the current user; it is checked after
        /// registering and again after unregistering.
        /// </summary>
        private const string AddinKey = ADXAddinModule.AddinsKey + @"\OutlookAddin2.AddinModule";

        [Fact]
        public void RegisteringThenLoadingRaisesAddinInitialize()
        {
            // Each run gets its own temp home, so the mailbox copy and the log never mix with
            // another run's and can be deleted whole afterwards.
            string home = Path.Combine(Path.GetTempPath(), "hosttests-" + Guid.NewGuid().ToString("N"));
            string mailbox = Path.Combine(home, "mailbox");
            Sandbox.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mailbox"), mailbox);
            string userprofile = Environment.GetEnvironmentVariable("userprofile");
            // Pointing userprofile at the temp home keeps the Documents log folder inside it,
            // which is where the log is read below.
            Environment.SetEnvironmentVariable("userprofile", home);
            string config = SetupTests.ConfigFile();
            // The config file is shared with the real profile, so its prior content is kept and
            // restored, or the file is deleted if there was none.
            string savedConfig = File.Exists(config) ? File.ReadAllText(config) : null;
            string addin = typeof(AddinModule).Assembly.Location;
            // The finally block unregisters the add-in, so an earlier registration is remembered
            // and put back at the end.
            bool wasRegistered = Registry.CurrentUser.OpenSubKey(AddinKey) != null;
            try
            {
                App.UserSettings = new Settings { WelvarelCrmPath = @"\tmp\hosttests\obsato.ini", ColumnLayout = new List<string>(), EmailIdentifier = new List<string>(), EntityIdentifier = new List<string>() };
                App.SaveUserSettings();
                // With the in-memory settings cleared, the checks below only pass if loading the
                // add-in read them back from the saved file.
                App.UserSettings = null;

                AddinHost.Register(addin);
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AddinKey))
                {
                    Assert.Equal("Welvarel CRM Outlook Add-in", key.GetValue("FriendlyName"));
                    Assert.Equal(addin, key.GetValue("CodeBase"));
                }

                var app = new OutlookApplication(mailbox);
                AddinModule module = Assert.Single(AddinHost.LoadAddins(app).OfType<AddinModule>());
                Assert.Same(app, module.OutlookApp);

                string[] log = File.ReadAllLines(Path.Combine(home, "Documents", "Welvarel CRM", "outlookaddin.log"));
                Assert.Contains(log, line => line.EndsWith("\t" + new string('-', 99)));
                Assert.Contains(log, line => line.Contains("\tAdd-in Folder ") && line.EndsWith("Microsoft Outlook"));
                Assert.NotNull(App.UserSettings);
                Assert.Equal(@"\tmp\hosttests\obsato.ini", App.UserSettings.WelvarelCrmPath);
                // The list was saved empty, yet holds ten entries after loading.
                Assert.Equal(10, App.UserSettings.EmailIdentifier.Count);
            }
            finally
            {
                AddinHost.Unregister(addin);
                Environment.SetEnvironmentVariable("userprofile", userprofile);
                Directory.Delete(home, true);
                if (savedConfig != null) File.WriteAllText(config, savedConfig);
                else File.Delete(config);
            }
            // This check runs after cleanup, so a failed assertion above never skips
            // unregistering, restoring userprofile or restoring the config.
            Assert.Null(Registry.CurrentUser.OpenSubKey(AddinKey));
            if (wasRegistered) AddinHost.Register(addin);
        }
    }
}
