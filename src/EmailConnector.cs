/*
 * Runs a Windows Forms dialog that takes one Outlook message (a Redemption RDOMail placed in the
 * form's Tag before it loads) and links it to CRM data through the OBSATO helpers. On load it
 * fills a tree with the sender, the recipients, the attachments that are not inline images and a
 * relate-to record. Each address is resolved to contact ids, and a record is guessed from the
 * subject. Double-clicking a tree node opens a search grid, and picking a row there rewrites that
 * node. The node Tags carry the result: a contact id (comma-separated when ambiguous) or an
 * "entity;id;search" string. OBSATO.App.ActiveNode, ActiveEntity and ActiveEntityKey hold the open
 * search between the double-click, EntitySearch, UpdateRelatedObject and ClearSearchPanel. OK
 * turns the checked nodes into an OBSATO.Mail and saves it, its attachments or a new incident,
 * depending on OBSATO.App.EmailAction; OK and Cancel both store the window layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using Telerik.WinControls.UI;

namespace OutlookAddin2
{
    /// <summary>
    /// Dialog form for importing, sending or turning into an incident one message; the caller must
    /// put the RDOMail into Tag before the form is shown, because the Load handler reads it from
    /// there.
    /// </summary>
    public class EmailConnector : Form
    {
        /// <summary>
        /// Outlook application handed in by the constructor and passed on unchanged to the
        /// OBSATO.Mail built when OK is clicked.
        /// </summary>
        private Microsoft.Office.Interop.Outlook._Application OutlookApp { get; set; }
        /// <summary>
        /// Message being processed, cast from Tag in the Load handler; every later step reads
        /// subject, body, recipients and attachments from it.
        /// </summary>
        Redemption.RDOMail rdoMail;
        /// <summary>
        /// Tree node whose double-click opened the current search; UpdateRelatedObject writes the
        /// chosen grid row back into this node.
        /// </summary>
        private RadTreeNode selectedNode;
        
        /// <summary>
        /// Records what caused a tree check change, so the NodeCheckedChanging handler can tell
        /// programmatic changes apart from user clicks.
        /// </summary>
        private enum TreeviewAction
        {
            Unknown,
            ByKeyboard,
            ByMouse,
            ByCode
        }
        /// <summary>
        /// Set to ByCode just around programmatic Checked assignments so NodeCheckedChanging lets
        /// them pass, then put back to Unknown.
        /// </summary>
        private TreeviewAction nodeCheckAction = TreeviewAction.Unknown;

        /// <summary>
        /// Maps a tree node name to its Outlook recipient type, looked up by buttonOK_Click for
        /// each checked recipient; Dictionary.Add throws on a repeated name, so it is filled once
        /// per form instance in the Load handler.
        /// </summary>
        private Dictionary<string, int> recipientType = new Dictionary<string, int>();

        /// <summary>
        /// Designer container owning components such as imageList1 and the context menus; released
        /// in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelEmailSender;
        private System.Windows.Forms.Label labelEmailDate;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Tab host for the email page; the follow-up page holds no controls.
        /// </summary>
        private Telerik.WinControls.UI.RadPageView tabContainer;
        private Telerik.WinControls.UI.RadPageViewPage tabEmail;
        private Telerik.WinControls.Themes.TelerikMetroBlueTheme telerikMetroBlueTheme1;
        private Telerik.WinControls.UI.RadPageViewPage tabFollowUp;
        /// <summary>
        /// Splits the window into panelItems (tree and archive lists) and panelSearch (search
        /// grid); the left panel's size is saved and restored as part of FormLayout.
        /// </summary>
        private Telerik.WinControls.UI.RadSplitContainer radSplitContainer1;
        private Telerik.WinControls.UI.SplitPanel panelItems;
        private Telerik.WinControls.UI.SplitPanel panelSearch;
        /// <summary>
        /// Tree with four designer top nodes (TopNodeSender, TopNodeRecipients, TopNodeAttachments,
        /// TopNodeRelateTo) that the code finds by name; the Load handler may remove the attachment
        /// and relate-to nodes.
        /// </summary>
        private Telerik.WinControls.UI.RadTreeView radTreeView1;
        /// <summary>
        /// Read-only grid showing search results; its key column is hidden and the current row is
        /// what a double-click or Enter links to the selected node.
        /// </summary>
        private Telerik.WinControls.UI.RadGridView radGridView1;
        /// <summary>
        /// Search text; read-only until a node double-click opens a search, and Enter runs
        /// EntitySearch.
        /// </summary>
        private Telerik.WinControls.UI.RadTextBox textSearch;
        private System.Windows.Forms.PictureBox buttonAddNewEntity;
        private System.Windows.Forms.ImageList imageList1;
        private Telerik.WinControls.UI.RadContextMenu menuContacts;
        private Telerik.WinControls.UI.RadMenuItem ReconnectContact;
        private Telerik.WinControls.UI.RadMenuItem NewContact;
        private Telerik.WinControls.UI.RadContextMenu menuConnectWithEntity;
        private Telerik.WinControls.UI.RadMenuItem EntityReconnect;
        private System.Windows.Forms.Label labelSearchInfo;
        /// <summary>
        /// Entity picker for relate-to searches; dropdown index x corresponds to
        /// OBSATO.App.EntityName[x + 1] and EntityType[x + 1].
        /// </summary>
        private Telerik.WinControls.UI.RadDropDownList dropDownRelateTo;
        private System.Windows.Forms.PictureBox buttonCancelSearch;
        private Telerik.WinControls.UI.RadDropDownList dropDownContact;
        private Telerik.WinControls.UI.RadCheckBox checkboxOpenRelatedEntity;
        private Telerik.WinControls.UI.RadDropDownList dropDownFolder;
        private Telerik.WinControls.UI.RadDropDownList radDropDownList1;
        private Telerik.WinControls.UI.RadDropDownList dropDownProduct;
        private System.Windows.Forms.Label labelProduct;
        private System.Windows.Forms.Label labelFolder;
        private System.Windows.Forms.Label labelDossier;
        private Telerik.WinControls.UI.RadDropDownList dropDownDossier;
        private System.Windows.Forms.Label lineSeparator;
        /// <summary>
        /// Choice of what to save on import: index 0 the mail, 1 the attachments as documents, 2
        /// both.
        /// </summary>
        private Telerik.WinControls.UI.RadDropDownList dropDownImportAction;
        private System.Windows.Forms.Label label1;
        private Telerik.WinControls.UI.RadTextBox textEmailSubject;

        /// <summary>
        /// Stores the Outlook application before InitializeComponent builds the controls; no mail
        /// data is read until the Load event.
        /// </summary>
        public EmailConnector(Microsoft.Office.Interop.Outlook._Application outlookApp)
        {
            OutlookApp = outlookApp;
            InitializeComponent();
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQL literal, e.g.
        /// O'Neil becomes O''Neil; null becomes an empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Builds the whole dialog from the message: title, saved layout, sender and recipient
        /// nodes, attachment nodes, a guessed relate-to record, the import-action, dossier, folder
        /// and product lists, and for imports an attempt to narrow an ambiguous sender. The order
        /// matters: the relate-to node must exist before SetSingleSenderId and SetDossierAndFolder
        /// read its Tag.
        /// </summary>
        private void EmailConnector_Load(object sender, EventArgs e)
        {
            // A Tag that is not an RDOMail makes this cast throw; a null Tag leaves rdoMail null
            // and the first use below fails.
            rdoMail = (Redemption.RDOMail)this.Tag;

            // Title depends on the requested action; any other action keeps the designer title.
            if (OBSATO.App.EmailAction == OBSATO.App.EmailActionType.ImportEmail)
                this.Text = "Welvarel CRM  |  E-mail importeren";
            else if (OBSATO.App.EmailAction == OBSATO.App.EmailActionType.CreateIncident)
                this.Text = "Welvarel CRM  |  Incident aanmaken";
            else if (OBSATO.App.EmailAction == OBSATO.App.EmailActionType.SendEmail)
                this.Text = "Welvarel CRM  |  E-mail verzenden";

            // Stays hidden until a relate-to record is found, here or later in
            // UpdateRelatedObject.
            checkboxOpenRelatedEntity.Visible = false;

            // set form layout
            if (!string.IsNullOrEmpty(OBSATO.App.UserSettings.FormLayout))
            {
                // Layout string written by the OK and Cancel handlers as
                // top;left;height;width;panelWidth;panelHeight, e.g. "100;200;661;843;334;484";
                // fewer than six parts or a non-number makes the code below throw.
                string[] layoutInfo = OBSATO.App.UserSettings.FormLayout.Split(';');
                this.Top = Convert.ToInt32(layoutInfo[0]);
                this.Left = Convert.ToInt32(layoutInfo[1]);
                this.Height = Convert.ToInt32(layoutInfo[2]);
                this.Width = Convert.ToInt32(layoutInfo[3]);
                // Absolute mode makes the split panel keep the stored pixel size instead of a
                // proportional one.
                panelItems.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Absolute;
                panelItems.SizeInfo.AbsoluteSize = new Size(Convert.ToInt32(layoutInfo[4]), Convert.ToInt32(layoutInfo[5]));
            }
            
            // email
            labelEmailDate.Text = rdoMail.ReceivedTime.ToString();
            labelEmailSender.Text = rdoMail.SenderName;
            textEmailSubject.Text = rdoMail.Subject;

            // sender info
            RadTreeNode senderNode = new RadTreeNode("NodeSenderName");
            // Gives the sender node a checkbox, whose changes NodeCheckedChanging later blocks
            // unless made by code.
            senderNode.CheckType = Telerik.WinControls.UI.CheckType.CheckBox;
            // The sender is registered with type 0 under its fixed node name, next to the
            // recipients added below.
            recipientType.Add("NodeSenderName", 0);
            string senderName = "";
            // Tag receives the contact id(s) for the sender's SMTP address and senderName the
            // matching name: empty means no contact, one id means a single match, and a
            // comma-separated list means several contacts share the address.
            senderNode.Tag = OBSATO.Sql.RetrieveContactIdFromEmailAddress(OBSATO.App.SenderSmtpAddress, ref senderName);
            if (string.IsNullOrEmpty(senderNode.Tag.ToString()))
            {
                // Image indices 0, 1 and 2 are the first three entries of imageList1; the
                // checkmark (1) also drives the Checked state below.
                senderNode.ImageIndex = 0; // question icon
                senderNode.Text = "<" + OBSATO.App.SenderSmtpAddress + ">";
            }
            else if (senderNode.Tag.ToString().IndexOf(',') == -1)
            {
                senderNode.ImageIndex = 1; // checkmark icon
                senderNode.Text = senderName + " <" + OBSATO.App.SenderSmtpAddress + ">";
            }
            else
            {
                senderNode.ImageIndex = 2; // search icon
                // Ambiguous senders show only the address, so the user must resolve them by
                // double-click or by SetSingleSenderId.
                senderNode.Text = "<" + OBSATO.App.SenderSmtpAddress + ">";
            }
            // Only a single resolved contact starts checked, so unknown and ambiguous senders are
            // left out of the saved mail unless resolved later.
            senderNode.Checked = (senderNode.ImageIndex == 1);
            radTreeView1.Nodes["TopNodeSender"].Nodes.Add(senderNode);

            // recipients info
            for (int i = 1; i <= rdoMail.Recipients.Count; i++)
            {
                // Redemption collections are 1-based, so nodes are named NodeRecipient1 up to
                // NodeRecipientN; the "NodeRecipient" prefix is what the double-click and check
                // handlers test.
                RadTreeNode recipientNode = new RadTreeNode("NodeRecipient" + i.ToString());
                recipientNode.CheckType = Telerik.WinControls.UI.CheckType.CheckBox;
                // Keeps the recipient's Type so buttonOK_Click can append it to the recipient
                // string.
                recipientType.Add(recipientNode.Name, rdoMail.Recipients[i].Type);
                string recipientName = "";
                // Same lookup as for the sender, using this recipient's SMTP address.
                recipientNode.Tag = OBSATO.Sql.RetrieveContactIdFromEmailAddress(rdoMail.Recipients[i].AddressEntry.SMTPAddress, ref recipientName);
                if (string.IsNullOrEmpty(recipientNode.Tag.ToString()))
                {
                    recipientNode.ImageIndex = 0; // question icon
                    recipientNode.Text = "<" + rdoMail.Recipients[i].AddressEntry.SMTPAddress + ">";
                }
                else if (recipientNode.Tag.ToString().IndexOf(',') == -1)
                {
                    recipientNode.ImageIndex = 1; // checkmark icon
                    recipientNode.Text = recipientName + " <" + rdoMail.Recipients[i].AddressEntry.SMTPAddress + ">";
                }
                else
                {
                    recipientNode.ImageIndex = 2; // search icon
                    recipientNode.Text = "<" + rdoMail.Recipients[i].AddressEntry.SMTPAddress + ">";
                }
                // As with the sender, only recipients with exactly one matching contact start
                // checked.
                recipientNode.Checked = (recipientNode.ImageIndex == 1);
                // Recipient nodes go under TopNodeRecipients in message order.
                radTreeView1.Nodes["TopNodeRecipients"].Nodes.Add(recipientNode);
            }

            // attachment info
            if (rdoMail.Attachments.Count == 0)
            {
                // With no attachments the whole branch is removed, and buttonOK_Click skips it
                // because the node lookup then returns null.
                radTreeView1.Nodes["TopNodeAttachments"].Remove();
            }
            else
            {
                // Set once any attachment gets a node; if none does, the branch is removed after
                // the loop.
                bool addAttachmentInfo = false;
                for (int i = 1; i <= rdoMail.Attachments.Count; i++)
                {
                    bool embeddedInline = false;
                    // Hidden attachments that are not embedded messages are treated as candidate
                    // inline images below.
                    bool hidden = rdoMail.Attachments[i].Hidden;
                    // An attachment carrying an embedded message is never renamed below, so it is
                    // matched by its own file name.
                    bool embeddedEmail = (rdoMail.Attachments[i].EmbeddedMsg != null);
                    string fileName = rdoMail.Attachments[i].FileName;
                    string fileExtension = "";

                    // if inline, continue to find out if the attachments need to be shown seperately 
                    // (e.q.: inline attachments as single png image can be unchanged name [image001.png], 
                    // but multiple inline attachments will be renamed with extra index value [image002.png])
                    embeddedInline = rdoMail.HTMLBody.IndexOf("src=\"cid:" + fileName, StringComparison.CurrentCultureIgnoreCase) > 0;
                    // A hidden attachment whose file name is not referenced as a cid source is
                    // assumed to be a renamed inline image, so its name is replaced with the cid
                    // value taken from the body.
                    if (!embeddedInline && hidden && !embeddedEmail)
                    {
                        // this is an inline attachment (hidden, but not an email attachment (=embeddedMessage))
                        int idx = 0;
                        int idxEnd = 0;

                        // Extension taken from the last dot, e.g. "image001.png" gives ".png";
                        // startPos > 0 skips names without a dot or starting with one.
                        int startPos = rdoMail.Attachments[i].FileName.LastIndexOf(".");
                        if (startPos > 0)
                        {
                            fileExtension = rdoMail.Attachments[i].FileName.Substring(startPos);
                        }

                        // multiple inline images are renamed, so determine the new filename to mach src attribute in HTMLBody
                        for (int j = 0; j < i; j++)
                        {
                            idx = rdoMail.HTMLBody.IndexOf("src=\"cid:", idx + 1, StringComparison.CurrentCultureIgnoreCase);
                            idxEnd = rdoMail.HTMLBody.IndexOf("\"", idx + 9, StringComparison.CurrentCultureIgnoreCase);
                        }
                        // Example: for i = 2 and a body with src="cid:image001.png@a" and
                        // src="cid:image002.png@b", fileName becomes "image002.png@b".
                        fileName = rdoMail.HTMLBody.Substring(idx + 9, idxEnd - idx - 9);
                    }
                    // Re-tested with the possibly replaced name; an attachment referenced by the
                    // body after the first character is inline and gets no node.
                    embeddedInline = rdoMail.HTMLBody.IndexOf("src=\"cid:" + fileName, StringComparison.CurrentCultureIgnoreCase) > 0;
                    if (!embeddedInline)
                    {
                        // At least one attachment will be listed, so the branch is kept.
                        addAttachmentInfo = true;
                        RadTreeNode attachmentNode = new RadTreeNode("NodeAttachment" + i.ToString());
                        attachmentNode.CheckType = Telerik.WinControls.UI.CheckType.CheckBox;
                        // Attachments start checked; the check handler does not block changes to
                        // them.
                        attachmentNode.Checked = true;
                        // Node text is the name handed to Mail.Attachments on OK: the file name
                        // itself, or for the renamed case the cid value plus the extension found
                        // above.
                        attachmentNode.Text = fileName + fileExtension;
                        radTreeView1.Nodes["TopNodeAttachments"].Nodes.Add(attachmentNode);
                    }
                }
                // Every attachment turned out to be inline.
                if (!addAttachmentInfo)
                {
                    // remove attachment info if all attachments are inline
                    radTreeView1.Nodes["TopNodeAttachments"].Remove();
                }
            }

            // relate to
            for (int x = 0; x < 9; x++)
            {
                // Replaces the nine designer captions with entity names from crmobjecttypes,
                // reading EntityType[1] to EntityType[9] for dropdown entries 0 to 8.
                dropDownRelateTo.Items[x].Text =
                    OBSATO.Sql.RetrieveColumnValue
                        ("SELECT entityname FROM crmobjecttypes WHERE objecttype = " + OBSATO.App.EntityType[x + 1]);
            }
            // An incident is its own target record, so the relate-to branch is removed;
            // SetSingleSenderId and SetDossierAndFolder then return early and buttonOK_Click skips
            // relating.
            if (OBSATO.App.EmailAction == OBSATO.App.EmailActionType.CreateIncident)
            {
                // create incident
                radTreeView1.Nodes["TopNodeRelateTo"].Remove();
            }
            else if ((OBSATO.App.EmailAction == OBSATO.App.EmailActionType.ImportEmail) ||
                     (OBSATO.App.EmailAction == OBSATO.App.EmailActionType.SendEmail))
            {
                // connect to record
                string searchString = "";
                // Search text derived from the subject; EmailEntityType returns a 1-based
                // EntityName index and fills searchString, or returns -1.
                string subjectSearch = OBSATO.Search.EmailSubject(rdoMail.Subject);
                int idx = OBSATO.Search.EmailEntityType(OBSATO.App.UserSettings, subjectSearch, ref searchString);
                if (idx == -1)
                {
                    // Without a detected entity the last saved dropdown index is used, plus one to
                    // turn it into an EntityName index.
                    idx = OBSATO.App.UserSettings.DropDownRelateToIndex + 1;
                }
                // Generic caption first; it is replaced with the entity name only if a record is
                // found.
                radTreeView1.Nodes["TopNodeRelateTo"].Text = OBSATO.Sql.Translate("relateto");
                RadTreeNode relateToNode = new RadTreeNode("NodeRelateTo");
                relateToNode.CheckType = Telerik.WinControls.UI.CheckType.CheckBox;
                // An empty, unchecked node is always added so a search can be opened on it later
                // by double-click.
                relateToNode.Checked = false;
                relateToNode.Text = "";
                // Builds the entity's search query; an empty result means that entity has no
                // search defined and the node stays empty.
                string sqlSearchStatement = OBSATO.Search.Sql(textSearch.Text, OBSATO.App.EntityName[idx]);
                if (!string.IsNullOrEmpty(sqlSearchStatement))
                {
                    // The subject-derived searchString is placed into the query as its criteria.
                    string sql = OBSATO.Search.InsertSearchCriteria(sqlSearchStatement, searchString);
                    DataTable entityTable = OBSATO.Sql.RetrieveDataTable(sql);
                    // The first row of the result is taken as the related record.
                    if (entityTable != null)
                    {
                        string entityLabel = OBSATO.Search.Label(OBSATO.App.EntityName[idx]);
                        // The entity label is a template with {column} placeholders filled from
                        // the first row, e.g. "{number} - {title}" with 1001 and "Printer" gives
                        // "1001 - Printer"; each pass replaces every copy of one placeholder, and
                        // the loop ends when no '{' is left or no '}' follows it.
                        int pos = entityLabel.IndexOf("{");
                        while (pos >= 0)
                        {
                            int pos2 = entityLabel.IndexOf("}", pos);
                            if (pos2 <= pos) break;
                            string field = entityLabel.Substring(pos + 1, pos2 - pos - 1);
                            string fieldValue = entityTable.Rows[0][field].ToString();
                            entityLabel = entityLabel.Replace("{" + field + "}", fieldValue);
                            pos = entityLabel.IndexOf("{");
                        }
                        // Column 0 of the search result is used as the record id.
                        object entityId = entityTable.Rows[0][0];
                        radTreeView1.Nodes["TopNodeRelateTo"].Text = OBSATO.Sql.Translate(OBSATO.App.EntityName[idx]);
                        relateToNode.CheckType = Telerik.WinControls.UI.CheckType.CheckBox;
                        // A found record starts checked so it is related on OK unless the user
                        // unchecks it.
                        relateToNode.Checked = true;
                        relateToNode.Text = entityLabel;
                        // Tag format entity;id;search, split on ';' by SetDossierAndFolder,
                        // SetSingleSenderId, the double-click handler and, through Mail.RelateTo,
                        // by buttonOK_Click.
                        relateToNode.Tag = OBSATO.App.EntityName[idx] + ";" + entityId + ";" + searchString;
                        // The open-record checkbox caption is built from the relate-to caption and
                        // shown only once a record is linked.
                        checkboxOpenRelatedEntity.Text = radTreeView1.Nodes["TopNodeRelateTo"].Text + " openen";
                        checkboxOpenRelatedEntity.Visible = true;
                    }
                }
                // The empty or filled relate-to node is added under TopNodeRelateTo.
                radTreeView1.Nodes["TopNodeRelateTo"].Nodes.Add(relateToNode);
            }

            // next use-action
            dropDownImportAction.Items.Clear();
            // Values 0 to 2 line up with the index tests in buttonOK_Click.
            dropDownImportAction.Items.Add(new RadListDataItem("E-mail", 0));
            dropDownImportAction.Items.Add(new RadListDataItem("Document", 1));
            dropDownImportAction.Items.Add(new RadListDataItem("E-mail en document", 2));
            dropDownImportAction.SelectedIndex = 0;

            // archive dossier
            labelDossier.Text = OBSATO.Sql.Translate("table_lstArchiveDossier");
            // First entry is blank with value "-1", which buttonOK_Click converts to -1 as "no
            // dossier".
            dropDownDossier.Items.Clear();
            dropDownDossier.Items.Add(new RadListDataItem("", "-1"));
            dropDownDossier.SelectedIndex = 0;
            // The crmLookup flag chooses ordering by item text or by index.
            bool sortByname = Convert.ToBoolean(OBSATO.Sql.RetrieveColumnValue("SELECT [sortbyname] FROM crmLookup WHERE lookupid = 'lstArchiveDossier'"));
            string sqlDossier = "SELECT [item], [index] FROM lstArchiveDossier ORDER BY " + (sortByname ? "[item]" : "[index]");
            DataTable tableDossier = OBSATO.Sql.RetrieveDataTable(sqlDossier);
            if (tableDossier != null)
            {
                // Each row becomes an entry showing the item text and holding its index as the
                // value.
                foreach (DataRow row in tableDossier.Rows)
                {
                    RadListDataItem newItem = new RadListDataItem();
                    newItem.Text = row["item"].ToString();
                    newItem.Value = row["index"].ToString();
                    dropDownDossier.Items.Add(newItem);
                }
            }

            // archive folder
            labelFolder.Text = OBSATO.Sql.Translate("table_lstArchiveFolder");
            // Same structure as the dossier list: blank "-1" entry first, then the lookup rows.
            dropDownFolder.Items.Clear();
            dropDownFolder.Items.Add(new RadListDataItem("", "-1"));
            dropDownFolder.SelectedIndex = 0;
            // Same crmLookup ordering flag, read for the folder list.
            sortByname = Convert.ToBoolean(OBSATO.Sql.RetrieveColumnValue("SELECT [sortbyname] FROM crmLookup WHERE lookupid = 'lstArchiveFolder'"));
            string sqlFolder = "SELECT [index], [item] FROM lstArchiveFolder ORDER BY " + (sortByname ? "[item]" : "[index]");
            DataTable tableFolder = OBSATO.Sql.RetrieveDataTable(sqlFolder);
            if (tableFolder != null)
            {
                // Each folder row becomes an entry with the item text and its index as the value.
                foreach (DataRow row in tableFolder.Rows)
                {
                    RadListDataItem newItem = new RadListDataItem();
                    newItem.Text = row["item"].ToString();
                    newItem.Value = row["index"].ToString();
                    dropDownFolder.Items.Add(newItem);
                }
            }

            // Only imports try to pick one contact for an ambiguous sender from the record found
            // above.
            if (OBSATO.App.EmailAction == OBSATO.App.EmailActionType.ImportEmail)
            {
                SetSingleSenderId();
            }

            // set archive values if action is import email or document and an entity is filled in the relate to field
            SetDossierAndFolder();

            // incident product
            labelProduct.Text = OBSATO.Sql.Translate("Incidents.ProductId");
            // Blank first entry with value "", passed on as an empty IncidentProductId.
            dropDownProduct.Items.Clear();
            dropDownProduct.Items.Add(new RadListDataItem("", ""));
            dropDownProduct.SelectedIndex = 0;
            // Products are listed only when creating an incident and only when the
            // products.incidentproduct attribute is registered.
            if (OBSATO.App.EmailAction == OBSATO.App.EmailActionType.CreateIncident)
            {
                // see if attribute exists
                if (!string.IsNullOrEmpty(OBSATO.Sql.RetrieveColumnValue("SELECT [entityattributeid] FROM crmEntityAttributes WHERE tablefieldname = 'products.incidentproduct'")))
                {
                    // Only products whose incidentproduct flag is nonzero are offered, sorted by
                    // name.
                    DataTable tableProducts = OBSATO.Sql.RetrieveDataTable("SELECT [productid], [name] FROM products WHERE [incidentproduct] <> 0 ORDER BY [name]");
                    if (tableProducts != null)
                    {
                        // Each product row becomes an entry showing the name and holding productid
                        // as the value.
                        foreach (DataRow row in tableProducts.Rows)
                        {
                            RadListDataItem newItem = new RadListDataItem();
                            newItem.Text = row["name"].ToString();
                            newItem.Value = row["productid"].ToString();
                            dropDownProduct.Items.Add(newItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the search for OBSATO.App.ActiveEntity using the text in textSearch and binds the
        /// result to the grid. If the stored column widths match the column count, they are applied
        /// by position; otherwise the columns are best-fitted and the new widths saved, e.g. stored
        /// "120,80,200" on three columns is applied, while four columns trigger a refit.
        /// </summary>
        private void EntitySearch(bool reloadColumnLayout = false)
        {
            // Comma-separated widths from user settings; an empty setting splits into one empty
            // element, which only matches a one-column result.
            string[] columnWidths = OBSATO.App.GetColumnLayout(OBSATO.App.UserSettings).Split(',');
            string sqlSearchStatement = OBSATO.Search.Sql(textSearch.Text, OBSATO.App.ActiveEntity);
            string sql = OBSATO.Search.InsertSearchCriteria(sqlSearchStatement, textSearch.Text);
            // textSearch.Text serves both to build the query and as its criteria.
            DataTable entityTable = OBSATO.Sql.RetrieveDataTable(sql);
            // Assigned even when null, which empties the grid.
            radGridView1.DataSource = entityTable;
            // No result leaves the widths and focus untouched.
            if (entityTable == null)
            {
                // do nothing
            }
            else if (columnWidths.Length != radGridView1.Columns.Count)
            {
                // Widths are joined as ",w" and the leading comma is cut off below, e.g. 120 and
                // 80 give ",120,80" and then "120,80".
                string colWidths = "";
                foreach (GridViewDataColumn col in radGridView1.Columns)
                {
                    col.BestFit();
                    col.HeaderTextAlignment = ContentAlignment.MiddleLeft;
                    if (entityTable != null)
                        colWidths += "," + col.Width;
                }
                if (entityTable != null)
                {
                    OBSATO.App.SetColumnLayout(OBSATO.App.UserSettings, colWidths.Substring(1));
                }

                // The key column is hidden after the widths are collected, so the stored list
                // still has one entry per column, key included.
                radGridView1.Columns[OBSATO.App.ActiveEntityKey].IsVisible = false;
                radGridView1.Focus();
            }
            else
            {
                // Widths are applied by position; a non-numeric stored entry makes Convert.ToInt32
                // throw.
                for (int i = 0; i < radGridView1.Columns.Count; i++)
                {
                    radGridView1.Columns[i].Width = Convert.ToInt32(columnWidths[i]);
                    radGridView1.Columns[i].HeaderTextAlignment =  ContentAlignment.MiddleLeft;
                }
                radGridView1.Columns[OBSATO.App.ActiveEntityKey].IsVisible = false;
                radGridView1.Focus();
            }
        }

        /// <summary>
        /// Builds an OBSATO.Mail from the checked nodes and the archive and product lists, then
        /// branches on OBSATO.App.EmailAction: an incident is created first and the mail saved
        /// against it, an import saves the mail, the attachments or both, and a send saves the
        /// mail. Every early return leaves the dialog open without storing the layout; reaching the
        /// end stores the layout and closes.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            OBSATO.Mail emailMessage = new OBSATO.Mail();
            emailMessage.LocalDomain = "welvarel.example";
            // The Mail receives the same Outlook application handed to the constructor.
            emailMessage.OutlookApp = OutlookApp;
            // The subject comes from the editable text box, so user edits are saved instead of the
            // original subject.
            emailMessage.Subject = textEmailSubject.Text;
            // document archive information
            emailMessage.ArchiveDossier = (dropDownDossier.SelectedValue == null) ? -1 : Convert.ToInt32(dropDownDossier.SelectedValue.ToString());
            emailMessage.ArchiveFolder = (dropDownFolder.SelectedValue == null) ? -1 : Convert.ToInt32(dropDownFolder.SelectedValue.ToString());
            // incident featureset information
            emailMessage.IncidentProductId = (dropDownProduct.SelectedValue == null) ? "" : dropDownProduct.SelectedValue.ToString();

            // add sendername
            RadTreeNode senderNode = radTreeView1.Nodes["TopNodeSender"].Nodes["NodeSenderName"];
            // Only a checked sender is sent; at load that is only a single contact match, later
            // also one resolved by the user or by SetSingleSenderId.
            if ((senderNode != null) && (senderNode.Checked))
            {
                int idx = senderNode.Text.IndexOf('<');
                string fullname = senderNode.Text.Substring(0, idx - 1).Trim();
                string emailaddress = senderNode.Text.Substring(idx).Replace("<", "").Replace(">", "").Trim();
                // Sender string id;name;address;0, matching the recipient format below but with
                // the fixed type 0.
                emailMessage.Sender = senderNode.Tag.ToString() + ";" + fullname + ";" + emailaddress + ";0";
            }
            // add receivers
            if (radTreeView1.Nodes["TopNodeRecipients"] != null)
            {
                // Each checked recipient adds id;name;address;type, with the type taken from
                // recipientType by node name.
                foreach (RadTreeNode recipient in radTreeView1.Nodes["TopNodeRecipients"].Nodes)
                {
                    if (recipient.Checked)
                    {
                        int idx = recipient.Text.IndexOf('<');
                        string fullname = recipient.Text.Substring(0, idx - 1).Trim();
                        string emailaddress = recipient.Text.Substring(idx).Replace("<", "").Replace(">", "").Trim();
                        emailMessage.Recipients.Add(recipient.Tag.ToString() + ";" + fullname + ";" + emailaddress + ";" + recipientType[recipient.Name]);
                    }
                }
            }
            // add attachments
            if (radTreeView1.Nodes["TopNodeAttachments"] != null)
            {
                // Checked attachments are passed by the node text set at load.
                foreach (RadTreeNode attachment in radTreeView1.Nodes["TopNodeAttachments"].Nodes)
                {
                    if (attachment.Checked)
                    {
                        emailMessage.Attachments.Add(attachment.Text);
                    }
                }
            }
            // add relateTo
            if (radTreeView1.Nodes["TopNodeRelateTo"] != null)
            {
                // Relates only when the relate-to node is checked; its Tag supplies the
                // entity;id;search string.
                if (radTreeView1.Nodes["TopNodeRelateTo"].Nodes["NodeRelateTo"].Checked)
                {
                    emailMessage.RelateTo = radTreeView1.Nodes["TopNodeRelateTo"].Nodes["NodeRelateTo"].Tag.ToString();
                }
            }

            // Incident path: reject an ambiguous sender, confirm an unknown one, create the
            // incident record, then save the mail related to it.
            if (OBSATO.App.EmailAction == OBSATO.App.EmailActionType.CreateIncident)
            {
                // A sender known under several contacts is never checked, so its tag holds the ids.
                if (senderNode.Tag.ToString().IndexOf(",") > 0)
                {
                    // Refuses to go on; the dialog stays open so the user can pick one contact.
                    MessageBox.Show("Een " + OBSATO.Sql.Translate("incident") + " kan slechts 1 eigenaar hebben.",
                        "Incident aanmaken", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // check if senderinfo is entered
                else if (string.IsNullOrEmpty(emailMessage.Sender))
                {
                    // Only Yes continues; No and Cancel both leave the dialog open.
                    if (MessageBox.Show("Het e-mailbericht heeft geen bekende afzender, doorgaan?",
                        "E-mail importeren", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) != DialogResult.Yes) return;
                }

                // incident will not get saved as email, so create incident record first
                emailMessage.RelateTo = CreateNewIncident(emailMessage);
                // RelateTo is "incident;key;subject" on success and "" when CreateNewIncident
                // failed, in which case nothing is saved.
                OBSATO.App.ActiveEntityID = emailMessage.RelateTo;
                if (!string.IsNullOrEmpty(OBSATO.App.ActiveEntityID))
                {
                    // The new incident is always set to open, whatever the checkbox says.
                    OBSATO.App.OpenRelatedEntity = true;
                    Exception ex;
                    OBSATO.App.EmailIsImported = emailMessage.SaveMailToCrm(rdoMail, out ex);
                    if (OBSATO.App.EmailIsImported)
                    {
                        // The entity name and id are published for use after the dialog closes.
                        string[] entityInfo = emailMessage.RelateTo.Split(';');
                        OBSATO.App.ActiveRelatedEntity = entityInfo[0];
                        OBSATO.App.ActiveRelatedEntityId = entityInfo[1];
                    }
                }
            }
            else if (OBSATO.App.EmailAction == OBSATO.App.EmailActionType.ImportEmail)
            {
                // Index 0 or 2 saves the mail itself.
                if ((dropDownImportAction.SelectedIndex == 0) || (dropDownImportAction.SelectedIndex == 2))  // selection is: email OR email + document
                {
                    // check if senderinfo is entered
                    if (string.IsNullOrEmpty(emailMessage.Sender))
                    {
                        if (MessageBox.Show("Het e-mailbericht heeft geen bekende afzender, doorgaan?",
                            "E-mail importeren", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) != DialogResult.Yes) return;
                    }

                    // The user's open-record choice is passed on.
                    OBSATO.App.OpenRelatedEntity = checkboxOpenRelatedEntity.Checked;
                    Exception ex;
                    OBSATO.App.EmailIsImported = emailMessage.SaveMailToCrm(rdoMail, out ex);
                    // RelateTo stays empty when no record was checked, and then no related entity
                    // is published.
                    if (OBSATO.App.EmailIsImported && !string.IsNullOrEmpty(emailMessage.RelateTo))
                    {
                        string[] entityInfo = emailMessage.RelateTo.Split(';');
                        OBSATO.App.ActiveRelatedEntity = entityInfo[0];
                        OBSATO.App.ActiveRelatedEntityId = entityInfo[1];
                    }
                }
                // Index 1 or 2 saves the attachments; with 2 both parts run and EmailIsImported
                // ends up holding the attachment result.
                if ((dropDownImportAction.SelectedIndex == 1) || (dropDownImportAction.SelectedIndex == 2))  // selection is: document OR email + document
                {
                    OBSATO.App.OpenRelatedEntity = checkboxOpenRelatedEntity.Checked;
                    Exception ex;
                    // Same RelateTo handling as for the mail, applied after the attachments are
                    // saved.
                    OBSATO.App.EmailIsImported = emailMessage.SaveAttachmentsToCrm(rdoMail, out ex);
                    if (OBSATO.App.EmailIsImported && !string.IsNullOrEmpty(emailMessage.RelateTo))
                    {
                        string[] entityInfo = emailMessage.RelateTo.Split(';');
                        OBSATO.App.ActiveRelatedEntity = entityInfo[0];
                        OBSATO.App.ActiveRelatedEntityId = entityInfo[1];
                    }
                }

            }
            else if (OBSATO.App.EmailAction == OBSATO.App.EmailActionType.SendEmail)
            {
                // check if senderinfo is entered
                if (string.IsNullOrEmpty(emailMessage.Sender))
                {
                    // Sending needs a resolved sender; unlike import there is no option to
                    // continue.
                    MessageBox.Show("Een e-mailbericht dient altijd een afzender te hebben.",
                        "E-mail importeren", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                OBSATO.App.OpenRelatedEntity = checkboxOpenRelatedEntity.Checked;
                Exception ex;
                // The send path saves the mail the same way the import path does.
                OBSATO.App.EmailIsImported = emailMessage.SaveMailToCrm(rdoMail, out ex);
                if (OBSATO.App.EmailIsImported && !string.IsNullOrEmpty(emailMessage.RelateTo))
                {
                    string[] entityInfo = emailMessage.RelateTo.Split(';');
                    OBSATO.App.ActiveRelatedEntity = entityInfo[0];
                    OBSATO.App.ActiveRelatedEntityId = entityInfo[1];
                }
            }
            // Absolute mode is set again so the panel size written below is the one the Load
            // handler restores.
            panelItems.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Absolute;
            // Same six-part layout string that the Load handler parses.
            OBSATO.App.UserSettings.FormLayout = this.Top + ";" + this.Left + ";" +  this.Height + ";" + this.Width + ";" + panelItems.SizeInfo.AbsoluteSize.Width + ";" + panelItems.SizeInfo.AbsoluteSize.Height;
            OBSATO.App.SaveUserSettings();
            this.Close();
        }

        /// <summary>
        /// Inserts one incidents row for the sender and the selected archive and product values,
        /// and returns "incident;key;subject" (the relate-to Tag format) or "" when the key cannot
        /// be generated or the insert throws.
        /// </summary>
        private string CreateNewIncident(OBSATO.Mail mail)
        {
            Exception ex;
            string newPrimaryKey = OBSATO.Sql.GetNewPrimaryKey("incidentid", out ex, true);
            // Without a key no row is written and the empty result stops buttonOK_Click from
            // saving the mail.
            if (ex != null) return "";

            try
            {
                // WHERE 1=0 loads only the table schema, giving an empty DataTable to add the new
                // row to.
                string sql = "SELECT * FROM incidents WHERE 1=0";
                System.Data.OleDb.OleDbDataAdapter incidents = new System.Data.OleDb.OleDbDataAdapter(sql, OBSATO.Sql.ConnectionString());
                // The command builder derives the INSERT statement from the schema loaded above.
                System.Data.OleDb.OleDbCommandBuilder commandBuilder = new System.Data.OleDb.OleDbCommandBuilder(incidents);
                // Brackets quote the column names in the generated statement.
                commandBuilder.QuotePrefix = "[";
                commandBuilder.QuoteSuffix = "]";
                DataTable dt = new DataTable();
                incidents.Fill(dt);
                DataRow newRow = dt.NewRow();
                // Every string column starts as "" so columns not set below are stored empty.
                foreach (DataColumn column in dt.Columns)
                {
                    if (column.DataType == Type.GetType("System.String"))
                    {
                        newRow[column.ColumnName] = "";
                    }
                }
                // Primary key generated above; incidentnumber comes from the same generator under
                // its own name.
                newRow["incidentid"] = newPrimaryKey;
                newRow["incidentnumber"] = OBSATO.Sql.GetNewPrimaryKey("incidentnumber", out ex, true);
                newRow["incidentdate"] = rdoMail.ReceivedTime;
                newRow["incidenttype"] = 0;
                // The sender node Tag supplies the contact id; for an unknown sender it is an
                // empty string.
                newRow["contactid"] = radTreeView1.Nodes["TopNodeSender"].Nodes["NodeSenderName"].Tag.ToString();
                // The account is the one stored on that contact.
                newRow["accountid"] = OBSATO.Sql.RetrieveColumnValue("SELECT accountid FROM contacts WHERE contactid = '" + EscapeSqlValue(newRow["contactid"].ToString()) + "'");
                newRow["summary"] = mail.Subject;
                // The body is copied into the description only when the user setting asks for it.
                newRow["description"] = (OBSATO.App.UserSettings.CopyBodyToIncidentDescription) ? rdoMail.Body : "";
                newRow["status"] = OBSATO.App.UserSettings.IncidentStatus;
                newRow["priority"] = OBSATO.App.UserSettings.IncidentPriority;
                newRow["productid"] = mail.IncidentProductId;
                // Archive values are read again from the dropdowns, with -1 for no selection.
                newRow["archivedossier"] = (dropDownDossier.SelectedValue == null) ? -1 : Convert.ToInt32(dropDownDossier.SelectedValue.ToString());
                newRow["archivefolder"] = (dropDownFolder.SelectedValue == null) ? -1 : Convert.ToInt32(dropDownFolder.SelectedValue.ToString());
                // Timestamps are written as "yyyy-MM-dd HH:mm:ss" text.
                newRow["timecreated"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                newRow["createdby"] = "";
                newRow["timechanged"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                newRow["changedby"] = "";
                dt.Rows.Add(newRow);
                // Update sends the INSERT for the single added row.
                incidents.Update(dt);
            }
            catch (Exception e)
            {
                // Any failure is logged with its stack trace and reported to the caller as "".
                OBSATO.App.AddTraceEntryToLogFile(e.Message + "\r\n" + e.StackTrace, true);
                return "";
            }
            // The subject is passed through the same cleanup used for relate-to searches, filling
            // the third part of the Tag format.
            return "incident;" + newPrimaryKey + ";" + OBSATO.Search.EmailSubject(rdoMail.Subject);
        }

        /// <summary>
        /// Stores the layout just as OK does, marks the mail as not imported and closes.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            panelItems.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Absolute;
            OBSATO.App.UserSettings.FormLayout = this.Top + ";" + this.Left + ";" + this.Height + ";" + this.Width + ";" + panelItems.SizeInfo.AbsoluteSize.Width + ";" + panelItems.SizeInfo.AbsoluteSize.Height;
            OBSATO.App.SaveUserSettings();
            // Tells the caller nothing was saved.
            OBSATO.App.EmailIsImported = false;
            this.Close();
        }

        /// <summary>
        /// Saves the grid's current column widths whenever one is resized, in the comma format
        /// EntitySearch reads; the hidden key column is included so the count stays in step.
        /// </summary>
        private void MasterTemplate_ColumnWidthChanged(object sender, System.Windows.Forms.ColumnWidthChangedEventArgs e)
        {
            MasterGridViewTemplate mgv = (MasterGridViewTemplate)sender;
            // An unbound grid is skipped so its designer columns are not saved.
            if (mgv.Owner.DataSource != null)
            {
                string columnWidths = "";
                foreach (GridViewDataColumn col in mgv.Owner.Columns)
                {
                    columnWidths += "," + col.Width;
                }
                OBSATO.App.SetColumnLayout(OBSATO.App.UserSettings, columnWidths.Substring(1));
            }
        }

        /// <summary>
        /// Enter in the search box runs the search for the current entity.
        /// </summary>
        private void textSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                EntitySearch();
            }
        }

        /// <summary>
        /// Starts obsato.exe from the CRM install path with "/show:entity,(new)", e.g.
        /// "/show:contact,(new)"; it does not wait, so the grid shows the new record only after
        /// another search.
        /// </summary>
        private void buttonAddNewEntity_Click(object sender, EventArgs e)
        {
            // first open the corresponding entity form
            string path = OBSATO.App.GetWelvarelCrmPath();
            System.Diagnostics.Process.Start(path + "\\obsato.exe", "/show:" + OBSATO.App.ActiveEntity + ",(new)");
        } // buttonAddNewEntity_Click

        /// <summary>
        /// The picture box serves as a button, so it shows a hand cursor while hovered.
        /// </summary>
        private void buttonAddNewEntity_MouseEnter(object sender, EventArgs e)
        {
            buttonAddNewEntity.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Puts the default cursor back when the pointer leaves.
        /// </summary>
        private void buttonAddNewEntity_MouseLeave(object sender, EventArgs e)
        {
            buttonAddNewEntity.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Closes the current search and hides its controls.
        /// </summary>
        private void buttonCancelSearch_Click(object sender, EventArgs e)
        {
            ClearSearchPanel();
        }

        /// <summary>
        /// Hand cursor over the cancel-search picture box.
        /// </summary>
        private void buttonCancelSearch_MouseEnter(object sender, EventArgs e)
        {
            buttonCancelSearch.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Default cursor once the pointer leaves the cancel-search box.
        /// </summary>
        private void buttonCancelSearch_MouseLeave(object sender, EventArgs e)
        {
            buttonCancelSearch.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Opens a search for the double-clicked node: a contact search for sender and recipient
        /// nodes, an entity search for the relate-to node; any other node only records itself as
        /// ActiveNode.
        /// </summary>
        private void radTreeView1_NodeMouseDoubleClick(object sender, RadTreeViewEventArgs e)
        {
            // An earlier search is cleared first so its grid and controls do not mix with the new
            // one.
            if (!string.IsNullOrEmpty(OBSATO.App.ActiveNode))
            {
                // clear previous active search action first
                ClearSearchPanel();
            }

            // Remembered for UpdateRelatedObject, which writes the chosen row into this node.
            selectedNode = radTreeView1.SelectedNode;
            // ActiveNode chooses the branch in UpdateRelatedObject.
            OBSATO.App.ActiveNode = radTreeView1.SelectedNode.Name;
            // IndexOf == 0 means the name starts with "NodeRecipient".
            if ((OBSATO.App.ActiveNode == "NodeSenderName") || (OBSATO.App.ActiveNode.IndexOf("NodeRecipient") == 0))
            {
                OBSATO.App.ActiveEntity = "contact";
                int idx = radTreeView1.SelectedNode.Text.IndexOf('<') + 1;
                int len = radTreeView1.SelectedNode.Text.IndexOf('>') - idx;
                string email =
                    radTreeView1.SelectedNode.Text.Substring(idx, len);
                labelSearchInfo.Text = selectedNode.Text;
                // The contact picker gets one translated item, so it only labels the search.
                dropDownContact.Items.Clear();
                RadListDataItem item = new RadListDataItem();
                item.Text = OBSATO.Sql.Translate("Contact");
                dropDownContact.Items.Add(item);
                dropDownContact.SelectedIndex = 0;
                dropDownRelateTo.Visible = false;
                dropDownContact.Visible = true;
                dropDownContact.Enabled = true;
                dropDownContact.ReadOnly = false;
                // The search starts at once with the node's address as the search text.
                textSearch.Text = email;
                textSearch.ReadOnly = false;
                buttonAddNewEntity.Enabled = true;
                buttonCancelSearch.Enabled = true;
                EntitySearch(true);
            }
            else if (OBSATO.App.ActiveNode == "NodeRelateTo")
            {
                // Relate-to branch: work out the entity and search text, from the node Tag if it
                // holds a record, otherwise from the subject.
                selectedNode = radTreeView1.SelectedNode;
                string subjectSearch = OBSATO.Search.EmailSubject(rdoMail.Subject);
                labelSearchInfo.Text = subjectSearch;
                // Default index for the branch; it is replaced below whenever the Tag is empty.
                int entityIndex = 1;
                string emailSearch = "";
                // A null Tag is turned into "" so the emptiness test below works.
                if (selectedNode.Tag == null) selectedNode.Tag = "";
                if (string.IsNullOrEmpty(selectedNode.Tag.ToString()))
                {
                    // Same subject-based detection as in the Load handler.
                    entityIndex = OBSATO.Search.EmailEntityType(OBSATO.App.UserSettings, subjectSearch, ref emailSearch);
                    if (entityIndex == -1)
                    {
                        // Setting SelectedIndex below fires dropDownRelateTo_SelectedIndexChanged,
                        // which replaces ActiveEntity with EntityName[index + 1] when the index
                        // changes.
                        OBSATO.App.ActiveEntity = OBSATO.App.EntityName[1];
                        dropDownRelateTo.SelectedIndex = OBSATO.App.UserSettings.DropDownRelateToIndex;
                        textSearch.Text = subjectSearch;
                    }
                    else
                    {
                        OBSATO.App.ActiveEntity = OBSATO.App.EntityName[entityIndex];
                        // A 1-based EntityName index becomes a dropdown index by subtracting one.
                        dropDownRelateTo.SelectedIndex = entityIndex - 1;
                        textSearch.Text = emailSearch;
                    }
                }
                else
                {
                    // An existing Tag entity;id;search gives the entity and its earlier search
                    // text; LastIndexOf(entity) - 1 maps back to the dropdown entry.
                    string[] entityInfo = selectedNode.Tag.ToString().Split(';');
                    OBSATO.App.ActiveEntity = entityInfo[0];
                    dropDownRelateTo.SelectedIndex = OBSATO.App.EntityName.LastIndexOf(entityInfo[0]) - 1;
                    // Without a third part the search box starts empty.
                    textSearch.Text = (entityInfo.Length == 3) ? entityInfo[2] : "";
                }
                // The entity dropdown replaces the contact label and both are made usable.
                dropDownContact.Visible = false;
                dropDownRelateTo.Visible = true;
                dropDownRelateTo.Enabled = true;
                dropDownRelateTo.ReadOnly = false;
                textSearch.ReadOnly = false;
                buttonAddNewEntity.Enabled = true;
                buttonCancelSearch.Enabled = true;
                // The search only runs when there is text; otherwise the user types one and
                // presses Enter.
                if (!string.IsNullOrEmpty(textSearch.Text))
                {
                    EntitySearch();
                }
            }
        }

        /// <summary>
        /// Keeps ActiveEntity in step with the dropdown and saves a valid index as the default for
        /// later searches.
        /// </summary>
        private void dropDownRelateTo_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            // Runs before the range test, so index -1 reads EntityName[0].
            OBSATO.App.ActiveEntity = OBSATO.App.EntityName[dropDownRelateTo.SelectedIndex + 1];
            // Only non-negative indices are saved, so clearing the search does not reset the
            // stored default.
            if (dropDownRelateTo.SelectedIndex >= 0)
            {
                OBSATO.App.UserSettings.DropDownRelateToIndex = dropDownRelateTo.SelectedIndex;
                OBSATO.App.SaveUserSettings();
            }
        }

        /// <summary>
        /// Double-clicking a result row links it to the selected node.
        /// </summary>
        private void radGridView1_CellDoubleClick(object sender, GridViewCellEventArgs e)
        {
            UpdateRelatedObject();
        }

        /// <summary>
        /// Links the current grid row to selectedNode. For a contact node it checks whether the
        /// contact already has the node's address, offers to add it, then stores the contact id and
        /// name in the node. For the relate-to node it stores entity;id;search, renders the entity
        /// label and updates the archive lists and sender. A row without a key value does nothing.
        /// </summary>
        private void UpdateRelatedObject()
        {
            // Any node other than the relate-to node is treated as a sender or recipient contact.
            if (OBSATO.App.ActiveNode != "NodeRelateTo")
            {
                // timeline entity (contacts)
                if (radGridView1.CurrentRow.Cells[OBSATO.App.ActiveEntityKey].Value != null)
                {
                    int idx = selectedNode.Text.IndexOf('<');
                    string emailAddress = selectedNode.Text.Substring(idx).Replace("<", "").Replace(">", "");
                    string fieldValue = radGridView1.CurrentRow.Cells[OBSATO.App.ActiveEntityKey].Value.ToString();
                    string sqlEmailAddress = EscapeSqlValue(emailAddress);
                    string sqlFieldValue = EscapeSqlValue(fieldValue);
                    // Finds out whether the chosen contact already has this address in any of its
                    // three email fields.
                    string sql = "SELECT contactid FROM contacts WHERE contactid = '" + sqlFieldValue + "' AND (emailaddress1 = '" + sqlEmailAddress + "' OR emailaddress2 = '" + sqlEmailAddress + "' OR emailaddress3 = '" + sqlEmailAddress + "')";
                    if (string.IsNullOrEmpty(OBSATO.Sql.RetrieveColumnValue(sql)))
                    {
                        // emailaddress <> email1/2/3 -> create new entity and link it
                        DialogResult result = MessageBox.Show(OBSATO.Sql.Translate("ConnectEmail") + "?", "Welvarel CRM Outlook Add-in", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        // Cancel stops without linking; No links the contact without storing the
                        // address.
                        if (result == DialogResult.Cancel)
                        {
                            return;
                        }
                        // Yes stores the address in the contact record before linking.
                        if (result == DialogResult.Yes)
                        {
                            // if email1 is empty then set email1 otherwise if email2 is empty set email2 otherwise set email3
                            sql = "SELECT contactid, emailaddress1, emailaddress2, emailaddress3 FROM contacts WHERE contactid = '" + sqlFieldValue + "'";
                            DataTable contactTable = OBSATO.Sql.RetrieveDataTable(sql);
                            if (contactTable != null)
                            {
                                // The address goes into the first empty field of emailaddress1,
                                // emailaddress2, emailaddress3; when all three are filled,
                                // emailaddress3 is overwritten.
                                if (string.IsNullOrEmpty(contactTable.Rows[0]["emailaddress1"].ToString()))
                                    sql = "UPDATE contacts SET emailaddress1 = '" + sqlEmailAddress + "' WHERE contactid = '" + sqlFieldValue + "'";
                                else if (string.IsNullOrEmpty(contactTable.Rows[0]["emailaddress2"].ToString()))
                                    sql = "UPDATE contacts SET emailaddress2 = '" + sqlEmailAddress + "' WHERE contactid = '" + sqlFieldValue + "'";
                                else
                                    sql = "UPDATE contacts SET emailaddress3 = '" + sqlEmailAddress + "' WHERE contactid = '" + sqlFieldValue + "'";
                                OBSATO.Sql.Update(sql);
                            }
                        }
                    }

                    // Tag becomes the one chosen id, so the comma tests elsewhere treat this node
                    // as resolved.
                    selectedNode.Tag = fieldValue;
                    string senderName = OBSATO.Sql.RetrieveFullNameFromContactId(selectedNode.Tag.ToString());
                    selectedNode.Text = senderName + " <" + emailAddress + ">";
                    selectedNode.ImageIndex = 1; // checkmark icon
                    // ByCode makes NodeCheckedChanging allow this change, which it would cancel
                    // for sender and recipient nodes.
                    nodeCheckAction = TreeviewAction.ByCode;
                    // Always true here, since ImageIndex was just set to 1.
                    selectedNode.Checked = (selectedNode.ImageIndex == 1);
                    nodeCheckAction = TreeviewAction.Unknown;
                    // The search is closed once the node is updated.
                    ClearSearchPanel();
                }
            }
            else
            {
                // common entity (known outlook entity)
                if (radGridView1.CurrentRow.Cells[OBSATO.App.ActiveEntityKey].Value != null)
                {
                    // Commas are removed from the search text before it becomes the third part of
                    // the Tag.
                    selectedNode.Tag = OBSATO.App.ActiveEntity + ";" + radGridView1.CurrentRow.Cells[OBSATO.App.ActiveEntityKey].Value + ";" + textSearch.Text.Replace(",", "");
                    // Same placeholder filling as in the Load handler, but the values come from
                    // the current grid row.
                    string entityLabel = OBSATO.Search.Label(OBSATO.App.ActiveEntity);
                    int pos = entityLabel.IndexOf("{");
                    while (pos >= 0)
                    {
                        int pos2 = entityLabel.IndexOf("}", pos);
                        if (pos2 <= pos) break;
                        string field = entityLabel.Substring(pos + 1, pos2 - pos - 1);
                        string fieldValue = radGridView1.CurrentRow.Cells[field].Value.ToString();
                        entityLabel = entityLabel.Replace("{" + field + "}", fieldValue);
                        pos = entityLabel.IndexOf("{");
                    }
                    // The relate-to caption becomes the translated entity name.
                    radTreeView1.Nodes["TopNodeRelateTo"].Text = OBSATO.Sql.Translate(OBSATO.App.ActiveEntity);
                    selectedNode.Text = entityLabel;
                    // Image is the entity's EntityName index plus 2, e.g. index 1 gives image 3;
                    // an entity not in the list gives 1, which leaves the node unchecked below.
                    selectedNode.ImageIndex = OBSATO.App.EntityName.IndexOf(OBSATO.App.ActiveEntity) + 2;
                    nodeCheckAction = TreeviewAction.ByCode;
                    // Checked for every entity found in EntityName; the change is made by code so
                    // the check handler lets it through.
                    selectedNode.Checked = (selectedNode.ImageIndex > 1);
                    nodeCheckAction = TreeviewAction.Unknown;
                    // The open-record checkbox follows the newly chosen record.
                    checkboxOpenRelatedEntity.Text = radTreeView1.Nodes["TopNodeRelateTo"].Text + " openen";
                    checkboxOpenRelatedEntity.Visible = true;
                    // set archive information if action is import email or document and an entity is filled in the relate to field
                    SetDossierAndFolder();
                    // Unlike the Load handler, this also runs outside imports, so a newly linked
                    // record can resolve an ambiguous sender in any mode.
                    SetSingleSenderId();
                    // The search is closed after the record is linked.
                    ClearSearchPanel();
                }
            }
        }

        /// <summary>
        /// Narrows an ambiguous sender (a comma-separated Tag) to one contact using the related
        /// record: first its contactid, then, through its accountid, a contact of that account with
        /// companymailaccount = 1; a candidate is taken only if its id occurs in the sender Tag. If
        /// that leaves a single id, the node is shown resolved and checked.
        /// </summary>
        private void SetSingleSenderId()
        {
            string tableName = "";
            string primaryKey = "";

            // No relate-to branch, as when creating an incident.
            if (radTreeView1.Nodes["TopNodeRelateTo"] == null)
            {
                return;
            }

            // if no entity, sender or if a senderName is already set then skip archive information
            if (radTreeView1.Nodes["TopNodeRelateTo"].Nodes[0].Tag == null)
            {
                // The relate-to node has never held a record.
                return;
            }
            if (string.IsNullOrEmpty(radTreeView1.Nodes["TopNodeRelateTo"].Nodes[0].Tag.ToString()))
            {
                // The relate-to node is empty, e.g. after being unchecked.
                return;
            }
            // A sender without a comma is unknown or already resolved and is left as it is.
            if (radTreeView1.Nodes["TopNodeSender"].Nodes[0].Tag.ToString().IndexOf(',') == -1)
            {
                return;
            }

            try
            {
                RadTreeNode senderNode = radTreeView1.Nodes["TopNodeSender"].Nodes[0];
                // The relate-to Tag gives the entity name (part 0) and the record id (part 1).
                string[] entityInfo = radTreeView1.Nodes["TopNodeRelateTo"].Nodes[0].Tag.ToString().Split(';');
                string entityId = entityInfo[1];

                // The table is looked up from the entity name, the first field of the relate tag.
                GetRelatedObjectTableInfo(entityInfo[0], ref tableName, ref primaryKey);
                // Both ids start empty, so with no match the name lookup below uses an empty
                // contact id.
                string contactId = "";
                string accountId = "";
                // Only tables with a contactid column can point at a single contact.
                if (OBSATO.Sql.TableColumnExists(tableName, "contactid"))
                {
                    // incidents, projects, contracts, opportunities, salesorders and invoices
                    contactId = OBSATO.Sql.RetrieveColumnValue("SELECT contactid FROM " + tableName + " WHERE " + primaryKey + " = '" + EscapeSqlValue(entityId) + "'");
                    // The related record's own contact is used when it is one of the sender's
                    // candidates.
                    if (!string.IsNullOrEmpty(contactId) && senderNode.Tag.ToString().IndexOf(contactId) >= 0)
                    {
                        senderNode.Tag = contactId;
                    }
                    else if (OBSATO.Sql.TableColumnExists(tableName, "accountid"))
                    {
                        // Otherwise the record's account is used to look for that account's
                        // company mail contact.
                        accountId = OBSATO.Sql.RetrieveColumnValue("SELECT accountid FROM " + tableName + " WHERE " + primaryKey + " = '" + EscapeSqlValue(entityId) + "'");
                        contactId = OBSATO.Sql.RetrieveColumnValue(
                           "SELECT contactid FROM contacts WHERE companymailaccount = 1 AND accountid = '" + EscapeSqlValue(accountId) + "'");
                        if (!string.IsNullOrEmpty(contactId) && senderNode.Tag.ToString().IndexOf(contactId) >= 0)
                        {
                            senderNode.Tag = contactId;
                        }
                    }
                }

                // A sender Tag still holding a comma means no candidate matched, and the node
                // stays as it is.
                if (senderNode.Tag.ToString().IndexOf(',') == -1)
                {
                    string senderName = OBSATO.Sql.RetrieveFullNameFromContactId(contactId);
                    senderNode.ImageIndex = 1; // checkmark icon
                    senderNode.Text = senderName + " <" + OBSATO.App.SenderSmtpAddress + ">";
                    // The check is made by code so NodeCheckedChanging does not cancel it.
                    nodeCheckAction = TreeviewAction.ByCode;
                    senderNode.Checked = true;
                    nodeCheckAction = TreeviewAction.Unknown;
                }
            }
            catch (Exception e)
            {
                // Any error is shown to the user and leaves the sender node as it was.
                MessageBox.Show(e.Message, "Welvarel Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Maps an entity name, in any letter case, to its table and key column for the eight
        /// entities listed; any other name leaves both outputs empty.
        /// </summary>
        private void GetRelatedObjectTableInfo(string entityName, ref string tableName, ref string primaryKey)
        {
            // Outputs are cleared first so an unmatched name never keeps values from the caller.
            tableName = "";
            primaryKey = "";
            try
            {
                switch (entityName.ToLower())
                {
                    case "incident":
                        tableName = "incidents";
                        primaryKey = "incidentid";
                        break;
                    case "project":
                        tableName = "projects";
                        primaryKey = "projectid";
                        break;
                    case "contract":
                        tableName = "contracts";
                        primaryKey = "contractid";
                        break;
                    case "opportunity":
                        tableName = "opportunities";
                        primaryKey = "opportunityid";
                        break;
                    case "salesorder":
                        tableName = "salesorders";
                        primaryKey = "salesorderid";
                        break;
                    case "invoice":
                        tableName = "invoices";
                        primaryKey = "invoiceid";
                        break;
                    case "asset":
                        tableName = "assets";
                        primaryKey = "assetid";
                        break;
                    case "campaign":
                        tableName = "campaigns";
                        primaryKey = "campaignid";
                        break;
                }
            }
            catch (Exception e)
            {
                // A failure, such as a null entity name, is shown in a message box and the outputs
                // stay empty.
                MessageBox.Show(e.Message, "Welvarel Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Selects the dossier and folder entries that match the archive values stored on the
        /// related record, found through its table and key; tables without those columns leave the
        /// lists unchanged.
        /// </summary>
        private void SetDossierAndFolder()
        {
            string tableName = "";
            string primaryKey = "";

            if (radTreeView1.Nodes["TopNodeRelateTo"] == null)
            {
                return;
            }

            // Only a null Tag is rejected here; an empty Tag reaches the split below.
            object tag = radTreeView1.Nodes["TopNodeRelateTo"].Nodes[0].Tag;
            if (tag == null)
            {
                return;
            }
            string[] entityInfo = tag.ToString().Split(';');
            try
            {
                // Resolves the record's table and key column from the entity name in part 0.
                GetRelatedObjectTableInfo(entityInfo[0], ref tableName, ref primaryKey);

                // archivedossier id
                if (OBSATO.Sql.TableColumnExists(tableName, "archivedossier"))
                {
                    string archiveDossierId = OBSATO.Sql.RetrieveColumnValue
                        ("SELECT archivedossier FROM " + tableName + " WHERE " + primaryKey + " = '" + EscapeSqlValue(entityInfo[1]) + "'");
                    // An empty value becomes "-1" so the unquoted [index] comparison below still
                    // gets a number.
                    archiveDossierId = (string.IsNullOrEmpty(archiveDossierId) ? "-1" : archiveDossierId);
                    string archiveDossier = OBSATO.Sql.RetrieveColumnValue
                        ("SELECT [item] FROM lstArchivedossier WHERE [index] = " + archiveDossierId);
                    // Entries are matched by displayed text, not by value; the first match wins,
                    // and an empty text selects the blank first entry.
                    for (int i = 0; i < dropDownDossier.Items.Count; i++)
                    {
                        if (dropDownDossier.Items[i].Text == archiveDossier)
                        {
                            dropDownDossier.SelectedIndex = i;
                            break;
                        }
                    }
                }

                // archivefolder id
                if (OBSATO.Sql.TableColumnExists(tableName, "archivefolder"))
                {
                    string archiveFolderId = OBSATO.Sql.RetrieveColumnValue
                        ("SELECT archivefolder FROM " + tableName + " WHERE " + primaryKey + " = '" + EscapeSqlValue(entityInfo[1]) + "'");
                    // Folder value handled the same way as the dossier value.
                    archiveFolderId = (string.IsNullOrEmpty(archiveFolderId) ? "-1" : archiveFolderId);
                    string archiveFolder = OBSATO.Sql.RetrieveColumnValue
                        ("SELECT [item] FROM lstArchivefolder WHERE [index] = " + archiveFolderId);
                    // As for the dossier list, the first entry whose text equals the folder item
                    // is selected.
                    for (int i = 0; i < dropDownFolder.Items.Count; i++)
                    {
                        if (dropDownFolder.Items[i].Text == archiveFolder)
                        {
                            dropDownFolder.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An error is shown to the user and leaves the current selections in place.
                MessageBox.Show(e.Message, "Welvarel Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Resets the shared search state and hides the search controls, so the next double-click
        /// starts clean.
        /// </summary>
        private void ClearSearchPanel()
        {
            // ActiveNode, ActiveEntity and ActiveEntityKey are cleared before the dropdown reset
            // below, whose SelectedIndexChanged handler then sets ActiveEntity again.
            OBSATO.App.ActiveNode = "";
            OBSATO.App.ActiveEntity = "";
            OBSATO.App.ActiveEntityKey = "";
            // Unbinding the grid also makes the column-width handler skip any later resize.
            radGridView1.DataSource = null;
            dropDownRelateTo.SelectedIndex = -1;
            dropDownRelateTo.Visible = false;
            dropDownContact.SelectedIndex = -1;
            dropDownContact.Visible = false;
            dropDownContact.Items.Clear();
            labelSearchInfo.Text = "";
            buttonAddNewEntity.Enabled = false;
            buttonCancelSearch.Enabled = false;
            textSearch.Text = "";
            // The search box stays read-only until another node double-click opens a search.
            textSearch.ReadOnly = true;
        }

        /// <summary>
        /// When the relate-to node changes check state while it is not the selected node, the
        /// relate-to caption is reset and the selected node's text, image and Tag are cleared, and
        /// the open-record checkbox is hidden.
        /// </summary>
        private void radTreeView1_NodeCheckedChanged(object sender, Telerik.WinControls.UI.TreeNodeCheckedEventArgs e)
        {
            if ((e.Node.Name == "NodeRelateTo") && (!e.Node.Selected))
            {
                // if the first relate to node gets unchecked then don't link it to an entity
                radTreeView1.Nodes["TopNodeRelateTo"].Text = OBSATO.Sql.Translate("RelateTo");
                radTreeView1.SelectedNode.Text = "";
                radTreeView1.SelectedNode.ImageIndex = -1;
                radTreeView1.SelectedNode.Tag = "";
                checkboxOpenRelatedEntity.Text = "";
                checkboxOpenRelatedEntity.Visible = false;
            }
        }

        /// <summary>
        /// Decides which user check changes are allowed: sender and recipient nodes are locked, the
        /// relate-to node may only be unchecked (which clears its record), and attachment nodes are
        /// free; changes made by code with ByCode set always pass.
        /// </summary>
        private void radTreeView1_NodeCheckedChanging(object sender, RadTreeViewCancelEventArgs e)
        {
            // Programmatic changes return at once, so nodeCheckAction is reset by the code that
            // set it rather than here.
            if (nodeCheckAction == TreeviewAction.ByCode) return;
            if (e.Node.Name == "NodeSenderName")
            {
                // dont allow uncheck this checkbox
                e.Cancel = true;
            }
            else if (e.Node.Name == "NodeRelateTo")
            {
                // if checked then don't allow unchecking, except if the user sets the checkmark programmatically
                if (e.Node.Checked)
                {
                    // if the first relate to node gets unchecked then don't link it to an entity
                    radTreeView1.Nodes["TopNodeRelateTo"].Text = OBSATO.Sql.Translate("RelateTo");
                    radTreeView1.SelectedNode.Text = "";
                    radTreeView1.SelectedNode.ImageIndex = -1;
                    radTreeView1.SelectedNode.Tag = "";
                    checkboxOpenRelatedEntity.Text = "";
                    checkboxOpenRelatedEntity.Visible = false;
                    // Unchecking goes ahead, after the record has been cleared from the node.
                    e.Cancel = false;
                }
                else
                {
                    // A user cannot check the relate-to node; a record is linked only through the
                    // search grid.
                    e.Cancel = true;
                }
            }
            else if ((e.Node.Name.Length >= 13) && (e.Node.Name.Substring(0, 13) == "NodeRecipient"))
            {
                // dont allow uncheck recipient checkboxes
                e.Cancel = true;
            }
            // Resets the flag after every user-triggered change, allowed or cancelled.
            nodeCheckAction = TreeviewAction.Unknown;
        }

        /// <summary>
        /// Enter in the grid links the current row, like a double-click.
        /// </summary>
        private void radGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == (int)Keys.Enter)
            {
                UpdateRelatedObject();
            }
        }

        /// <summary>
        /// Disposes the designer container, and with it the image list and context menus, before
        /// the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every control, builds the four named top tree nodes, loads the nine
        /// images whose indices the code uses, adds the nine relate-to entries that the Load
        /// handler renames, and wires all event handlers used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Telerik.WinControls.UI.RadTreeNode radTreeNode1 = new Telerik.WinControls.UI.RadTreeNode();
            Telerik.WinControls.UI.RadTreeNode radTreeNode2 = new Telerik.WinControls.UI.RadTreeNode();
            Telerik.WinControls.UI.RadTreeNode radTreeNode3 = new Telerik.WinControls.UI.RadTreeNode();
            Telerik.WinControls.UI.RadTreeNode radTreeNode4 = new Telerik.WinControls.UI.RadTreeNode();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailConnector));
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            Telerik.WinControls.UI.RadListDataItem radListDataItem1 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem radListDataItem2 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem radListDataItem3 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem radListDataItem4 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem radListDataItem5 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem radListDataItem6 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem radListDataItem7 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem radListDataItem8 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem radListDataItem9 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem radListDataItem10 = new Telerik.WinControls.UI.RadListDataItem();
            this.labelEmailSender = new System.Windows.Forms.Label();
            this.labelEmailDate = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tabContainer = new Telerik.WinControls.UI.RadPageView();
            this.tabEmail = new Telerik.WinControls.UI.RadPageViewPage();
            this.radSplitContainer1 = new Telerik.WinControls.UI.RadSplitContainer();
            this.panelItems = new Telerik.WinControls.UI.SplitPanel();
            this.lineSeparator = new System.Windows.Forms.Label();
            this.dropDownImportAction = new Telerik.WinControls.UI.RadDropDownList();
            this.label1 = new System.Windows.Forms.Label();
            this.labelDossier = new System.Windows.Forms.Label();
            this.dropDownDossier = new Telerik.WinControls.UI.RadDropDownList();
            this.labelProduct = new System.Windows.Forms.Label();
            this.labelFolder = new System.Windows.Forms.Label();
            this.dropDownProduct = new Telerik.WinControls.UI.RadDropDownList();
            this.dropDownFolder = new Telerik.WinControls.UI.RadDropDownList();
            this.radTreeView1 = new Telerik.WinControls.UI.RadTreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelSearch = new Telerik.WinControls.UI.SplitPanel();
            this.textSearch = new Telerik.WinControls.UI.RadTextBox();
            this.buttonCancelSearch = new System.Windows.Forms.PictureBox();
            this.labelSearchInfo = new System.Windows.Forms.Label();
            this.buttonAddNewEntity = new System.Windows.Forms.PictureBox();
            this.radGridView1 = new Telerik.WinControls.UI.RadGridView();
            this.dropDownRelateTo = new Telerik.WinControls.UI.RadDropDownList();
            this.dropDownContact = new Telerik.WinControls.UI.RadDropDownList();
            this.radDropDownList1 = new Telerik.WinControls.UI.RadDropDownList();
            this.tabFollowUp = new Telerik.WinControls.UI.RadPageViewPage();
            this.telerikMetroBlueTheme1 = new Telerik.WinControls.Themes.TelerikMetroBlueTheme();
            this.menuContacts = new Telerik.WinControls.UI.RadContextMenu(this.components);
            this.ReconnectContact = new Telerik.WinControls.UI.RadMenuItem();
            this.NewContact = new Telerik.WinControls.UI.RadMenuItem();
            this.menuConnectWithEntity = new Telerik.WinControls.UI.RadContextMenu(this.components);
            this.EntityReconnect = new Telerik.WinControls.UI.RadMenuItem();
            this.checkboxOpenRelatedEntity = new Telerik.WinControls.UI.RadCheckBox();
            this.textEmailSubject = new Telerik.WinControls.UI.RadTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.tabContainer)).BeginInit();
            this.tabContainer.SuspendLayout();
            this.tabEmail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radSplitContainer1)).BeginInit();
            this.radSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelItems)).BeginInit();
            this.panelItems.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dropDownImportAction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dropDownDossier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dropDownProduct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dropDownFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radTreeView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelSearch)).BeginInit();
            this.panelSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCancelSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonAddNewEntity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView1.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dropDownRelateTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dropDownContact)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radDropDownList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxOpenRelatedEntity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEmailSubject)).BeginInit();
            this.SuspendLayout();
            // 
            // labelEmailSender
            // 
            this.labelEmailSender.AutoSize = true;
            this.labelEmailSender.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelEmailSender.ForeColor = System.Drawing.Color.Gray;
            this.labelEmailSender.Location = new System.Drawing.Point(9, 27);
            this.labelEmailSender.Name = "labelEmailSender";
            this.labelEmailSender.Size = new System.Drawing.Size(296, 25);
            this.labelEmailSender.TabIndex = 20;
            this.labelEmailSender.Text = "Sample Sender (Welvarel Support Desk)";
            // 
            // labelEmailDate
            // 
            this.labelEmailDate.AutoSize = true;
            this.labelEmailDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelEmailDate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.labelEmailDate.Location = new System.Drawing.Point(12, 9);
            this.labelEmailDate.Name = "labelEmailDate";
            this.labelEmailDate.Size = new System.Drawing.Size(103, 15);
            this.labelEmailDate.TabIndex = 19;
            this.labelEmailDate.Text = "za 30-1-2016 17:02";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(632, 622);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(92, 30);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(739, 622);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(92, 30);
            this.buttonCancel.TabIndex = 23;
            this.buttonCancel.Text = "Annuleren";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // tabContainer
            // 
            this.tabContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabContainer.Controls.Add(this.tabEmail);
            this.tabContainer.Controls.Add(this.tabFollowUp);
            this.tabContainer.Location = new System.Drawing.Point(14, 95);
            this.tabContainer.Name = "tabContainer";
            this.tabContainer.SelectedPage = this.tabEmail;
            this.tabContainer.Size = new System.Drawing.Size(817, 520);
            this.tabContainer.TabIndex = 25;
            this.tabContainer.Text = "E-Mail";
            this.tabContainer.ThemeName = "TelerikMetroBlue";
            ((Telerik.WinControls.UI.RadPageViewStripElement)(this.tabContainer.GetChildAt(0))).StripButtons = ((Telerik.WinControls.UI.StripViewButtons)(-1));
            // 
            // tabEmail
            // 
            this.tabEmail.Controls.Add(this.radSplitContainer1);
            this.tabEmail.ItemSize = new System.Drawing.SizeF(47F, 25F);
            this.tabEmail.Location = new System.Drawing.Point(5, 31);
            this.tabEmail.Name = "tabEmail";
            this.tabEmail.Size = new System.Drawing.Size(807, 484);
            this.tabEmail.Text = "E-mail";
            // 
            // radSplitContainer1
            // 
            this.radSplitContainer1.Controls.Add(this.panelItems);
            this.radSplitContainer1.Controls.Add(this.panelSearch);
            this.radSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radSplitContainer1.Location = new System.Drawing.Point(0, 0);
            this.radSplitContainer1.Name = "radSplitContainer1";
            this.radSplitContainer1.RootElement.MinSize = new System.Drawing.Size(0, 0);
            this.radSplitContainer1.Size = new System.Drawing.Size(807, 484);
            this.radSplitContainer1.TabIndex = 0;
            this.radSplitContainer1.TabStop = false;
            this.radSplitContainer1.Text = "radSplitContainer1";
            this.radSplitContainer1.ThemeName = "TelerikMetroBlue";
            // 
            // panelItems
            // 
            this.panelItems.Controls.Add(this.lineSeparator);
            this.panelItems.Controls.Add(this.dropDownImportAction);
            this.panelItems.Controls.Add(this.label1);
            this.panelItems.Controls.Add(this.labelDossier);
            this.panelItems.Controls.Add(this.dropDownDossier);
            this.panelItems.Controls.Add(this.labelProduct);
            this.panelItems.Controls.Add(this.labelFolder);
            this.panelItems.Controls.Add(this.dropDownProduct);
            this.panelItems.Controls.Add(this.dropDownFolder);
            this.panelItems.Controls.Add(this.radTreeView1);
            this.panelItems.Location = new System.Drawing.Point(0, 0);
            this.panelItems.Name = "panelItems";
            this.panelItems.RootElement.MinSize = new System.Drawing.Size(0, 0);
            this.panelItems.Size = new System.Drawing.Size(334, 484);
            this.panelItems.SizeInfo.AutoSizeScale = new System.Drawing.SizeF(-0.08405977F, 0F);
            this.panelItems.SizeInfo.SplitterCorrection = new System.Drawing.Size(-68, 0);
            this.panelItems.TabIndex = 0;
            this.panelItems.TabStop = false;
            this.panelItems.Text = "splitPanel1";
            this.panelItems.ThemeName = "TelerikMetroBlue";
            // 
            // lineSeparator
            // 
            this.lineSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lineSeparator.BackColor = System.Drawing.Color.DarkGray;
            this.lineSeparator.Location = new System.Drawing.Point(0, 390);
            this.lineSeparator.Name = "lineSeparator";
            this.lineSeparator.Size = new System.Drawing.Size(333, 1);
            this.lineSeparator.TabIndex = 14;
            // 
            // dropDownImportAction
            // 
            this.dropDownImportAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dropDownImportAction.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.dropDownImportAction.Location = new System.Drawing.Point(113, 361);
            this.dropDownImportAction.Name = "dropDownImportAction";
            this.dropDownImportAction.Size = new System.Drawing.Size(212, 20);
            this.dropDownImportAction.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 361);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 15);
            this.label1.TabIndex = 12;
            this.label1.Text = "Importeren als";
            // 
            // labelDossier
            // 
            this.labelDossier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelDossier.AutoSize = true;
            this.labelDossier.Location = new System.Drawing.Point(10, 398);
            this.labelDossier.Name = "labelDossier";
            this.labelDossier.Size = new System.Drawing.Size(45, 15);
            this.labelDossier.TabIndex = 11;
            this.labelDossier.Text = "Dossier";
            // 
            // dropDownDossier
            // 
            this.dropDownDossier.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dropDownDossier.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.dropDownDossier.Location = new System.Drawing.Point(113, 398);
            this.dropDownDossier.Name = "dropDownDossier";
            this.dropDownDossier.Size = new System.Drawing.Size(212, 20);
            this.dropDownDossier.TabIndex = 10;
            // 
            // labelProduct
            // 
            this.labelProduct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelProduct.AutoSize = true;
            this.labelProduct.Location = new System.Drawing.Point(10, 450);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.Size = new System.Drawing.Size(49, 15);
            this.labelProduct.TabIndex = 9;
            this.labelProduct.Text = "Product";
            // 
            // labelFolder
            // 
            this.labelFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelFolder.AutoSize = true;
            this.labelFolder.Location = new System.Drawing.Point(10, 424);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Size = new System.Drawing.Size(40, 15);
            this.labelFolder.TabIndex = 8;
            this.labelFolder.Text = "Folder";
            // 
            // dropDownProduct
            // 
            this.dropDownProduct.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dropDownProduct.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.dropDownProduct.Location = new System.Drawing.Point(113, 450);
            this.dropDownProduct.Name = "dropDownProduct";
            this.dropDownProduct.Size = new System.Drawing.Size(212, 20);
            this.dropDownProduct.TabIndex = 7;
            // 
            // dropDownFolder
            // 
            this.dropDownFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dropDownFolder.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.dropDownFolder.Location = new System.Drawing.Point(113, 424);
            this.dropDownFolder.Name = "dropDownFolder";
            this.dropDownFolder.Size = new System.Drawing.Size(212, 20);
            this.dropDownFolder.TabIndex = 6;
            // 
            // radTreeView1
            // 
            this.radTreeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radTreeView1.BackColor = System.Drawing.Color.Transparent;
            this.radTreeView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.radTreeView1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radTreeView1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.radTreeView1.ImageList = this.imageList1;
            this.radTreeView1.ItemHeight = 22;
            this.radTreeView1.LineColor = System.Drawing.Color.White;
            this.radTreeView1.Location = new System.Drawing.Point(1, 3);
            this.radTreeView1.Name = "radTreeView1";
            radTreeNode1.Expanded = true;
            radTreeNode1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radTreeNode1.Name = "TopNodeSender";
            radTreeNode1.Text = "Afzender";
            radTreeNode2.Expanded = true;
            radTreeNode2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radTreeNode2.Name = "TopNodeRecipients";
            radTreeNode2.Text = "Geadresseerden";
            radTreeNode3.Expanded = true;
            radTreeNode3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radTreeNode3.Name = "TopNodeAttachments";
            radTreeNode3.Text = "Bijlagen";
            radTreeNode4.Expanded = true;
            radTreeNode4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radTreeNode4.Name = "TopNodeRelateTo";
            radTreeNode4.Text = "Relateer aan";
            this.radTreeView1.Nodes.AddRange(new Telerik.WinControls.UI.RadTreeNode[] {
            radTreeNode1,
            radTreeNode2,
            radTreeNode3,
            radTreeNode4});
            this.radTreeView1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.radTreeView1.ShowRootLines = false;
            this.radTreeView1.Size = new System.Drawing.Size(334, 348);
            this.radTreeView1.TabIndex = 4;
            this.radTreeView1.Text = "radTreeView1";
            this.radTreeView1.ThemeName = "TelerikMetroBlue";
            this.radTreeView1.TreeIndent = 12;
            this.radTreeView1.NodeMouseDoubleClick += new Telerik.WinControls.UI.RadTreeView.TreeViewEventHandler(this.radTreeView1_NodeMouseDoubleClick);
            this.radTreeView1.NodeCheckedChanging += new Telerik.WinControls.UI.RadTreeView.RadTreeViewCancelEventHandler(this.radTreeView1_NodeCheckedChanging);
            this.radTreeView1.NodeCheckedChanged += new Telerik.WinControls.UI.TreeNodeCheckedEventHandler(this.radTreeView1_NodeCheckedChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "employee_man-help.png");
            this.imageList1.Images.SetKeyName(1, "employee_man-ok.png");
            this.imageList1.Images.SetKeyName(2, "employees-search.png");
            this.imageList1.Images.SetKeyName(3, "incident_16x16.ico");
            this.imageList1.Images.SetKeyName(4, "project_16x16.ico");
            this.imageList1.Images.SetKeyName(5, "contract_16x16.ico");
            this.imageList1.Images.SetKeyName(6, "opportunity_16x16.ico");
            this.imageList1.Images.SetKeyName(7, "salesorder_16x16.ico");
            this.imageList1.Images.SetKeyName(8, "invoice_16x16.ico");
            // 
            // panelSearch
            // 
            this.panelSearch.Controls.Add(this.textSearch);
            this.panelSearch.Controls.Add(this.buttonCancelSearch);
            this.panelSearch.Controls.Add(this.labelSearchInfo);
            this.panelSearch.Controls.Add(this.buttonAddNewEntity);
            this.panelSearch.Controls.Add(this.radGridView1);
            this.panelSearch.Controls.Add(this.dropDownRelateTo);
            this.panelSearch.Controls.Add(this.dropDownContact);
            this.panelSearch.Controls.Add(this.radDropDownList1);
            this.panelSearch.Location = new System.Drawing.Point(338, 0);
            this.panelSearch.Name = "panelSearch";
            this.panelSearch.RootElement.MinSize = new System.Drawing.Size(0, 0);
            this.panelSearch.Size = new System.Drawing.Size(469, 484);
            this.panelSearch.SizeInfo.AutoSizeScale = new System.Drawing.SizeF(0.08405977F, 0F);
            this.panelSearch.SizeInfo.SplitterCorrection = new System.Drawing.Size(68, 0);
            this.panelSearch.TabIndex = 1;
            this.panelSearch.TabStop = false;
            this.panelSearch.Text = "splitPanel2";
            this.panelSearch.ThemeName = "TelerikMetroBlue";
            // 
            // textSearch
            // 
            this.textSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textSearch.Location = new System.Drawing.Point(174, 48);
            this.textSearch.Name = "textSearch";
            this.textSearch.ReadOnly = true;
            this.textSearch.Size = new System.Drawing.Size(263, 20);
            this.textSearch.TabIndex = 3;
            this.textSearch.ThemeName = "ControlDefault";
            this.textSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textSearch_KeyPress);
            // 
            // buttonCancelSearch
            // 
            this.buttonCancelSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancelSearch.Enabled = false;
            this.buttonCancelSearch.Image = global::OutlookAddin2.Properties.Resources.button_rounded_red_delete;
            this.buttonCancelSearch.Location = new System.Drawing.Point(443, 48);
            this.buttonCancelSearch.Name = "buttonCancelSearch";
            this.buttonCancelSearch.Size = new System.Drawing.Size(24, 24);
            this.buttonCancelSearch.TabIndex = 24;
            this.buttonCancelSearch.TabStop = false;
            this.buttonCancelSearch.Click += new System.EventHandler(this.buttonCancelSearch_Click);
            this.buttonCancelSearch.MouseEnter += new System.EventHandler(this.buttonCancelSearch_MouseEnter);
            this.buttonCancelSearch.MouseLeave += new System.EventHandler(this.buttonCancelSearch_MouseLeave);
            // 
            // labelSearchInfo
            // 
            this.labelSearchInfo.AutoSize = true;
            this.labelSearchInfo.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSearchInfo.Location = new System.Drawing.Point(9, 14);
            this.labelSearchInfo.Name = "labelSearchInfo";
            this.labelSearchInfo.Size = new System.Drawing.Size(0, 20);
            this.labelSearchInfo.TabIndex = 22;
            // 
            // buttonAddNewEntity
            // 
            this.buttonAddNewEntity.Enabled = false;
            this.buttonAddNewEntity.Image = global::OutlookAddin2.Properties.Resources.button_rounded_blue_add;
            this.buttonAddNewEntity.Location = new System.Drawing.Point(144, 48);
            this.buttonAddNewEntity.Name = "buttonAddNewEntity";
            this.buttonAddNewEntity.Size = new System.Drawing.Size(24, 24);
            this.buttonAddNewEntity.TabIndex = 4;
            this.buttonAddNewEntity.TabStop = false;
            this.buttonAddNewEntity.Click += new System.EventHandler(this.buttonAddNewEntity_Click);
            this.buttonAddNewEntity.MouseEnter += new System.EventHandler(this.buttonAddNewEntity_MouseEnter);
            this.buttonAddNewEntity.MouseLeave += new System.EventHandler(this.buttonAddNewEntity_MouseLeave);
            // 
            // radGridView1
            // 
            this.radGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radGridView1.BackColor = System.Drawing.Color.White;
            this.radGridView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.radGridView1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.radGridView1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(87)))), ((int)(((byte)(89)))), ((int)(((byte)(82)))));
            this.radGridView1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radGridView1.Location = new System.Drawing.Point(0, 81);
            this.radGridView1.Margin = new System.Windows.Forms.Padding(0);
            // 
            // 
            // 
            this.radGridView1.MasterTemplate.AllowAddNewRow = false;
            this.radGridView1.MasterTemplate.AllowColumnChooser = false;
            this.radGridView1.MasterTemplate.AllowColumnReorder = false;
            this.radGridView1.MasterTemplate.AllowDeleteRow = false;
            this.radGridView1.MasterTemplate.AllowDragToGroup = false;
            gridViewTextBoxColumn1.EnableExpressionEditor = false;
            gridViewTextBoxColumn1.HeaderText = "column1";
            gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.IsVisible = false;
            gridViewTextBoxColumn1.Name = "column1";
            gridViewTextBoxColumn1.Width = 200;
            gridViewTextBoxColumn2.EnableExpressionEditor = false;
            gridViewTextBoxColumn2.HeaderText = "column2";
            gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.IsVisible = false;
            gridViewTextBoxColumn2.Name = "column2";
            gridViewTextBoxColumn2.Width = 100;
            this.radGridView1.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            gridViewTextBoxColumn1,
            gridViewTextBoxColumn2});
            this.radGridView1.MasterTemplate.EnableGrouping = false;
            this.radGridView1.MasterTemplate.ShowRowHeaderColumn = false;
            this.radGridView1.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.radGridView1.Name = "radGridView1";
            this.radGridView1.ReadOnly = true;
            this.radGridView1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.radGridView1.ShowGroupPanel = false;
            this.radGridView1.Size = new System.Drawing.Size(469, 403);
            this.radGridView1.TabIndex = 2;
            this.radGridView1.Text = "radGridView1";
            this.radGridView1.ThemeName = "ControlDefault";
            this.radGridView1.CellDoubleClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.radGridView1_CellDoubleClick);
            this.radGridView1.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.MasterTemplate_ColumnWidthChanged);
            this.radGridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.radGridView1_KeyDown);
            // 
            // dropDownRelateTo
            // 
            this.dropDownRelateTo.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            radListDataItem1.Text = "Incident";
            radListDataItem2.Text = "Project";
            radListDataItem3.Text = "Contract";
            radListDataItem4.Text = "Verkoopkans";
            radListDataItem5.Text = "Verkooporder";
            radListDataItem6.Text = "Factuur";
            radListDataItem7.Text = "Bedrijf";
            radListDataItem8.Text = "Contactpersoon";
            radListDataItem9.Text = "Activum";
            this.dropDownRelateTo.Items.Add(radListDataItem1);
            this.dropDownRelateTo.Items.Add(radListDataItem2);
            this.dropDownRelateTo.Items.Add(radListDataItem3);
            this.dropDownRelateTo.Items.Add(radListDataItem4);
            this.dropDownRelateTo.Items.Add(radListDataItem5);
            this.dropDownRelateTo.Items.Add(radListDataItem6);
            this.dropDownRelateTo.Items.Add(radListDataItem7);
            this.dropDownRelateTo.Items.Add(radListDataItem8);
            this.dropDownRelateTo.Items.Add(radListDataItem9);
            this.dropDownRelateTo.Location = new System.Drawing.Point(13, 48);
            this.dropDownRelateTo.Name = "dropDownRelateTo";
            this.dropDownRelateTo.ReadOnly = true;
            this.dropDownRelateTo.Size = new System.Drawing.Size(125, 20);
            this.dropDownRelateTo.TabIndex = 23;
            this.dropDownRelateTo.Visible = false;
            this.dropDownRelateTo.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.dropDownRelateTo_SelectedIndexChanged);
            // 
            // dropDownContact
            // 
            radListDataItem10.Text = "Contactpersoon";
            this.dropDownContact.Items.Add(radListDataItem10);
            this.dropDownContact.Location = new System.Drawing.Point(13, 48);
            this.dropDownContact.Name = "dropDownContact";
            this.dropDownContact.ReadOnly = true;
            this.dropDownContact.Size = new System.Drawing.Size(125, 20);
            this.dropDownContact.TabIndex = 25;
            this.dropDownContact.Visible = false;
            // 
            // radDropDownList1
            // 
            this.radDropDownList1.Location = new System.Drawing.Point(13, 48);
            this.radDropDownList1.Name = "radDropDownList1";
            this.radDropDownList1.Size = new System.Drawing.Size(125, 20);
            this.radDropDownList1.TabIndex = 1;
            // 
            // tabFollowUp
            // 
            this.tabFollowUp.ItemSize = new System.Drawing.SizeF(70F, 25F);
            this.tabFollowUp.Location = new System.Drawing.Point(5, 31);
            this.tabFollowUp.Name = "tabFollowUp";
            this.tabFollowUp.Size = new System.Drawing.Size(807, 484);
            this.tabFollowUp.Text = "Opvolging";
            // 
            // menuContacts
            // 
            this.menuContacts.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.ReconnectContact,
            this.NewContact});
            // 
            // ReconnectContact
            // 
            this.ReconnectContact.DescriptionFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ReconnectContact.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ReconnectContact.Name = "ReconnectContact";
            this.ReconnectContact.Text = "Andere contactpersoon";
            // 
            // NewContact
            // 
            this.NewContact.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NewContact.Name = "NewContact";
            this.NewContact.Text = "Nieuwe contactpersoon";
            // 
            // menuConnectWithEntity
            // 
            this.menuConnectWithEntity.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.EntityReconnect});
            // 
            // EntityReconnect
            // 
            this.EntityReconnect.AccessibleDescription = "Opnieuw koppelen";
            this.EntityReconnect.AccessibleName = "Opnieuw koppelen";
            this.EntityReconnect.Name = "EntityReconnect";
            this.EntityReconnect.Text = "Relateren";
            // 
            // checkboxOpenRelatedEntity
            // 
            this.checkboxOpenRelatedEntity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkboxOpenRelatedEntity.Location = new System.Drawing.Point(14, 626);
            this.checkboxOpenRelatedEntity.Name = "checkboxOpenRelatedEntity";
            this.checkboxOpenRelatedEntity.Size = new System.Drawing.Size(101, 18);
            this.checkboxOpenRelatedEntity.TabIndex = 26;
            this.checkboxOpenRelatedEntity.Text = "Incident openen";
            this.checkboxOpenRelatedEntity.Visible = false;
            // 
            // textEmailSubject
            // 
            this.textEmailSubject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textEmailSubject.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textEmailSubject.Location = new System.Drawing.Point(15, 60);
            this.textEmailSubject.Name = "textEmailSubject";
            this.textEmailSubject.Size = new System.Drawing.Size(816, 23);
            this.textEmailSubject.TabIndex = 28;
            this.textEmailSubject.ThemeName = "ControlDefault";
            // 
            // EmailConnector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(843, 661);
            this.Controls.Add(this.textEmailSubject);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.checkboxOpenRelatedEntity);
            this.Controls.Add(this.tabContainer);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.labelEmailSender);
            this.Controls.Add(this.labelEmailDate);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EmailConnector";
            this.ShowIcon = false;
            this.Text = "Welvarel CRM // E-mail importeren";
            this.Load += new System.EventHandler(this.EmailConnector_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tabContainer)).EndInit();
            this.tabContainer.ResumeLayout(false);
            this.tabEmail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radSplitContainer1)).EndInit();
            this.radSplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelItems)).EndInit();
            this.panelItems.ResumeLayout(false);
            this.panelItems.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dropDownImportAction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dropDownDossier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dropDownProduct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dropDownFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radTreeView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelSearch)).EndInit();
            this.panelSearch.ResumeLayout(false);
            this.panelSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCancelSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonAddNewEntity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView1.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dropDownRelateTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dropDownContact)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radDropDownList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxOpenRelatedEntity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEmailSubject)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
