/*
 * Runs Sql, Search and App against a freshly created sample CRM of either database type. The tests
 * cover key generation, contact lookup by address, search SQL, labels, caption translation,
 * settings loading, and whether RetrieveDataTable leaves the database file open. NewCrm points the
 * static App.UserSettings at the new ini, which is shared with the other tests in the collection.
 * xUnit creates a new instance per test, so Dispose deletes only the folder that test made.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using OutlookAddin2.OBSATO;
using Xunit;

namespace OutlookAddin2.Tests
{
    /// <summary>The rules the mail jobs rest on, through Sql, Search and App on the sample CRM.</summary>
    [Collection("addin")]
    public class SqlTests : IDisposable
    {
        /// <summary>
        /// Set by NewCrm; it stays null in any test that never calls it, which Dispose checks.
        /// </summary>
        private string folder;

        /// <summary>A fresh sample CRM, with the add-in's settings pointing at its obsato.ini.</summary>
        private void NewCrm(string type = "MDB")
        {
            folder = Path.Combine(Path.GetTempPath(), "sqltests-" + Path.GetRandomFileName());
            App.UserSettings = new Settings
            {
                WelvarelCrmPath = Obsato.SampleCrm.Create(folder, type),
                ColumnLayout = new List<string>(), EmailIdentifier = new List<string>(), EntityIdentifier = new List<string>(),
            };
            // Fails early if the new ini does not give a usable connection.
            Assert.True(Sql.IsValidConnectionString());
        }

        public void Dispose()
        {
            if (folder != null) Directory.Delete(folder, true);
        }

        [Fact]
        public void BaseTenKeyHasPrefixAndLengthAndMovesOn()
        {
            NewCrm();
            // Base-ten keys keep their prefix and width. The sample's last number leads to
            // INC00014, and the next call moves on to INC00015.
            Assert.Equal("INC00014", Sql.GetNewPrimaryKey("incidentnumber", out Exception error));
            Assert.Equal("INC00015", Sql.GetNewPrimaryKey("incidentnumber", out error));
            Assert.Null(error);
        }

        [Fact]
        public void BaseThirtySixKeyMovesOn()
        {
            NewCrm("SQL");
            // On the SQL sample, document ids count in base 36, so 0001A is followed by 0001B.
            Assert.Equal("0001A", Sql.GetNewPrimaryKey("documentid", out Exception error));
            Assert.Equal("0001B", Sql.GetNewPrimaryKey("documentid", out error));
            Assert.Null(error);
        }

        /// <summary>
        /// An unknown address returns an empty id list and leaves the name as given. Several
        /// matching contacts come back comma separated, with the last one's name. The upper-case
        /// MDB address still matches.
        /// </summary>
        [Theory]
        [InlineData("MDB", "onbekend@elders.example", "", "(unchanged)")]
        [InlineData("SQL", "onbekend@elders.example", "", "(unchanged)")]
        [InlineData("MDB", "pieter.jansen@klant.example", "C0001", "Pieter Jansen")] // first name
        [InlineData("SQL", "pieter.jansen@klant.example", "C0001", "Pieter Jansen")]
        [InlineData("MDB", "INFO@bouw.example", "C0002,C0003", "Mark de Boer")] // the last one's name, with name prefix
        [InlineData("SQL", "info@bouw.example", "C0002,C0003", "Mark de Boer")]
        [InlineData("MDB", "lisa@visser.example", "C0004", "L. Visser")] // initials
        [InlineData("SQL", "receptie@zuid.example", "C0005", "Receptie")] // contact name
        public void ContactIdsAndFullNameFromAddress(string type, string address, string ids, string fullName)
        {
            NewCrm(type);
            string name = "(unchanged)";
            Assert.Equal(ids, Sql.RetrieveContactIdFromEmailAddress(address, ref name));
            Assert.Equal(fullName, name);
        }

        [Theory]
        [InlineData("MDB")]
        [InlineData("SQL")]
        public void ContactSearchAddsCriteriaAfterItsWhere(string type)
        {
            NewCrm(type);
            // "noord" is only in the account name, which the company name column falls back to.
            string sql = Search.InsertSearchCriteria(Search.Sql("", "contact"), "noord");

            // The contact query already has a WHERE, so the criteria follow it with AND, each
            // column tested with LIKE around the text.
            Assert.Contains("%') AND (Contacts.ContactId LIKE '%noord%' OR Contacts.ContactName LIKE '%noord%' OR ", sql);
            Assert.Equal("Contact ID", App.ActiveEntityKey);
            Assert.Equal(new[] { "C0002", "C0003" }, Sql.RetrieveDataTable(sql).Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void RecordSearchFiltersTextColumnsOnly()
        {
            NewCrm();
            string sql = Search.InsertSearchCriteria(Search.Sql("", "incident"), "inc00012");

            // Only text columns take part in the LIKE filter, joined with OR inside one
            // parenthesis.
            Assert.EndsWith(" WHERE (incidents.incidentid LIKE '%inc00012%' OR incidents.incidentnumber LIKE '%inc00012%' OR incidents.summary LIKE '%inc00012%'"
                + " OR contacts.contactname LIKE '%inc00012%' OR accounts.name LIKE '%inc00012%')", sql);
            Assert.Equal("Incident ID", App.ActiveEntityKey);
            Assert.Equal("I0001", Sql.RetrieveDataTable(sql).Rows.Cast<DataRow>().Single()[0]);

            // With no text column nothing can match.
            sql = Search.InsertSearchCriteria("SELECT incidents.archivedossier AS [Dossier], incidents.incidentdate AS [Datum] FROM incidents", "1");
            Assert.EndsWith(" WHERE (1=0)", sql);
            // With no text column the filter is 1=0, and RetrieveDataTable returns null for a
            // result with no rows.
            Assert.Null(Sql.RetrieveDataTable(sql));
        }

        /// <summary>
        /// readlink returns a link's target without a terminating zero, so only the first n bytes
        /// are decoded.
        /// </summary>
        [DllImport("libc")]
        private static extern int readlink(string path, byte[] buffer, int size);

        /// <summary>How many files this process has open on the sample CRM's database.</summary>
        private int OpenDatabaseFiles()
        {
            var buffer = new byte[4096];
            // Each entry of /proc/self/fd links to a file this process has open; entries whose
            // target is the sample crm.db are counted.
            return Directory.GetFiles("/proc/self/fd").Count(fd =>
            {
                int n = readlink(fd, buffer, buffer.Length);
                return n > 0 && System.Text.Encoding.UTF8.GetString(buffer, 0, n) == Path.Combine(folder, "crm.db");
            });
        }

        [Fact]
        public void RetrieveDataTableClosesItsConnection()
        {
            NewCrm();
            GC.Collect(); // what NewCrm left for the finalizers
            GC.WaitForPendingFinalizers();
            // The count is taken after the finalizers run, so only connections that
            // RetrieveDataTable leaves open can change it.
            int open = OpenDatabaseFiles();
            Assert.NotNull(Sql.RetrieveDataTable("SELECT * FROM contacts"));
            Assert.Null(Sql.RetrieveDataTable("SELECT * FROM contacts WHERE 1=0"));
            // A bad table name raises an error dialog, which is answered, and the result is null.
            Dialogs.Answer(() => Assert.Null(Sql.RetrieveDataTable("SELECT * FROM nosuchtable")), error => Dialogs.Click(error, "OK"));
            Assert.Equal(open, OpenDatabaseFiles());
        }

        [Theory]
        [InlineData("incident", "Klant BV", "INC00012 Printer doet het niet (Klant BV)")]
        [InlineData("project", "Noord", "Nieuwbouw hal (Bouwbedrijf Noord)")]
        [InlineData("contract", "printers", "Onderhoud printers (Klant BV)")]
        [InlineData("opportunity", "Visser", "Uitbreiding netwerk (Klant BV)")]
        [InlineData("salesorder", "steigers", "Order steigers (Bouwbedrijf Noord)")]
        [InlineData("invoice", "F0001", "Factuur printerpapier (Klant BV)")]
        [InlineData("account", "Welvarel", "Welvarel")]
        [InlineData("asset", "kraan", "Bouwkraan (Bouwbedrijf Noord)")]
        [InlineData("campaign", "beurs", "Bouwbeurs (Bouwbedrijf Noord)")]
        public void LookupLabelIsFilledFromTheFirstFoundRecord(string entity, string searchText, string label)
        {
            NewCrm();
            DataRow first = Sql.RetrieveDataTable(Search.InsertSearchCriteria(Search.Sql("", entity), searchText)).Rows[0];
            // Label placeholders in braces name columns, and each is replaced by that column's
            // value from the first found row.
            Assert.Equal(label, Regex.Replace(Search.Label(entity), "{([^}]*)}", m => first[m.Groups[1].Value].ToString()));
        }

        [Theory]
        [InlineData("RelateTo", "Koppelen aan")] // captions are found without regard to case
        [InlineData("ConnectEmail", "E-mailadres aan de contactpersoon toevoegen")] // cut at '|'
        [InlineData("Incidents.ProductId", "Product")] // a caption with '.' names an attribute
        public void TranslateReadsCaptions(string caption, string expected)
        {
            NewCrm();
            Assert.Equal(expected, Sql.Translate(caption));
        }

        [Fact]
        public void LoadUserSettingsRefusesAMissingAttachmentFolder()
        {
            NewCrm();
            App.SaveUserSettings();
            Assert.True(App.LoadUserSettings(false));

            // Settings that load once are refused after the sample's mailattachments folder is
            // removed.
            Directory.Delete(Path.Combine(folder, "mailattachments"));
            Assert.False(App.LoadUserSettings(false));
        }
    }
}
