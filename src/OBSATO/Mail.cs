/*
 * Files an Outlook mail, read through a Redemption RDOMail, into CRM database tables.
 * SaveMailToCrm writes a documents row, its party rows, attachment rows and a linked activity.
 * SaveAttachmentsToCrm files the chosen attachments as notes on a related record. Both walk the
 * mail's attachments the same way: they save the chosen ones to a temporary folder, then copy them
 * through ConnectMailAttachment or ConnectNoteAttachment into a folder named after a new key. The
 * caller fills Sender, Recipients, Attachments, RelateTo and the other properties first, and the
 * methods only read them; failures come back as a false result with the exception in the out
 * parameter.
 */
using System.IO;
using System.Net.Mail;
using System.Collections.Generic;
using System;
using OutlookAddin2.Resources;

namespace OutlookAddin2.OBSATO
{
    /// <summary>
    /// The save methods parse several of these properties as ';'-separated strings, so the formats
    /// described below are preconditions for calling them.
    /// </summary>
    public class Mail
    {
        /// <summary>
        /// Read as "partyId;name;address". Index 0 is the party id used for the documentparties and
        /// activityparties rows, 1 is the display name and 2 is the address looked up in users.
        /// When it is empty, SaveMailToCrm builds ";name;address;" from the mail, so the party id
        /// is empty and no sender party row is written.
        /// </summary>
        public string Sender { get; set; }
        public string LocalDomain { get; set; }
        /// <summary>
        /// Each entry is read as "partyId;name;address;kind", with kind "1" for To, "2" for CC and
        /// "3" for BCC. An entry with fewer than four parts fails the split index, and
        /// SaveMailToCrm then returns false. Every entry, whatever its kind, also becomes an
        /// activity party.
        /// </summary>
        public List<string> Recipients { get; set; }
        /// <summary>
        /// File names, compared exactly with each attachment's FileName. A listed attachment is
        /// saved even when the body does not reference it; inline images are saved whether listed
        /// or not.
        /// </summary>
        public List<string> Attachments { get; set; }
        /// <summary>
        /// Read as "objectType;objectId", and the type is looked up in App.EntityName.
        /// SaveAttachmentsToCrm does nothing when this is empty. SaveMailToCrm then files the mail
        /// without a related record, with entity type 0 and an empty object id.
        /// </summary>
        public string RelateTo { get; set; }
        /// <summary>
        /// Starts at -1 from the constructor and is copied unchanged into the documents row, as
        /// ArchiveFolder is.
        /// </summary>
        public int ArchiveDossier { get; set; }
        public int ArchiveFolder { get; set; }
        public string IncidentProductId { get; set; }
        /// <summary>
        /// The constructor does not set this, so it is null until assigned. It becomes both the
        /// document subject and the activity subject, while note subjects are taken from the mail
        /// itself.
        /// </summary>
        public string Subject { get; set; }
        public Microsoft.Office.Interop.Outlook._Application OutlookApp { get; set; }

        //Constructor
        public Mail()
        {
            // Strings start empty and both lists start empty, so the save methods can split, test
            // and search them without null checks.
            Sender = "";
            LocalDomain = "";
            Recipients = new List<string>();
            Attachments = new List<string>();
            RelateTo = "";
            ArchiveDossier = -1;
            ArchiveFolder = -1;
            IncidentProductId = "";
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal by doubling each quote, so it's
        /// becomes it''s; null becomes an empty literal.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Resolves an attachment name to a path directly inside folder. Path.GetFileName drops any
        /// directory part first, so "sub\a.png" becomes folder\a.png. The trailing separator added
        /// to the base keeps a sibling folder such as "obsato2" from passing the prefix test. A
        /// name that resolves outside the folder or to the folder itself, such as ".." or an empty
        /// name, throws IOException, which the callers' catch blocks log and return.
        /// </summary>
        private static string TempAttachmentPath(string folder, string name)
        {
            string baseFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string path = Path.GetFullPath(Path.Combine(baseFolder, Path.GetFileName(name)));
            if (!path.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase) || path.Length == baseFolder.Length)
            {
                throw new IOException("Invalid attachment file name: " + name);
            }
            return path;
        }

        /// <summary>
        /// Files the inline images and listed attachments of rdoMail as rows in notes, each tied to
        /// the record named by RelateTo. Returns false with xc null when RelateTo is empty, and
        /// true with xc null when every chosen attachment was filed, including when none was
        /// chosen. Returns false with the exception when a key, copy or database step fails; notes
        /// already written for earlier attachments then remain.
        /// </summary>
        public bool SaveAttachmentsToCrm(Redemption.RDOMail rdoMail, out Exception xc)
        {
            int entityIndex = -1;
            int entityType = 0;
            if (String.IsNullOrEmpty(RelateTo))
            {
                xc = null;
                return false;
            }
            else
            {
                // RelateTo must contain a ';', because index 1 is read. This split and the lookup
                // below run before the try block, so a malformed value throws to the caller
                // instead of coming back in xc.
                string[] arrRelateTo = RelateTo.Split(new[] { ';' });
                string objectType = arrRelateTo[0];
                string objectId = arrRelateTo[1];
                if (!String.IsNullOrEmpty(objectType))
                {
                    // The position that LastIndexOf finds for objectType in App.EntityName picks
                    // the type number from App.EntityType, and that number is stored as each
                    // note's ObjectType.
                    entityIndex = App.EntityName.LastIndexOf(objectType);
                    entityType = App.EntityType[entityIndex];
                }
                try
                    {
                    Exception x;
                    string connectionString = Sql.ConnectionString();
                    int hiddenCount = 0;
                    // The attachment collection is read from index 1 to Count. hiddenCount counts
                    // the hidden attachments up to and including this one, and the cid search
                    // below uses that count as a position.
                    for (int i = 1; i <= rdoMail.Attachments.Count; i++)
                    {
                        bool isEmbedded = false;
                        bool isHidden = rdoMail.Attachments[i].Hidden;
                        if (isHidden) hiddenCount++;
                        bool isEmbeddedMsg = (rdoMail.Attachments[i].EmbeddedMsg != null);
                        string fileName = rdoMail.Attachments[i].FileName;
                        string transFileName = "";
                        // An attachment counts as inline when the HTML body holds src="cid:
                        // followed by its file name, compared ignoring case; the match must lie
                        // after index 0.
                        isEmbedded = (rdoMail.HTMLBody.IndexOf("src=\"cid:" + fileName, StringComparison.CurrentCultureIgnoreCase) > 0);
                        // A hidden attachment whose name is not in the body is taken to be the
                        // inline image of its place among the hidden attachments. Its cid is read
                        // from the "src=\"cid:" at that place in the body and its extension is
                        // kept apart.
                        if (!isEmbedded & isHidden & !isEmbeddedMsg)
                        {
                            int cidStart = 0; int cidEnd = 0;
                            int p = rdoMail.Attachments[i].FileName.LastIndexOf(".");
                            if (p > 0)
                            {
                                // transFileName keeps the extension with its dot, for example
                                // ".png", so a file saved under the cid name still has an
                                // extension. A name with no dot, or whose only dot is its first
                                // character, leaves transFileName empty.
                                transFileName = rdoMail.Attachments[i].FileName.Substring(p);
                            }
                            // Each pass moves to the next cid reference. As the second hidden
                            // attachment the second "src=\"cid:" is used; 9 is that marker's length.
                            for (int x2 = 0; x2 < hiddenCount; x2++)
                            {
                                cidStart = rdoMail.HTMLBody.IndexOf("src=\"cid:", cidStart + 1, StringComparison.CurrentCultureIgnoreCase);
                                cidEnd = rdoMail.HTMLBody.IndexOf("\"", cidStart + 9, StringComparison.CurrentCultureIgnoreCase);
                            }
                            // Example: with hiddenCount 2 and a body holding src="cid:aaa" and
                            // then src="cid:bbb", the loop stops on the second marker and fileName
                            // becomes "bbb". cidStart + 9 is the first character after the marker,
                            // and cidEnd is the closing quote.
                            fileName = rdoMail.HTMLBody.Substring(cidStart+9, cidEnd-cidStart-9);
                        }
                        // Tested again because fileName may now be the cid read from the body, and
                        // the file is then treated as inline.
                        isEmbedded = (rdoMail.HTMLBody.IndexOf("src=\"cid:" + fileName, StringComparison.CurrentCultureIgnoreCase) > 0);
                        // The Attachments list is matched against the attachment's own FileName,
                        // while the saved copy is named from fileName, which may be the cid, plus
                        // transFileName.
                        if (isEmbedded || Attachments.IndexOf(rdoMail.Attachments[i].FileName) >= 0)
                        {
                            // Path.GetTempPath ends with a separator, so this gives an obsato
                            // folder inside the user's temp folder.
                            string TempFolder = Path.GetTempPath() + "obsato";
                            if (!Directory.Exists(TempFolder))
                            {
                                Directory.CreateDirectory(TempFolder);
                            }
                            string AttachFile = TempAttachmentPath(TempFolder, fileName + transFileName);
                            rdoMail.Attachments[i].SaveAsFile(AttachFile);
                            // Each filed attachment gets its own note id. ConnectNoteAttachment
                            // copies the temp file into a folder named after that id, and the path
                            // it returns is what the note row stores.
                            string noteId = Sql.GetNewPrimaryKey("noteid", out x, true);
                            if (x != null) { xc = x; return false; }
                            string noteFileName = ConnectNoteAttachment(noteId, AttachFile, out x);
                            if (x != null)
                            {
                                xc = x;
                                return false;
                            }
                            // The WHERE 1=0 query returns no rows but loads the notes column
                            // schema, so NewRow has every column and the command builder can
                            // generate the INSERT that Update runs for the single added row.
                            // Bracket quoting lets column names that are SQL keywords pass.
                            string sql = "SELECT * FROM notes WHERE 1=0";
                            System.Data.OleDb.OleDbDataAdapter da = new System.Data.OleDb.OleDbDataAdapter(sql, connectionString);
                            System.Data.OleDb.OleDbCommandBuilder cb = new System.Data.OleDb.OleDbCommandBuilder(da);
                            cb.QuotePrefix = "[";
                            cb.QuoteSuffix = "]";
                            System.Data.DataTable dt = new System.Data.DataTable();
                            da.Fill(dt);
                            System.Data.DataRow dr2 = dt.NewRow();
                            dr2["NoteId"] = noteId;
                            // Reply and forward prefixes are removed, then " - " and the copied
                            // file's name are appended, and the result is passed to
                            // StringExtensions.Left with 100. Example: subject "RE: Offer" and
                            // file "a.pdf" give "Offer - a.pdf".
                            dr2["Subject"] = StringExtensions.Left(rdoMail.Subject.Replace("RE: ", "").Replace("Re: ", "").Replace("FW: ", "").Replace("Fwd: ", "").Trim() + " - " + System.IO.Path.GetFileName(noteFileName),100);
                            dr2["FileName"] = noteFileName;
                            // Extension keeps the dot, as in ".pdf", and Attachment holds the name
                            // without the extension.
                            dr2["Extension"] = System.IO.Path.GetExtension(noteFileName);
                            dr2["Attachment"] = System.IO.Path.GetFileNameWithoutExtension(noteFileName);
                            dr2["FileType"] = 0;
                            dr2["ObjectType"] = entityType;
                            dr2["ObjectId"] = objectId;
                            // TimeCreated is written as text in local time, in year-month-day
                            // 24-hour order.
                            dr2["TimeCreated"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            dt.Rows.Add(dr2);
                            da.Update(dt);
                        }
                    }
                    xc = null;
                    return true;
                }
                catch (Exception x)
                {
                    // Any exception inside the loop is logged with its stack trace and returned,
                    // including an IOException from TempAttachmentPath. Copy failures are already
                    // logged inside ConnectNoteAttachment and come back through x.
                    App.AddTraceEntryToLogFile(x.Message + "\r\n" + x.StackTrace, true);
                    xc = x;
                    return false;
                }
            }
        }

        //Save mail to CRM-database.
        public bool SaveMailToCrm(Redemption.RDOMail rdoMail, out Exception xc)
        {
            // Writes in this order: attachment files and attachments rows; documentparties rows
            // for the sender, the related account or contact and each recipient; the documents row
            // itself; then an activities row linked by historyitemid, with its activityparties.
            // Each stage returns false with xc set at its first failure, and rows written by
            // earlier stages stay. Unlike SaveAttachmentsToCrm, an empty RelateTo is allowed here
            // and leaves the object fields empty and the entity type 0.
            string objectId;
            string objectType;
            if (!String.IsNullOrEmpty(RelateTo))
            {
                string[] arrRelateTo = RelateTo.Split(new[] { ';' });
                objectType = arrRelateTo[0];
                objectId = arrRelateTo[1];
            }
            else
            {
                objectId = "";
                objectType = "";
            }
            int entityIndex = -1;
            int entityType = 0;
            if (!String.IsNullOrEmpty(objectType))
            {
                entityIndex = App.EntityName.LastIndexOf(objectType);
                entityType = App.EntityType[entityIndex];
            }
            try
            {
                // htmlBody is a working copy. The attachment loop rewrites cid references in it,
                // and the rewritten text is what the documents row stores, while the selection
                // tests keep reading rdoMail.HTMLBody.
                string htmlBody = rdoMail.HTMLBody;
                string connectionString = Sql.ConnectionString();
                bool hasAttachment = false;

                Exception x;
                // The document id is taken first because attachment folders, attachment rows,
                // party rows and the activity all refer to it before the documents row itself is
                // written.
                string documentId = Sql.GetNewPrimaryKey("documentid", out x, true).ToString();
                if (x != null)
                {
                    xc = x;
                    return false;
                }

                //AttachmentList
                try
                {
                    int hiddenCount = 0;
                    // Attachments are selected and named exactly as in SaveAttachmentsToCrm:
                    // inline images by their cid, hidden unreferenced ones by their position among
                    // the hidden attachments, and names listed in Attachments.
                    for (int i = 1; i <= rdoMail.Attachments.Count; i++)
                    {
                        bool isEmbedded = false;
                        bool isHidden = rdoMail.Attachments[i].Hidden;
                        if (isHidden) hiddenCount++;
                        bool isEmbeddedMsg = (rdoMail.Attachments[i].EmbeddedMsg != null);
                        string fileName = rdoMail.Attachments[i].FileName;
                        string transFileName = "";

                        isEmbedded = (rdoMail.HTMLBody.IndexOf("src=\"cid:" + fileName, StringComparison.CurrentCultureIgnoreCase) > 0);
                        if (!isEmbedded & isHidden & !isEmbeddedMsg)
                        {
                            int cidStart = 0; int cidEnd = 0;
                            int p = rdoMail.Attachments[i].FileName.LastIndexOf(".");
                            if (p > 0)
                            {
                                transFileName = rdoMail.Attachments[i].FileName.Substring(p);
                            }
                            for (int x2 = 0; x2 < hiddenCount; x2++)
                            {
                                cidStart = rdoMail.HTMLBody.IndexOf("src=\"cid:", cidStart + 1, StringComparison.CurrentCultureIgnoreCase);
                                cidEnd = rdoMail.HTMLBody.IndexOf("\"", cidStart + 9, StringComparison.CurrentCultureIgnoreCase);
                            }
                            fileName = rdoMail.HTMLBody.Substring(cidStart + 9, cidEnd - cidStart - 9);
                        }

                        isEmbedded = (rdoMail.HTMLBody.IndexOf("src=\"cid:" + fileName, StringComparison.CurrentCultureIgnoreCase) > 0);

                        if (isEmbedded || Attachments.IndexOf(rdoMail.Attachments[i].FileName) >= 0)
                        {
                            string TempFolder = Path.GetTempPath() + "obsato";
                            if (!Directory.Exists(TempFolder))
                            {
                                Directory.CreateDirectory(TempFolder);
                            }
                            string AttachFile = TempAttachmentPath(TempFolder, fileName + transFileName);
                            rdoMail.Attachments[i].SaveAsFile(AttachFile);
                            // The copy goes to a folder named after documentId, and
                            // attachmentFileName is the copy's full path.
                            string attachmentFileName = ConnectMailAttachment(documentId, AttachFile, out x);
                            if (x != null)
                            {
                                xc = x;
                                return false;
                            }
                            // This test is case-sensitive and runs on the working copy, where
                            // earlier passes may already have replaced references. When it finds
                            // the reference, the image lives only in the body: its cid text is
                            // swapped for the copied file's path and no attachments row is
                            // written.
                            if (htmlBody.IndexOf("src=\"cid:" + fileName) > 0)
                            {
                                int srcP = htmlBody.IndexOf("src=\"cid:" + fileName);
                                int srcCloseP = htmlBody.IndexOf("\"", srcP + 5);
                                // srcP + 5 skips src=", so replaceFrom is the cid text up to the
                                // closing quote. Example: src="cid:abc" gives replaceFrom
                                // "cid:abc", and every occurrence of it becomes the copied file's
                                // path, so the stored body points at the copy.
                                string replaceFrom = htmlBody.Substring(srcP + 5, srcCloseP - srcP - 5);
                                while (htmlBody.IndexOf(replaceFrom) > 0)
                                {
                                    htmlBody = htmlBody.Replace(replaceFrom, attachmentFileName);
                                }
                            }
                            else
                            {
                                // Only attachments not shown inline get an attachments row, and
                                // any one such row marks the document with hasattachment.
                                hasAttachment = true;
                                string sql0 = "SELECT * FROM attachments WHERE 1=0";
                                System.Data.OleDb.OleDbDataAdapter da0 = new System.Data.OleDb.OleDbDataAdapter(sql0, connectionString);
                                System.Data.OleDb.OleDbCommandBuilder cb0 = new System.Data.OleDb.OleDbCommandBuilder(da0);
                                cb0.QuotePrefix = "[";
                                cb0.QuoteSuffix = "]";
                                System.Data.DataTable dt0 = new System.Data.DataTable();
                                da0.Fill(dt0);
                                System.Data.DataRow dr0 = dt0.NewRow();
                                // The key is taken per attachment row. When taking it fails, the
                                // files and rows already written for earlier attachments stay in
                                // place.
                                dr0["AttachmentId"] = Sql.GetNewPrimaryKey("attachmentid", out x, true);
                                if (x != null) { xc = x; return false; }
                                dr0["DocumentId"] = documentId;
                                dr0["FileName"] = attachmentFileName;
                                dr0["Extension"] = System.IO.Path.GetExtension(attachmentFileName);
                                dr0["Name"] = System.IO.Path.GetFileNameWithoutExtension(attachmentFileName);
                                dr0["TimeCreated"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                dt0.Rows.Add(dr0);
                                da0.Update(dt0);
                            }
                        }
                    }
                }
                catch (Exception x3)
                {
                    App.AddTraceEntryToLogFile(x3.Message + "\r\n" + x3.StackTrace, true);
                    xc = x3;
                    return false;
                }


                //DocumentBody
                string sql = "SELECT * FROM documents WHERE 1=0";
                System.Data.OleDb.OleDbDataAdapter da = new System.Data.OleDb.OleDbDataAdapter(sql, connectionString);
                System.Data.OleDb.OleDbCommandBuilder cb = new System.Data.OleDb.OleDbCommandBuilder(da);
                cb.QuotePrefix = "[";
                cb.QuoteSuffix = "]";
                System.Data.DataTable dt = new System.Data.DataTable();
                da.Fill(dt);

                System.Data.DataRow dr = dt.NewRow();
                try
                {
                    // Sets every string column to an empty string and every Int* column to 0.
                    // Columns this method never sets are then written with those values rather
                    // than left null, and the recipient lists below can be extended by
                    // concatenation.
                    foreach (System.Data.DataColumn column in dt.Columns)
                    {
                        if (column.DataType.Name == "String") dr[column.ColumnName] = "";
                        else if (column.DataType.Name.Substring(0, 3) == "Int") dr[column.ColumnName] = 0;
                    }
                }
                catch (Exception x3)
                {
                    App.AddTraceEntryToLogFile(x3.Message + "\r\n" + x3.StackTrace, true);
                    xc = x3;
                    return false;
                }

                //DocumentParties
                string contactList = "";
                string objectReference = "";
                string[] arrSender;
                string pId;
                try
                {
                    // A set Sender is used as given. Otherwise ";name;address;" is built from the
                    // mail, which splits into an empty party id, the sender name and the SMTP
                    // address, so indexes 1 and 2 hold the same fields either way.
                    if (!String.IsNullOrEmpty(Sender)) arrSender = Sender.Split(new[] { ';' });
                    else arrSender = (";" + rdoMail.SenderName + ";" + rdoMail.Sender.SMTPAddress + ";").Split(new[] { ';' });

                    dr["DocumentId"] = documentId;
                    dr["DocumentType"] = 0;
                    dr["Subject"] = Subject;
                    dr["ArchiveDossier"] = ArchiveDossier;
                    dr["ArchiveFolder"] = ArchiveFolder;
                    dr["TimeSentReceived"] = rdoMail.ReceivedTime;
                    dr["MailBody"] = rdoMail.Body;
                    dr["HtmlBody"] = htmlBody;
                    dr["Private"] = false;
                    dr["hasattachment"] = hasAttachment;
                    dr["ObjectType"] = entityType;
                    dr["ObjectId"] = objectId;
                    if (entityType > 0)
                    {
                        // ObjectReference is the index of the lstObjectReference row whose value
                        // equals the entity type number, or -1 when there is no related type or no
                        // such row.
                        objectReference = Sql.RetrieveColumnValue("SELECT [index] FROM lstObjectReference WHERE [value] = '" + entityType + "'").ToString();
                        if (string.IsNullOrEmpty(objectReference)) dr["ObjectReference"] = -1;
                        else dr["ObjectReference"] = Convert.ToInt32(objectReference);
                    }
                    else dr["ObjectReference"] = -1;
                    // The entity index picks which foreign-key column gets the object id; all
                    // the others stay empty.
                    dr["contractid"] = (entityIndex == (int)App.Entity.Contract ? objectId : "");
                    dr["incidentid"] = (entityIndex == (int)App.Entity.Incident ? objectId : "");
                    dr["projectid"] = (entityIndex == (int)App.Entity.Project ? objectId : "");
                    dr["invoiceid"] = (entityIndex == (int)App.Entity.Invoice ? objectId : "");
                    dr["opportunityId"] = (entityIndex == (int)App.Entity.Opportunity ? objectId : "");
                    dr["salesorderid"] = (entityIndex == (int)App.Entity.Salesorder ? objectId : "");
                    dr["assetid"] = (entityIndex == (int)App.Entity.Asset ? objectId : "");
                    dr["campaignid"] = (entityIndex == (int)App.Entity.Campaign ? objectId : "");
                    dr["emailmessageid"] = StringExtensions.Left(App.EmailMessageId, 200);
                    // The owner is the user whose email address equals the sender address. When
                    // none matches, the To loop and then the CC loop try each recipient's address
                    // until one does.
                    dr["ownerid"] = Sql.RetrieveColumnValue("SELECT userid FROM users WHERE emailaddress = '" + SqlText(arrSender[2]) + "'");
                    dr["TimeCreated"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    // The Direction chosen here is copied to the activity row. With
                    // App.EmailReceivedByName empty, the owner id found just above also serves as
                    // Sender, so it must be looked up first.
                    if (String.IsNullOrEmpty(App.EmailReceivedByName))
                    {
                        dr["Direction"] = 1;
                        dr["Status"] = 1;
                        dr["Sender"] = dr["ownerid"].ToString();
                    }
                    else
                    {
                        dr["Direction"] = 0;
                        dr["Status"] = 2;
                        dr["Sender"] = arrSender[0];
                    }
                    dr["SenderName"] = arrSender[1];
                    // For example, the name Sales and the address addrA give "Sales [addrA]".
                    dr["FullSender"] = arrSender[1] + " [" + arrSender[2] + "]";

                    pId = String.Empty;

                    // The sender party row, with partytype 0 and object type 1, is written only
                    // when the sender has a party id, so the fallback sender built from the mail
                    // never gets one.
                    if (!string.IsNullOrEmpty(arrSender[0]))
                    {
                        pId = Sql.GetNewPrimaryKey("documentpartyid", out x, true);
                        if (x != null) { xc = x; return false; }
                        sql = "INSERT INTO documentparties " +
                                   "(documentpartyid, documentid, partytype,partyid,objecttype,address) " +
                                   "VALUES " +
                                   "('" + pId + "','" + documentId + "', 0, '" + SqlText(arrSender[0]) + "', 1, '" + SqlText(arrSender[2]) + "')";
                        Sql.Insert(sql);
                    }
                    // An account adds the related record as party object type 2, and a contact
                    // adds it as object type 1.
                    if (entityIndex == (int)App.Entity.Account)
                    {
                        pId = Sql.GetNewPrimaryKey("documentpartyid", out x, true);
                        if (x != null) { xc = x; return false; }
                        sql = "INSERT INTO documentparties " +
                                    "(documentpartyid,documentid,partytype,partyid,objecttype,address) " +
                                    "VALUES " +
                                    "('" + pId + "','" + documentId + "', 0, '" + SqlText(objectId) + "', 2, '')";
                        Sql.Insert(sql);
                    }
                    else if (entityIndex == (int)App.Entity.Contact)
                    {
                        pId = Sql.GetNewPrimaryKey("documentpartyid", out x, true);
                        if (x != null) { xc = x; return false; }
                        sql = "INSERT INTO documentparties " +
                                    "(documentpartyid,documentid,partytype,partyid,objecttype,address) " +
                                    "VALUES " +
                                    "('" + pId + "','" + documentId + "', 0, '" + SqlText(objectId) + "', 1, '')";
                        Sql.Insert(sql);
                    }
                }
                catch (Exception x3)
                {
                    App.AddTraceEntryToLogFile(x3.Message + "\r\n" + x3.StackTrace, true);
                    xc = x3;
                    return false;
                }

                //To
                try
                {
                    // Recipients of kind 1 extend ContactList with their party ids and FullToList
                    // with "name [address]" pairs, each preceded by ';', and the first ';' is
                    // removed after the loop. Example: "c1;nameA;addrA;1" and "c2;nameB;addrB;1"
                    // give ContactList "c1;c2" and FullToList "nameA [addrA];nameB [addrB]".
                    foreach (string recipient in Recipients)
                    {
                        string[] r = recipient.Split(new[] { ';' });
                        if (r[3] == "1")
                        {
                            dr["ContactList"] += ";" + r[0];
                            dr["FullToList"] += ";" + r[1] + " [" + r[2] + "]";
                            pId = Sql.GetNewPrimaryKey("documentpartyid", out x, true);
                            if (x != null) { xc = x; return false; }
                            sql = "INSERT INTO documentparties " +
                                        "(documentpartyid, documentid, partytype,partyid,objecttype,address) " +
                                        "VALUES " +
                                        "('" + pId + "','" + documentId + "', 1, '" + SqlText(r[0]) + "', 1, '" + SqlText(r[2]) + "')";
                            Sql.Insert(sql);
                            // While no owner has been found yet, the owner falls back to the first
                            // To recipient whose address matches a user.
                            if (String.IsNullOrEmpty(dr["ownerid"].ToString()))
                            {
                                dr["ownerid"] = Sql.RetrieveColumnValue("SELECT userid FROM users WHERE emailaddress = '" + SqlText(r[2]) + "'");
                            }
                        }
                    }
                    if (!String.IsNullOrEmpty(dr["ContactList"].ToString()))
                    {
                        dr["ContactList"] = dr["ContactList"].ToString().Substring(1);
                        dr["FullToList"] = dr["FullToList"].ToString().Substring(1);
                    }
                }
                catch (Exception x3)
                {
                    App.AddTraceEntryToLogFile(x3.Message + "\r\n" + x3.StackTrace, true);
                    xc = x3;
                    return false;
                }

                //CC
                try
                {
                    // The CC pass repeats the To pass with partytype 2 and the CC list columns. It
                    // runs after the To pass, so a matching To recipient takes the owner fallback
                    // before any CC recipient.
                    foreach (string recipient in Recipients)
                    {
                        string[] r = recipient.Split(new[] { ';' });
                        if (r[3] == "2")
                        {
                            dr["CCList"] += ";" + r[0];
                            dr["FullCcList"] += ";" + r[1] + " [" + r[2] + "]";
                            pId = Sql.GetNewPrimaryKey("documentpartyid", out x, true);
                            if (x != null) { xc = x; return false; }
                            sql = "INSERT INTO documentparties " +
                                       "(documentpartyid, documentid, partytype,partyid,objecttype,address) " +
                                       "VALUES " +
                                       "('" + pId + "','" + documentId + "', 2, '" + SqlText(r[0]) + "', 1, '" + SqlText(r[2]) + "')";
                            Sql.Insert(sql);
                            if (String.IsNullOrEmpty(dr["ownerid"].ToString()))
                            {
                                dr["ownerid"] = Sql.RetrieveColumnValue("SELECT userid FROM users WHERE emailaddress = '" + SqlText(r[2]) + "'");
                            }
                        }
                    }
                    if (!String.IsNullOrEmpty(dr["CCList"].ToString()))
                    {
                        dr["CCList"] = dr["CCList"].ToString().Substring(1);
                        dr["FullCCList"] = dr["FullCCList"].ToString().Substring(1);
                    }
                }
                catch (Exception x3)
                {
                    App.AddTraceEntryToLogFile(x3.Message + "\r\n" + x3.StackTrace, true);
                    xc = x3;
                    return false;
                }

                //BCC
                try
                {
                    // BCC recipients get partytype 3 rows and their own lists, but they never take
                    // part in the owner fallback.
                    foreach (string recipient in Recipients)
                    {
                        string[] r = recipient.Split(new[] { ';' });
                        if (r[3] == "3")
                        {
                            dr["BccList"] += ";" + r[0];
                            dr["FullBccList"] += ";" + r[1] + " [" + r[2] + "]";
                            pId = Sql.GetNewPrimaryKey("documentpartyid", out x, true);
                            if (x != null) { xc = x; return false; }
                            sql = "INSERT INTO documentparties " +
                                       "(documentpartyid, documentid, partytype,partyid,objecttype,address) " +
                                       "VALUES " +
                                       "('" + pId + "','" + documentId + "', 3, '" + SqlText(r[0]) + "', 1, '" + SqlText(r[2]) + "')";
                            Sql.Insert(sql);
                        }
                    }
                    if (!String.IsNullOrEmpty(dr["BCCList"].ToString()))
                    {
                        dr["BccList"] = dr["BccList"].ToString().Substring(1);
                        dr["FullBccList"] = dr["FullBccList"].ToString().Substring(1);
                    }
                }
                catch (Exception x3)
                {
                    App.AddTraceEntryToLogFile(x3.Message + "\r\n" + x3.StackTrace, true);
                    xc = x3;
                    return false;
                }

                // The owner, once the recipient loops have filled it, is who filed the mail.
                dr["CreatedBy"] = dr["ownerid"];
                // ContactList is read back after its leading ';' was removed, for use in the
                // activity row.
                contactList = dr["ContactList"].ToString();

                // The documents row is written only now, after its party rows were inserted,
                // because the recipient loops were still filling its list and owner columns.
                dt.Rows.Add(dr);
                da.Update(dt);

                //Activity
                try
                {
                    // The activity records the same mail a second time. Its historyitemid points
                    // at documentId, and its direction, object and owner fields are copied from
                    // the document row built above.
                    string activityId = Sql.GetNewPrimaryKey("activityid", out x, true);
                    if (x != null) { xc = x; return false; }
                    string sql2 = "SELECT * FROM activities WHERE 1=0";
                    System.Data.OleDb.OleDbDataAdapter da2 = new System.Data.OleDb.OleDbDataAdapter(sql2, connectionString);
                    System.Data.OleDb.OleDbCommandBuilder cb2 = new System.Data.OleDb.OleDbCommandBuilder(da2);
                    cb2.QuotePrefix = "[";
                    cb2.QuoteSuffix = "]";
                    System.Data.DataTable dt2 = new System.Data.DataTable();
                    da2.Fill(dt2);
                    System.Data.DataRow dr2 = dt2.NewRow();
                    try
                    {
                        // The same blanking as for the document row, so the activity's unset
                        // columns hold empty strings and zeros.
                        foreach (System.Data.DataColumn column in dt2.Columns)
                        {
                            if (column.DataType.Name == "String") dr2[column.ColumnName] = "";
                            else if (column.DataType.Name.Substring(0, 3) == "Int") dr2[column.ColumnName] = 0;
                        }
                    }
                    catch (Exception x3)
                    {
                        App.AddTraceEntryToLogFile(x3.Message + "\r\n" + x3.StackTrace, true);
                        xc = x3;
                        return false;
                    }

                    dr2["activityid"] = activityId;
                    dr2["activitytypeid"] = 4;
                    dr2["tasktype"] = 0;
                    dr2["status"] = 2;
                    dr2["autocontacthistoryitem"] = true;
                    dr2["historyitemid"] = documentId;
                    dr2["subject"] = Subject;
                    dr2["scheduledend"] = rdoMail.ReceivedTime;
                    dr2["direction"] = dr["direction"];
                    dr2["objectreference"] = dr["objectreference"];
                    dr2["objectid"] = dr["objectid"];
                    dr2["objecttype"] = dr["objecttype"];
                    dr2["TimeCreated"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    dr2["ownerid"] = dr["ownerid"];
                    // accountid carries the related object id only when its type number is 2;
                    // otherwise it stays empty.
                    dr2["accountid"] = entityType == 2 ? dr["objectid"] : "";
                    dr2["contactlist"] = contactList;
                    dt2.Rows.Add(dr2);
                    da2.Update(dt2);

                    // Only an explicit Sender gets an activity party, because the fallback sender
                    // built from the mail has no party id.
                    if (!String.IsNullOrEmpty(Sender))
                    {
                        string[] arrActivitySender = Sender.Split(new[] { ';' });
                        string activityPartyId = Sql.GetNewPrimaryKey("activitypartyid", out x, true);
                        if (x != null) { xc = x; return false; }
                        sql = "INSERT INTO activityparties " +
                                   "(activitypartyid, activityid, objecttype, partyid) " +
                                   "VALUES " +
                                   "('" + activityPartyId + "','" + activityId + "', 1, '" + SqlText(arrActivitySender[0]) + "')";
                        Sql.Insert(sql);
                    }
                    // Every recipient becomes an activity party with object type 1, whatever its
                    // To, CC or BCC kind.
                    foreach (string recipient in Recipients)
                    {
                        string[] r = recipient.Split(new[] { ';' });
                        string activityPartyId = Sql.GetNewPrimaryKey("activitypartyid", out x, true);
                        if (x != null) { xc = x; return false; }
                        sql = "INSERT INTO activityparties " +
                                   "(activitypartyid, activityid, objecttype, partyid) " +
                                   "VALUES " +
                                   "('" + activityPartyId + "','" + activityId + "', 1, '" + SqlText(r[0]) + "')";
                        Sql.Insert(sql);
                    }
                }
                catch (Exception x3)
                {
                    App.AddTraceEntryToLogFile(x3.Message + "\r\n" + x3.StackTrace, true);
                    xc = x3;
                    return false;
                }

                xc = null;
                return true;
            }
            catch (Exception x)
            {
                // Catches failures outside the staged blocks, such as a new document key, or
                // reading and updating the documents table, and logs and returns them the same
                // way.
                App.AddTraceEntryToLogFile(x.Message + "\r\n" + x.StackTrace, true);
                xc = x;
                return false;
            }
        }

        /// <summary>
        /// Copies sourceFileName into the mail attachment folder read from the setup table, under a
        /// subfolder named documentId, overwriting a file of the same name, and returns the new
        /// full path. Example: folder X, id 42 and source ...\a.png give X\42\a.png. On failure it
        /// logs, sets xc and returns null, and callers check xc rather than the result.
        /// </summary>
        public static string ConnectMailAttachment(string documentId, string sourceFileName, out Exception xc)
        {
            try
            {
                string targetFolder = Sql.RetrieveColumnValue("SELECT mailattachmentfolder FROM setup WHERE setupid = '00'") + "\\" + documentId;
                if (!Directory.Exists(targetFolder)) Directory.CreateDirectory(targetFolder);

                string fileName = Path.GetFileName(sourceFileName);
                string targetFileName = targetFolder + "\\" + fileName;
                System.IO.File.Copy(sourceFileName, targetFileName, true);
                xc = null;
                return targetFileName;
            }
            catch (Exception x)
            {
                App.AddTraceEntryToLogFile(x.Message + "\r\n" + x.StackTrace, true);
                xc = x;
                return null;
            }
        }

        /// <summary>
        /// Works like ConnectMailAttachment but reads noteattachmentfolder and names the subfolder
        /// after noteId. SaveAttachmentsToCrm stores the returned path in the note row.
        /// </summary>
        public static string ConnectNoteAttachment(string noteId, string sourceFileName, out Exception xc)
        {
            try
            {
                string targetFolder = Sql.RetrieveColumnValue("SELECT noteattachmentfolder FROM setup WHERE setupid = '00'") + "\\" + noteId;
                if (!Directory.Exists(targetFolder)) Directory.CreateDirectory(targetFolder);

                string fileName = Path.GetFileName(sourceFileName);
                string targetFileName = targetFolder + "\\" + fileName;
                System.IO.File.Copy(sourceFileName, targetFileName, true);
                xc = null;
                return targetFileName;
            }
            catch (Exception x)
            {
                App.AddTraceEntryToLogFile(x.Message + "\r\n" + x.StackTrace, true);
                xc = x;
                return null;
            }
        }
    }
}
