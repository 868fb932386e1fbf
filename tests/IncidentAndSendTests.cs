/*
 * Drives the add-in's incident and link-and-send commands end to end inside a Sandbox, answering
 * each dialog through Dialogs.Answer. It then checks what landed in the sample CRM database, the
 * mailbox folders and the CRM program's request log. Each test builds its own Sandbox, so the
 * incident and document counts asserted start from the sample data every time.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Telerik.WinControls.UI;
using Xunit;
using static OutlookAddin2.Tests.ImportTests;

namespace OutlookAddin2.Tests
{
    /// <summary>Incident aanmaken and Link en verzenden, answered as a user would.</summary>
    [Collection("addin")]
    public class IncidentAndSendTests
    {
        [Fact]
        public void AnIncidentIsCreatedFromAMail()
        {
            using (var box = new Sandbox())
            {
                box.Explorer.SelectMail("Inbox/01-printer.eml");
                Dialogs.Answer(() => box.Explorer.ClickContextMenu("Incident aanmaken"), form =>
                {
                    // The tree has no RelateTo node here. The product list starts with an empty
                    // entry followed by the two sample products, so index 2 selects the second
                    // one, which is stored below as PR001.
                    Assert.Null(Get<RadTreeView>(form, "radTreeView1").Nodes["TopNodeRelateTo"]);
                    var products = Get<RadDropDownList>(form, "dropDownProduct");
                    Assert.Equal(new[] { "", "Netwerk", "Printer" }, products.Items.Select(i => i.Text));
                    products.SelectedIndex = 2;
                    Dialogs.Click(form, "OK");
                });

                // The sample holds two incidents, so the new one gets id I0003, and INC00014 is
                // the next base-ten incident number, the same one SqlTests expects from
                // GetNewPrimaryKey. The summary keeps the mail's reply prefix.
                DataRow incident = box.Query("SELECT * FROM incidents WHERE incidentid = 'I0003'").Rows[0];
                Assert.Equal(new object[] { "INC00014", "C0001", "A0001", "RE: Printer storing INC00012", "PR001" },
                    new[] { "incidentnumber", "contactid", "accountid", "summary", "productid" }.Select(c => incident[c]));
                Assert.Contains("printer", incident["description"].ToString());
                DateTime created = Convert.ToDateTime(incident["timecreated"]);
                // Abs allows a difference in either direction; the creation time only has to fall
                // within five minutes of now.
                Assert.True(Math.Abs((DateTime.Now - created).TotalMinutes) < 5);
                Assert.Equal("I0003", box.Query("SELECT incidentid FROM documents").Rows[0][0]);
                // The mail ends up as the single item of the import folder, carrying a category of
                // the same name.
                Assert.Equal("Welvarel CRM", box.Outlook.Folders().Single(f => f.Name == "Welvarel CRM").Items().Single().Categories);
                // CrmRequests waits up to about ten seconds for the CRM program to log that it was
                // asked to show the new incident.
                Assert.Equal(new[] { "/show:incident,I0003" }, box.CrmRequests());
            }
        }

        [Fact]
        public void AnIncidentFromAReadingWindowIsMadeFromItsMail()
        {
            using (var box = new Sandbox())
            {
                box.Explorer.SelectMail("Inbox/01-printer.eml");
                // The reading window is opened on the first mail before the explorer selection
                // moves to the second. The command must therefore act on the window's own mail:
                // the contact comes from the first mail and the second stays in the Inbox.
                var reading = box.Explorer.OpenSelected();
                box.Explorer.SelectMail("Inbox/02-levering.eml");
                Dialogs.Answer(() => reading.ClickRibbon("Incident aanmaken"), form => Dialogs.Click(form, "OK"));

                Assert.Equal("C0001", box.Query("SELECT contactid FROM incidents WHERE incidentid = 'I0003'").Rows[0][0]);
                Assert.True(File.Exists(Path.Combine(box.MailboxFolder, "Inbox", "02-levering.eml")));
            }
        }

        [Fact]
        public void AnIncidentRefusesASenderKnownUnderTwoContacts()
        {
            using (var box = new Sandbox())
            {
                box.Explorer.SelectMail("Inbox/02-levering.eml");
                // The handlers answer, in turn, the incident form, the refusal message and the
                // form shown again afterwards, which is cancelled.
                Dialogs.Answer(() => box.Explorer.ClickContextMenu("Incident aanmaken"),
                    form => Dialogs.Click(form, "OK"),
                    refusal =>
                    {
                        Assert.Equal("Een Incident kan slechts 1 eigenaar hebben.", Dialogs.MessageText(refusal));
                        Dialogs.Click(refusal, "OK");
                    },
                    form => Dialogs.Click(form, "Annuleren"));

                // After the refusal nothing is written: only the sample's two incidents remain,
                // there is no document row and the mail is not moved.
                Assert.Equal(2, box.Query("SELECT * FROM incidents").Rows.Count);
                Assert.Empty(box.Query("SELECT * FROM documents").Rows);
                Assert.True(File.Exists(Path.Combine(box.MailboxFolder, "Inbox", "02-levering.eml")));
            }
        }

        [Fact]
        public void ADraftIsFiledAsOutgoingAndSent()
        {
            using (var box = new Sandbox())
            {
                box.Explorer.SelectMail("Drafts/04-offerte.eml");
                var compose = box.Explorer.OpenSelected();
                Dialogs.Answer(() => compose.ClickRibbon("Link en verzenden"), form =>
                {
                    // The sender node shows the draft's sender as name and address before OK is
                    // pressed.
                    Assert.Equal("Anna Bakker <anna.bakker@welvarel.example>", Node(form, "TopNodeSender", "NodeSenderName").Text);
                    Dialogs.Click(form, "OK");
                });

                DataRow doc = box.Query("SELECT * FROM documents").Rows[0];
                // The document row ties the sent mail to sample incident I0001 and contact C0001,
                // with USR01 as sender.
                Assert.Equal(new object[] { 1, 1, "USR01", "I0001", "C0001" },
                    new[] { "direction", "status", "sender", "incidentid", "contactlist" }.Select(c => doc[c]));
                var sent = box.Outlook.Folders().Single(f => f.Name == "Sent Items").Items().Single();
                Assert.Equal("Welvarel CRM", sent.Categories);
                // Contains is used because the stored column only has to include the sent
                // message's id.
                Assert.Contains(sent.Message.MessageId, doc["emailmessageid"].ToString());
                Assert.Empty(Directory.GetFiles(Path.Combine(box.MailboxFolder, "Drafts")));
            }
        }

        [Fact]
        public void ADraftWhoseSenderIsNoContactIsRefused()
        {
            using (var box = new Sandbox())
            {
                // Blanking this contact's address is what leaves the draft's sender without a
                // matching contact.
                box.Query("UPDATE contacts SET emailaddress1 = '' WHERE contactid = 'C0010'");
                box.Explorer.SelectMail("Drafts/04-offerte.eml");
                var compose = box.Explorer.OpenSelected();
                Dialogs.Answer(() => compose.ClickRibbon("Link en verzenden"),
                    form => Dialogs.Click(form, "OK"),
                    refusal =>
                    {
                        Assert.Equal("Een e-mailbericht dient altijd een afzender te hebben.", Dialogs.MessageText(refusal));
                        Dialogs.Click(refusal, "OK");
                    },
                    form => Dialogs.Click(form, "Annuleren"));

                // The refusal leaves no document row, keeps the draft in Drafts and sends nothing.
                Assert.Empty(box.Query("SELECT * FROM documents").Rows);
                Assert.Single(Directory.GetFiles(Path.Combine(box.MailboxFolder, "Drafts")));
                Assert.Empty(box.Outlook.Folders().Single(f => f.Name == "Sent Items").Items());
            }
        }
    }
}
