/*
 * Checks the plain rules behind the mail commands: stripping reply and forward prefixes from
 * subjects, picking the record type whose identifier pattern matches a subject, and reading the
 * encrypted ini into a connection string.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using OutlookAddin2.OBSATO;
using Xunit;

namespace OutlookAddin2.Tests
{
    /// <summary>The rules the mail jobs rest on: the subject, its record type, and the obsato.ini.</summary>
    [Collection("addin")]
    public class SearchTests
    {
        /// <summary>
        /// Prefixes are dropped when they repeat, mix case or lack a space. Leading blanks go, and
        /// null becomes an empty string.
        /// </summary>
        [Theory]
        [InlineData("RE: FW: Offerte printer", "Offerte printer")]
        [InlineData("Re: Fwd: Offerte", "Offerte")]
        [InlineData("Aw: re:Offerte", "Offerte")]
        [InlineData("Fwd:Levering", "Levering")]
        [InlineData(" Hi", "Hi")]
        [InlineData(null, "")]
        public void EmailSubjectDropsReplyAndForwardPrefixes(string subject, string expected)
        {
            Assert.Equal(expected, Search.EmailSubject(subject));
        }

        [Fact]
        public void EmailEntityTypeFindsTheFirstMatchingRecordType()
        {
            // Patterns joined by OR are alternatives. For 'Planning PR-042 week 3' the email
            // pattern PR-\d+ matches at index 2, and the entity alternative \d+ yields the search
            // text 042.
            var settings = new Settings
            {
                EmailIdentifier = new List<string> { "INC\\d{5}", "", "PRJ\\d+ OR PR-\\d+", "INC\\d{5}" },
                EntityIdentifier = new List<string> { "INC\\d{5}", "", "PRJ\\d+ OR \\d+", "INC\\d{5}" },
            };
            string searchText = null;

            Assert.Equal(2, Search.EmailEntityType(settings, "Planning PR-042 week 3", ref searchText));
            Assert.Equal("042", searchText);
            // Index 0 is skipped, so INC matches at index 3.
            Assert.Equal(3, Search.EmailEntityType(settings, "Storing INC00012", ref searchText));
            Assert.Equal("INC00012", searchText);
            // With no match the result is -1 and the search text is the whole subject.
            Assert.Equal(-1, Search.EmailEntityType(settings, "Kennismaking", ref searchText));
            Assert.Equal("Kennismaking", searchText);
        }

        /// <summary>
        /// In the first case the lines before any section header are used and the [database2]
        /// section is ignored. In the second, lower-case sql still selects the SQL Server provider.
        /// </summary>
        [Theory]
        [InlineData("type=MDB\r\ndatasource=C:\\CRM\\data\r\ncatalog=obsato.mdb\r\n[database2]\r\ntype=SQL\r\n",
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\\CRM\\data\\obsato.mdb")]
        [InlineData("[database]\r\ntype=sql\r\ndatasource=SRV01\r\ncatalog=obsato\r\nuserid=crm\r\npassword=geheim\r\n",
            "Provider=sqloledb;Server=SRV01;Database=obsato;User Id=crm;Password=geheim;Persist Security Info=True;")]
        public void ConnectionStringReadsTheEncryptedIni(string ini, string expected)
        {
            string path = Path.Combine(Path.GetTempPath(), "obsato-" + Path.GetRandomFileName() + ".ini");
            byte[] data = Encoding.ASCII.GetBytes(ini);
            Encryption.Encrypt(data);
            File.WriteAllBytes(path, data);
            App.UserSettings = new Settings { WelvarelCrmPath = path };
            // Clears the private static connection string so ConnectionString builds it from this
            // file.
            typeof(Sql).GetField("dbConnectionString", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, "");

            Assert.Equal(expected, Sql.ConnectionString());
        }

        [Fact]
        public void EncryptedTextKeepsEveryByteAndDecryptsBack()
        {
            byte[] data = Encoding.ASCII.GetBytes("type=MDB\r\ndatasource=C:\\CRM\\data\r\n");
            string encrypted = Encryption.Encrypt(data);

            // Encrypt changes the array in place, producing bytes of 128 and above, and returns
            // them one char per byte. Running it again on that result gives back the plain text.
            Assert.Contains(data, b => b >= 128);
            Assert.Equal(data, encrypted.Select(c => (byte)c));
            Assert.Equal("type=MDB\r\ndatasource=C:\\CRM\\data\r\n", Encryption.Encrypt(encrypted.Select(c => (byte)c).ToArray()));
        }
    }
}
