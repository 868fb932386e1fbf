using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OutlookAddin2.OBSATO;
using Telerik.WinControls.UI;
using Xunit;

namespace OutlookAddin2.Tests
{
    /// <summary>E-mail importeren, from the mail list and from the reading window, answered as a user would.</summary>
    [Collection("addin")]
    public class ImportTests
    {
        /// <summary>
        /// Searches nested controls as well; Single throws when the name is missing or used twice,
        /// so a renamed control fails the test here.
        /// </summary>
        internal static T Get<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        internal static RadTreeNode Node(Form form, string top, string name)
        {
            return Get<RadTreeView>(form, "radTreeView1").Nodes[top].Nodes[name];
        }

        /// <summary>Types a search text and presses Enter in the dialog's search box.</summary>
        internal static void Search(Form form, string text)
        {
            var box = Get<RadTextBox>(form, "textSearch");
            box.Text = text;
            // OnKeyPress is protected on Control, so reflection raises it as typing would; '\r' is
            // the character Enter produces.
            typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(box, new object[] { new KeyPressEventArgs('\r') });
        }

        /// <summary>
        /// Turns backslashes into forward slashes so stored paths compare alike, e.g. "C:\a\b"
        /// becomes "C:/a/b".
        /// </summary>
        internal static string Local(object windowsPath)
        {
            return windowsPath.ToString().Replace('\\', '/');
        }

        [Fact]
        public void ImportFromTheMailListFilesTheMailWithItsRecord()
        {
            using (var box = new Sandbox())
            {
                box.Explorer.SelectMail("Inbox/01-printer.eml");
                Dialogs.Answer(() => box.Explorer.ClickContextMenu("E-mail importeren"), form =>
                {
                    Assert.True(Node(form, "TopNodeSender", "NodeSenderName").Checked);
                    Assert.Equal("Pieter Jansen <pieter.jansen@klant.example>", Node(form, "TopNodeSender", "NodeSenderName").Text);
                    // The first recipient is matched to a contact and checked; the second is left
                    // unchecked.
                    Assert.Equal(new[] { true, false }, Get<RadTreeView>(form, "radTreeView1").Nodes["TopNodeRecipients"].Nodes.Select(n => n.Checked));
                    Assert.Equal(new[] { "offerte.pdf" }, Get<RadTreeView>(form, "radTreeView1").Nodes["TopNodeAttachments"].Nodes.Select(n => n.Text));
                    // The Tag starts with the record type and id, separated by semicolons.
                    Assert.StartsWith("incident;I0001;", Node(form, "TopNodeRelateTo", "NodeRelateTo").Tag.ToString());
                    Assert.Equal("Klantdossier", Get<RadDropDownList>(form, "dropDownDossier").Items[Get<RadDropDownList>(form, "dropDownDossier").SelectedIndex].Text);
                    Get<RadCheckBox>(form, "checkboxOpenRelatedEntity").Checked = true;
                    Dialogs.Click(form, "OK");
                });

                DataRow doc = box.Query("SELECT * FROM documents WHERE incidentid = 'I0001'").Rows.Cast<DataRow>().Single();
                // Expected values pair with the column names by position.
                Assert.Equal(new object[] { "C0001", "C0010", "USR01", 0, 2, 3, 1, 2 },
                    new[] { "sender", "contactlist", "ownerid", "direction", "status", "objecttype", "archivedossier", "archivefolder" }.Select(c => doc[c]));
                Assert.Contains(MimeKit.MimeMessage.Load(Path.Combine(box.MailboxFolder, "Welvarel CRM", "01-printer.eml")).MessageId, doc["emailmessageid"].ToString());
                // Attachments are kept in the setup's mail attachment folder, in a subfolder named
                // after the document id.
                string folder = Local(box.Query("SELECT mailattachmentfolder FROM setup").Rows[0][0]) + "/" + doc["documentid"];
                // The body stores Windows paths, so the folder is turned back into backslashes
                // before searching.
                Assert.Contains(folder.Replace('/', '\\'), doc["htmlbody"].ToString());
                DataRow attachment = box.Query("SELECT * FROM attachments WHERE documentid = @p0", doc["documentid"]).Rows.Cast<DataRow>().Single();
                Assert.Equal(folder + "/offerte.pdf", Local(attachment["filename"]));
                Assert.True(File.Exists(folder + "/offerte.pdf"));
                Assert.Equal(2, box.Query("SELECT * FROM documentparties WHERE documentid = @p0", doc["documentid"]).Rows.Count);
                Assert.Single(box.Query("SELECT * FROM activities WHERE historyitemid = @p0", doc["documentid"]).Rows);
                Assert.Equal("Welvarel CRM", box.Outlook.Folders().Single(f => f.Name == "Welvarel CRM").Items().Single().Categories);
                // Importing moves the mail out of the Inbox into the CRM folder.
                Assert.Empty(Directory.GetFiles(Path.Combine(box.MailboxFolder, "Inbox"), "01-*"));
                // This request is made because the open-related-record box was checked.
                Assert.Equal(new[] { "/show:incident,I0001" }, box.CrmRequests());
            }
        }

        [Fact]
        public void ImportingAnImportedMailAgainAsksAndStopsOnNo()
        {
            using (var box = new Sandbox())
            {
                box.Explorer.SelectMail("Inbox/01-printer.eml");
                Dialogs.Answer(() => box.Explorer.ClickContextMenu("E-mail importeren"), form =>
                {
                    Get<RadCheckBox>(form, "checkboxOpenRelatedEntity").Checked = true;
                    Dialogs.Click(form, "OK");
                });
                // After the first import the mail lives in the CRM folder, so it is selected
                // there.
                box.Explorer.SelectMail("Welvarel CRM/01-printer.eml");
                var reading = box.Explorer.OpenSelected();

                Dialogs.Answer(() => reading.ClickRibbon("E-mail importeren"), question =>
                {
                    Assert.StartsWith("Deze e-mail is reeds ingelezen door 'Anna'.", Dialogs.MessageText(question));
                    Dialogs.Click(question, "No");
                });

                // Answering No leaves only the document from the first import.
                Assert.Single(box.Query("SELECT * FROM documents").Rows);
                // No second show request follows the refused import.
                Assert.Equal(new[] { "/show:incident,I0001" }, box.CrmRequests(2));
            }
        }

        [Fact]
        public void ImportAsDocumentFilesTheAttachmentsAsNotes()
        {
            using (var box = new Sandbox())
            {
                box.Explorer.SelectMail("Inbox/01-printer.eml");
                Dialogs.Answer(() => box.Explorer.ClickContextMenu("E-mail importeren"), form =>
                {
                    // Index 1 of the import action files the mail as notes, so no document row is
                    // written.
                    Get<RadDropDownList>(form, "dropDownImportAction").SelectedIndex = 1;
                    Dialogs.Click(form, "OK");
                });

                Assert.Empty(box.Query("SELECT * FROM documents").Rows);
                var notes = box.Query("SELECT * FROM notes ORDER BY noteid").Rows.Cast<DataRow>().ToList();
                Assert.Equal(2, notes.Count);
                Assert.All(notes, n => Assert.Equal(new object[] { 3, "I0001" }, new[] { n["objecttype"], n["objectid"] }));
                Assert.All(notes, n => Assert.True(File.Exists(Local(n["filename"]))));
                Assert.Contains(notes, n => n["subject"].ToString() == "Printer storing INC00012 - offerte.pdf");
                Assert.Equal("Welvarel CRM", box.Outlook.Folders().Single(f => f.Name == "Welvarel CRM").Items().Single().Categories);
            }
        }

        /// <summary>
        /// The body refers to the image by cid while a PDF attachment comes before it, so the
        /// image's reference must not shift to the PDF.
        /// </summary>
        [Fact]
        public void AnInlineImageAfterAFileKeepsItsOwnReference()
        {
            using (var box = new Sandbox())
            {
                // The image's name is not its cid, and a file comes before it.
                File.WriteAllText(Path.Combine(box.MailboxFolder, "Inbox", "05-foto.eml"), string.Join("\r\n",
                    "From: Pieter Jansen <pieter.jansen@klant.example>", "To: Anna Bakker <anna.bakker@welvarel.example>",
                    "Subject: Foto INC00012", "Message-ID: <foto-0312@klant.example>", "MIME-Version: 1.0", "Content-Type: multipart/mixed; boundary=\"m\"", "",
                    "--m", "Content-Type: text/html", "", "<html><body><p>De melding:</p><img src=\"cid:foto1@klant\"></body></html>",
                    "--m", "Content-Type: application/pdf", "Content-Disposition: attachment; filename=\"offerte.pdf\"", "", "%PDF-1.4",
                    "--m", "Content-Type: image/png", "Content-Disposition: inline; filename=\"melding.png\"", "Content-ID: <foto1@klant>", "", "png",
                    "--m--", ""));
                box.Explorer.SelectMail("Inbox/05-foto.eml");
                Dialogs.Answer(() => box.Explorer.ClickContextMenu("E-mail importeren"), form =>
                {
                    Get<RadDropDownList>(form, "dropDownImportAction").SelectedIndex = 1;
                    Dialogs.Click(form, "OK");
                });
                Assert.Contains(box.Query("SELECT filename FROM notes").Rows.Cast<DataRow>(), n => Local(n[0]).EndsWith("/foto1@klant.png"));

                // The same mail is imported again, now as a document from the CRM folder, to check
                // the body's image reference.
                box.Explorer.SelectMail("Welvarel CRM/05-foto.eml");
                Dialogs.Answer(() => box.Explorer.ClickContextMenu("E-mail importeren"), form => Dialogs.Click(form, "OK"));
                DataRow doc = box.Query("SELECT * FROM documents").Rows[0];
                string image = Local(box.Query("SELECT mailattachmentfolder FROM setup").Rows[0][0]) + "/" + doc["documentid"] + "/foto1@klant.png";
                // The img src must point at the cid-named file, not at the PDF that precedes it.
                Assert.Contains("src=\"" + image.Replace('/', '\\') + "\"", doc["htmlbody"].ToString());
                Assert.True(File.Exists(image));
            }
        }

        [Fact]
        public void AnUnknownRecipientIsLinkedToAContactAndTheAddressAdded()
        {
            using (var box = new Sandbox())
            {
                box.Explorer.SelectMail("Inbox/01-printer.eml");
                Dialogs.Answer(() => box.Explorer.ClickContextMenu("E-mail importeren"),
                    form =>
                    {
                        // The unchecked recipient is the one whose address matches no contact.
                        var unknown = Get<RadTreeView>(form, "radTreeView1").Nodes["TopNodeRecipients"].Nodes.Single(n => !n.Checked);
                        // Double-clicking prefills the search with the address; no contact has it,
                        // so the grid starts empty.
                        Get<RadTreeView>(form, "radTreeView1").PerformNodeDoubleClick(unknown);
                        Assert.Equal("l.visser@klant.example", Get<RadTextBox>(form, "textSearch").Text);
                        Assert.Equal(0, Get<RadGridView>(form, "radGridView1").Rows.Count);
                        // A name search finds the contact; double-clicking its row links it, which
                        // asks whether to add the address.
                        Search(form, "Visser");
                        Get<RadGridView>(form, "radGridView1").PerformCellDoubleClick(0);
                    },
                    question =>
                    {
                        Assert.Equal("E-mailadres aan de contactpersoon toevoegen?", Dialogs.MessageText(question));
                        Dialogs.Click(question, "Yes");
                    },
                    form =>
                    {
                        // The third handler answers the form again, after the question.
                        var linked = Get<RadTreeView>(form, "radTreeView1").Nodes["TopNodeRecipients"].Nodes[1];
                        Assert.Equal(new object[] { "L. Visser <l.visser@klant.example>", "C0004", true }, new[] { linked.Text, linked.Tag, linked.Checked });
                        Dialogs.Click(form, "OK");
                    });

                Assert.Equal("l.visser@klant.example", box.Query("SELECT emailaddress2 FROM contacts WHERE contactid = 'C0004'").Rows[0][0]);
                // The linked recipient ends up in the document's cc list by contact id.
                Assert.Equal("C0004", box.Query("SELECT cclist FROM documents").Rows[0][0]);
            }
        }

        [Fact]
        public void RelatingThroughTheSearchNarrowsTheSenderAndPreselectsTheDossier()
        {
            using (var box = new Sandbox())
            {
                // The changed identifiers are saved before the mail is selected, so the dialog
                // reads them.
                App.UserSettings.EmailIdentifier[1] = App.UserSettings.EntityIdentifier[1] = "";
                App.SaveUserSettings();
                box.Explorer.SelectMail("Inbox/02-levering.eml");
                Dialogs.Answer(() => box.Explorer.ClickContextMenu("E-mail importeren"), form =>
                {
                    var sender = Node(form, "TopNodeSender", "NodeSenderName");
                    // The sender's address belongs to two contacts, so its Tag lists both and it
                    // is left unchecked.
                    Assert.Equal(new object[] { "C0002,C0003", false }, new[] { sender.Tag, sender.Checked });
                    Get<RadTreeView>(form, "radTreeView1").PerformNodeDoubleClick(Node(form, "TopNodeRelateTo", "NodeRelateTo"));
                    // A record of another contact, whose account has no company mail contact, leaves the sender open.
                    Get<RadDropDownList>(form, "dropDownRelateTo").SelectedIndex = 3;
                    Search(form, "netwerk");
                    Get<RadGridView>(form, "radGridView1").PerformCellDoubleClick(0);
                    Assert.Equal(new object[] { "C0002,C0003", false }, new[] { sender.Tag, sender.Checked });
                    Get<RadTreeView>(form, "radTreeView1").PerformNodeDoubleClick(Node(form, "TopNodeRelateTo", "NodeRelateTo"));
                    Get<RadDropDownList>(form, "dropDownRelateTo").SelectedIndex = 3;
                    Search(form, "bouwlocatie");
                    // The grid's column widths are kept for this record type.
                    Assert.Equal(4, App.UserSettings.ColumnLayout[4].Split(',').Length);
                    // OnClick is protected, so reflection raises the click on the add-new picture
                    // box before a record is picked.
                    typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(Get<PictureBox>(form, "buttonAddNewEntity"), new object[] { System.EventArgs.Empty });
                    Get<RadGridView>(form, "radGridView1").PerformCellDoubleClick(0);

                    Assert.Equal("Tweede bouwlocatie (Bouwbedrijf Noord)", Node(form, "TopNodeRelateTo", "NodeRelateTo").Text);
                    // Relating to this record narrows the sender to the single contact C0002 and
                    // checks it.
                    Assert.Equal(new object[] { "Karin Smit <info@bouw.example>", "C0002", true }, new[] { sender.Text, sender.Tag, sender.Checked });
                    var dossier = Get<RadDropDownList>(form, "dropDownDossier");
                    Assert.Equal("Bouwdossier", dossier.Items[dossier.SelectedIndex].Text);
                    Dialogs.Click(form, "OK");
                });

                DataRow doc = box.Query("SELECT * FROM documents").Rows[0];
                Assert.Equal(new object[] { "O0002", "C0002", 2 }, new[] { doc["opportunityid"], doc["sender"], doc["archivedossier"] });
                // The show request carries "(new)" because the add-new button was clicked.
                Assert.Equal(new[] { "/show:opportunity,(new)" }, box.CrmRequests());
            }
        }
    }
}
