// Stand-in for Outlook's object model at work: Application, NameSpace, folders and mail items over
// the stand-in mailbox, a folder of .eml files (read and written with MimeKit) with one subfolder
// per Outlook folder and account.txt naming the owner. A mail's EntryID is its path in the mailbox,
// a folder's EntryID its name, and the StoreID the mailbox folder itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using MimeKit;
using MimeKit.Utils;
using Application = Microsoft.Office.Interop.Outlook.Application;

namespace OutlookHost
{
    public class OutlookApplication : Application, NameSpace, Account
    {
        private static readonly string[] DefaultFolders = { "Inbox", "Drafts", "Sent Items" };
        internal readonly List<InspectorWindow> Inspectors = new List<InspectorWindow>();

        public OutlookApplication(string mailboxFolder)
        {
            Folder = Path.GetFullPath(mailboxFolder);
            Owner = MailboxAddress.Parse(File.ReadAllText(Path.Combine(Folder, "account.txt")).Trim());
        }

        /// <summary>The mailbox folder: the StoreID, and what Redemption is handed as MAPIOBJECT.</summary>
        public string Folder { get; }
        public MailboxAddress Owner { get; }
        /// <summary>The explorer window, set when it opens.</summary>
        public ExplorerWindow Explorer { get; internal set; }

        public NameSpace Session => this;
        public Explorer ActiveExplorer() => Explorer;
        /// <summary>The inspector window last used, as Outlook's topmost.</summary>
        public Inspector ActiveInspector() => Inspectors.LastOrDefault();

        public object MAPIOBJECT => Folder;
        public string SmtpAddress => Owner.Address;

        public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore)
        {
            return Directory.Exists(Path.Combine((string)EntryIDStore, EntryIDFolder)) ? new OutlookFolder(this, EntryIDFolder) : null;
        }

        public MAPIFolder PickFolder()
        {
            using (var form = new PickFolderForm(Folders()))
                return form.ShowDialog() == DialogResult.OK ? (MAPIFolder)form.List.SelectedItem : null;
        }

        /// <summary>The mailbox's folders, Outlook's own first.</summary>
        public List<OutlookFolder> Folders()
        {
            return Directory.GetDirectories(Folder).Select(d => new OutlookFolder(this, Path.GetFileName(d)))
                .OrderBy(f => (uint)Array.IndexOf(DefaultFolders, f.Name)).ThenBy(f => f.Name).ToList();
        }

        internal void Activate(InspectorWindow inspector)
        {
            Inspectors.Remove(inspector);
            Inspectors.Add(inspector);
        }
    }

    public class OutlookFolder : MAPIFolder
    {
        private readonly OutlookApplication app;

        internal OutlookFolder(OutlookApplication app, string entryId)
        {
            this.app = app;
            EntryID = entryId;
        }

        public string Name => EntryID;
        public string EntryID { get; }
        public string StoreID => app.Folder;
        public override string ToString() => Name;

        public List<OutlookMailItem> Items()
        {
            return Directory.GetFiles(Path.Combine(app.Folder, EntryID), "*.eml").OrderBy(f => f)
                .Select(f => new OutlookMailItem(app, EntryID + "/" + Path.GetFileName(f))).ToList();
        }
    }

    public class OutlookMailItem : MailItem, PropertyAccessor
    {
        private const string PR_INTERNET_MESSAGE_ID = "http://schemas.microsoft.com/mapi/proptag/0x1035001E";
        private readonly OutlookApplication app;

        internal OutlookMailItem(OutlookApplication app, string entryId)
        {
            this.app = app;
            EntryID = entryId;
            Message = MimeMessage.Load(FullPath);
        }

        public MimeMessage Message { get; }
        public string EntryID { get; private set; }
        private string FullPath => Path.Combine(app.Folder, EntryID);
        /// <summary>A draft carries X-Unsent, as Outlook writes drafts to .eml.</summary>
        public bool IsDraft => Message.Headers.Contains("X-Unsent");
        public bool IsSent { get; private set; }

        /// <summary>The owner's name on a mail someone else sent, empty on drafts and sent mail.</summary>
        public string ReceivedByName =>
            Message.From.Mailboxes.Any(m => string.Equals(m.Address, app.Owner.Address, StringComparison.OrdinalIgnoreCase)) ? "" : app.Owner.Name;

        public string Categories
        {
            get { return Message.Headers["Keywords"]; }
            set { Message.Headers["Keywords"] = value ?? ""; }
        }

        public PropertyAccessor PropertyAccessor => this;
        public Account SendUsingAccount => app;

        public object GetProperty(string SchemaName)
        {
            if (SchemaName == PR_INTERNET_MESSAGE_ID && Message.MessageId != null)
                return "<" + Message.MessageId + ">";
            throw new COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.");
        }

        public void Save()
        {
            if (Message.MessageId == null)
                Message.MessageId = MimeUtils.GenerateMessageId(app.Owner.Domain);
            Message.WriteTo(FullPath);
        }

        /// <summary>Sends the draft: it leaves Drafts for Sent Items.</summary>
        public void Send()
        {
            Message.Headers.Remove("X-Unsent");
            Message.Date = DateTimeOffset.Now;
            string old = FullPath;
            MoveTo("Sent Items");
            Save();
            File.Delete(old);
            IsSent = true;
        }

        public object Move(MAPIFolder DestFldr)
        {
            string old = FullPath;
            MoveTo(DestFldr.EntryID);
            File.Move(old, FullPath);
            return this;
        }

        private void MoveTo(string folder)
        {
            Directory.CreateDirectory(Path.Combine(app.Folder, folder));
            string name = Path.GetFileNameWithoutExtension(EntryID);
            EntryID = folder + "/" + name + ".eml";
            for (int i = 2; File.Exists(FullPath); i++)
                EntryID = folder + "/" + name + "-" + i + ".eml";
        }
    }

    public class OutlookSelection : Selection
    {
        private readonly List<object> items;
        public OutlookSelection(List<object> items) { this.items = items; }
        public object this[object Index] => items[Convert.ToInt32(Index) - 1];
    }
}
