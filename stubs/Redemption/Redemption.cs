// Stand-in for Redemption (namespace Redemption): the session, message, folder, recipient, address
// and attachment objects the add-in reads. The mailbox is a folder of .eml files, one subfolder per
// Outlook folder (see stubs/Host); a message's EntryID is its path in the mailbox and the session is
// handed the mailbox folder as MAPIOBJECT. Collections are 1-based, as Redemption's are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace Redemption
{
    public class RDOSession
    {
        /// <summary>The mailbox folder, as the stand-in Outlook's NameSpace.MAPIOBJECT gives it.</summary>
        public object MAPIOBJECT { get; set; }

        public RDOMail GetMessageFromID(string EntryID)
        {
            string path = Path.Combine((string)MAPIOBJECT, EntryID);
            return new RDOMail(MimeMessage.Load(path), new RDOFolder(Path.GetFileName(Path.GetDirectoryName(path))), File.GetLastWriteTime(path));
        }
    }

    public class RDOFolder
    {
        public RDOFolder(string name) { Name = name; }
        public string Name { get; }
    }

    public class RDOAddressEntry
    {
        public RDOAddressEntry(MailboxAddress address) { SMTPAddress = address?.Address ?? ""; }
        public string SMTPAddress { get; }
    }

    public class RDORecipient
    {
        public RDORecipient(int type, MailboxAddress address) { Type = type; AddressEntry = new RDOAddressEntry(address); }
        /// <summary>1 To, 2 Cc, 3 Bcc.</summary>
        public int Type { get; }
        public RDOAddressEntry AddressEntry { get; }
    }

    public class RDORecipients
    {
        private readonly List<RDORecipient> items;
        public RDORecipients(List<RDORecipient> items) { this.items = items; }
        public int Count => items.Count;
        public RDORecipient this[int index] => items[index - 1];
    }

    public class RDOAttachment
    {
        private readonly MimeEntity part;

        public RDOAttachment(MimeEntity part, string htmlBody)
        {
            this.part = part;
            if (part is MessagePart message)
            {
                EmbeddedMsg = new RDOMail(message.Message, null, DateTime.Now);
                FileName = part.ContentDisposition?.FileName ?? message.Message.Subject + ".msg";
            }
            else
            {
                FileName = ((MimePart)part).FileName ?? "";
                Hidden = !string.IsNullOrEmpty(part.ContentId) && htmlBody.IndexOf("cid:" + part.ContentId, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        public string FileName { get; }
        /// <summary>True for a part shown inline in the HTML body.</summary>
        public bool Hidden { get; }
        /// <summary>The attached message, or null for a file.</summary>
        public RDOMail EmbeddedMsg { get; }

        public void SaveAsFile(string path)
        {
            using (var stream = File.Create(path))
            {
                if (part is MessagePart message) message.Message.WriteTo(stream);
                else ((MimePart)part).Content.DecodeTo(stream);
            }
        }
    }

    public class RDOAttachments
    {
        private readonly List<RDOAttachment> items;
        public RDOAttachments(List<RDOAttachment> items) { this.items = items; }
        public int Count => items.Count;
        public RDOAttachment this[int index] => items[index - 1];
    }

    public class RDOMail
    {
        public RDOMail(MimeMessage message, RDOFolder parent, DateTime fileTime)
        {
            var from = message.From.Mailboxes.FirstOrDefault();
            Subject = message.Subject ?? "";
            SenderName = string.IsNullOrEmpty(from?.Name) ? from?.Address ?? "" : from.Name;
            Sender = new RDOAddressEntry(from);
            ReceivedTime = message.Date == DateTimeOffset.MinValue ? fileTime : message.Date.LocalDateTime;
            Body = message.TextBody ?? "";
            HTMLBody = message.HtmlBody ?? "";
            Parent = parent;
            var recipients = new List<RDORecipient>();
            recipients.AddRange(message.To.Mailboxes.Select(a => new RDORecipient(1, a)));
            recipients.AddRange(message.Cc.Mailboxes.Select(a => new RDORecipient(2, a)));
            recipients.AddRange(message.Bcc.Mailboxes.Select(a => new RDORecipient(3, a)));
            Recipients = new RDORecipients(recipients);
            // Every part that is not one of the bodies: files, inline images and attached messages.
            Attachments = new RDOAttachments(message.BodyParts
                .Where(p => p is MessagePart || p.IsAttachment || !(p is TextPart))
                .Select(p => new RDOAttachment(p, HTMLBody)).ToList());
        }

        public string Subject { get; }
        public string SenderName { get; }
        public RDOAddressEntry Sender { get; }
        public DateTime ReceivedTime { get; }
        public string Body { get; }
        public string HTMLBody { get; }
        public RDORecipients Recipients { get; }
        public RDOAttachments Attachments { get; }
        /// <summary>The RDOFolder holding the message.</summary>
        public object Parent { get; }
    }
}
