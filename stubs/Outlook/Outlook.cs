// Stand-in for Outlook's object model (the interop assembly Microsoft.Office.Interop.Outlook):
// only the interfaces and members the add-in calls, shaped as the interop's are (each coclass
// interface over its underscore interface). The stand-in Outlook (stubs/Host) implements them.
namespace Microsoft.Office.Interop.Outlook
{
    public interface _Application
    {
        NameSpace Session { get; }
        Explorer ActiveExplorer();
        Inspector ActiveInspector();
    }

    public interface Application : _Application { }

    public interface _NameSpace
    {
        /// <summary>What Redemption's RDOSession is handed.</summary>
        object MAPIOBJECT { get; }
        MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore);
        /// <summary>Lets the user choose a folder; null on Cancel.</summary>
        MAPIFolder PickFolder();
    }

    public interface NameSpace : _NameSpace { }

    public interface MAPIFolder
    {
        string Name { get; }
        string EntryID { get; }
        string StoreID { get; }
    }

    public interface _Explorer
    {
        Selection Selection { get; }
    }

    public interface Explorer : _Explorer { }

    public interface _Inspector
    {
        object CurrentItem { get; }
    }

    public interface Inspector : _Inspector { }

    /// <summary>The items selected in an explorer, 1-based.</summary>
    public interface Selection
    {
        object this[object Index] { get; }
    }

    public interface _MailItem
    {
        string EntryID { get; }
        string ReceivedByName { get; }
        string Categories { get; set; }
        PropertyAccessor PropertyAccessor { get; }
        Account SendUsingAccount { get; }
        void Save();
        void Send();
        object Move(MAPIFolder DestFldr);
    }

    public interface MailItem : _MailItem { }

    public interface _PropertyAccessor
    {
        object GetProperty(string SchemaName);
    }

    public interface PropertyAccessor : _PropertyAccessor { }

    public interface _Account
    {
        string SmtpAddress { get; }
    }

    public interface Account : _Account { }
}
