// Stand-in for Outlook's windows with Add-in Express's ribbons: the explorer (folders, mails, the
// add-in's explorer ribbon and mail context menu), the inspector (reading or compose window with its
// ribbon) and the folder picker. A button click makes its window the active one, then calls the
// add-in as Outlook does; tests click by caption.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    internal static class Ribbon
    {
        // The built-in tab of each ribbon that a tab with IdMso adds its groups to, with its caption.
        private static readonly Dictionary<ADXRibbons, string[]> BuiltInTabs = new Dictionary<ADXRibbons, string[]>
        {
            { ADXRibbons.msrOutlookExplorer, new[] { "TabMail", "Start" } },
            { ADXRibbons.msrOutlookMailRead, new[] { "TabReadMessage", "Bericht" } },
            { ADXRibbons.msrOutlookMailCompose, new[] { "TabNewMailMessage", "Bericht" } },
        };

        private static IEnumerable<T> All<T>(IEnumerable<ADXAddinModule> modules) =>
            modules.SelectMany(m => m.GetContainer().Components.OfType<T>());

        /// <summary>The ribbon's tabs, groups and buttons as the given window shows them.</summary>
        public static TabControl Build(IEnumerable<ADXAddinModule> modules, ADXRibbons ribbon, Dictionary<string, ADXRibbonButton> buttons, Action<ADXRibbonButton> click)
        {
            var tabs = new TabControl { Dock = DockStyle.Top, Height = 96 };
            string[] builtIn = BuiltInTabs[ribbon];
            // Only add-in tabs are shown, either new ones or the one built-in tab this ribbon maps
            // to; a tab naming any other IdMso is dropped here, whereas in Outlook its groups
            // would appear on that built-in tab.
            foreach (var tab in All<ADXRibbonTab>(modules).Where(t => t.Ribbons.HasFlag(ribbon) && (string.IsNullOrEmpty(t.IdMso) || t.IdMso == builtIn[0])))
            {
                // The built-in tab here holds only the add-in's groups, in the order the add-in
                // lists them, and InsertBeforeId is ignored; in Outlook, that tab also shows
                // Outlook's own groups, and the add-in's group is placed before the named one.
                var page = new TabPage(string.IsNullOrEmpty(tab.IdMso) ? tab.Caption : builtIn[1]);
                var flow = new FlowLayoutPanel { Dock = DockStyle.Fill };
                foreach (var group in tab.Controls.Where(g => g.Ribbons.HasFlag(ribbon)))
                {
                    var box = new GroupBox { Text = group.Caption, AutoSize = true };
                    var row = new FlowLayoutPanel { Location = new Point(6, 18), AutoSize = true, WrapContents = false };
                    foreach (var button in group.Controls.OfType<ADXRibbonButton>().Where(b => b.Ribbons.HasFlag(ribbon)))
                    {
                        var control = new Button { Text = button.Caption, AutoSize = true };
                        control.Click += (s, e) => click(button);
                        buttons[button.Caption] = button;
                        row.Controls.Add(control);
                    }
                    box.Controls.Add(row);
                    flow.Controls.Add(box);
                }
                page.Controls.Add(flow);
                tabs.TabPages.Add(page);
            }
            return tabs;
        }

        /// <summary>The items the add-in adds to the named context menu.</summary>
        public static ContextMenuStrip ContextMenu(IEnumerable<ADXAddinModule> modules, string name, Dictionary<string, ADXRibbonButton> buttons, Action<ADXRibbonButton> click)
        {
            var menu = new ContextMenuStrip();
            foreach (var contextMenu in All<ADXRibbonContextMenu>(modules).Where(c => c.ContextMenuNames.Contains(name)))
                menu.Items.AddRange(Items(contextMenu.Controls, buttons, click));
            return menu;
        }

        private static ToolStripItem[] Items(List<ADXRibbonControl> controls, Dictionary<string, ADXRibbonButton> buttons, Action<ADXRibbonButton> click)
        {
            return controls.Select(c =>
            {
                var item = new ToolStripMenuItem(c.Caption);
                if (c is ADXRibbonButton button)
                {
                    item.Click += (s, e) => click(button);
                    buttons[button.Caption] = button;
                }
                else
                    item.DropDownItems.AddRange(Items(c.Controls, buttons, click));
                return (ToolStripItem)item;
            }).ToArray();
        }
    }

    public class ExplorerWindow : Form, Explorer
    {
        private readonly OutlookApplication app;
        private readonly List<ADXAddinModule> modules;
        private readonly Dictionary<string, ADXRibbonButton> ribbonButtons = new Dictionary<string, ADXRibbonButton>();
        private readonly Dictionary<string, ADXRibbonButton> menuButtons = new Dictionary<string, ADXRibbonButton>();
        private readonly ListBox folders = new ListBox { Dock = DockStyle.Left, Width = 150 };
        /// <summary>
        /// Only one mail can be selected here, so Selection holds at most one item, whereas
        /// Outlook's explorer lets the user select several mails at once.
        /// </summary>
        private readonly ListView mails = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };

        public ExplorerWindow(OutlookApplication app, List<ADXAddinModule> modules)
        {
            this.app = app;
            this.modules = modules;
            app.Explorer = this;
            Text = "Outlook - " + app.Owner.Address;
            Size = new Size(900, 500);
            mails.Columns.Add("Van", 200);
            mails.Columns.Add("Onderwerp", 300);
            mails.Columns.Add("Ontvangen", 140);
            mails.Columns.Add("Categorieën", 120);
            mails.ContextMenuStrip = Ribbon.ContextMenu(modules, "Outlook.Explorer.ContextMenuMailItem", menuButtons, Press);
            mails.DoubleClick += (s, e) => OpenSelected();
            Controls.Add(mails);
            Controls.Add(folders);
            Controls.Add(Ribbon.Build(modules, ADXRibbons.msrOutlookExplorer, ribbonButtons, Press));
            folders.Items.AddRange(app.Folders().ToArray());
            folders.SelectedIndexChanged += (s, e) => ShowFolder(null);
            folders.SelectedIndex = 0;
        }

        /// <summary>Names with addresses, or bare addresses, as Outlook shows them.</summary>
        internal static string Names(MimeKit.InternetAddressList list) =>
            string.Join("; ", list.Mailboxes.Select(a => string.IsNullOrEmpty(a.Name) ? a.Address : a.Name + " <" + a.Address + ">"));

        public Selection Selection => new OutlookSelection(mails.SelectedItems.Cast<ListViewItem>().Select(i => i.Tag).ToList());

        public void SelectFolder(string name)
        {
            folders.SelectedItem = folders.Items.Cast<OutlookFolder>().First(f => f.Name == name);
        }

        public void SelectMail(string entryId)
        {
            SelectFolder(entryId.Substring(0, entryId.LastIndexOf('/')));
            ShowFolder(entryId);
        }

        public void ClickRibbon(string caption) => Press(ribbonButtons[caption]);
        public void ClickContextMenu(string caption) => Press(menuButtons[caption]);

        /// <summary>Shows the selected mail in a reading window, or a draft in a compose window; the mail stays selected.</summary>
        public InspectorWindow OpenSelected()
        {
            var item = (OutlookMailItem)mails.SelectedItems[0].Tag;
            var inspector = new InspectorWindow(app, new OutlookMailItem(app, item.EntryID), modules);
            inspector.Show();
            return inspector;
        }

        /// <summary>Reads the selected folder again, selecting the given mail.</summary>
        internal void ShowFolder(string entryId)
        {
            mails.Items.Clear();
            foreach (var item in ((OutlookFolder)folders.SelectedItem).Items())
            {
                var m = item.Message;
                var row = new ListViewItem(new[] { Names(m.From), m.Subject, m.Date == DateTimeOffset.MinValue ? "" : m.Date.LocalDateTime.ToString("g"), item.Categories }) { Tag = item };
                mails.Items.Add(row);
                row.Selected = item.EntryID == entryId;
            }
        }

        /// <summary>Reads the folder again after the add-in acted, keeping the selection where the mail stayed.</summary>
        internal void Reload()
        {
            ShowFolder(mails.SelectedItems.Count > 0 ? ((OutlookMailItem)mails.SelectedItems[0].Tag).EntryID : null);
        }

        private void Press(ADXRibbonButton button)
        {
            app.Explorer = this;
            button.Click(this);
            // The folder is read again from disk after every click and the selection is restored
            // by EntryID, since the add-in's changes reach the .eml files and not the rows already
            // listed.
            Reload();
        }
    }

    public class InspectorWindow : Form, Inspector
    {
        private readonly OutlookApplication app;
        private readonly Dictionary<string, ADXRibbonButton> ribbonButtons = new Dictionary<string, ADXRibbonButton>();

        public InspectorWindow(OutlookApplication app, OutlookMailItem item, List<ADXAddinModule> modules)
        {
            this.app = app;
            Item = item;
            var m = item.Message;
            Text = m.Subject + (item.IsDraft ? " - Bericht (opstellen)" : " - Bericht");
            Size = new Size(700, 450);
            var attachments = m.Attachments.Select(a => a.ContentDisposition?.FileName ?? (a as MimeKit.MessagePart)?.Message.Subject);
            var header = "Van: " + ExplorerWindow.Names(m.From) + "\r\nAan: " + ExplorerWindow.Names(m.To) + "\r\nCC: " + ExplorerWindow.Names(m.Cc) + "\r\nOnderwerp: " + m.Subject +
                "\r\nBijlagen: " + string.Join("; ", attachments) + "\r\n\r\n";
            Controls.Add(new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, TabStop = false, ScrollBars = ScrollBars.Vertical, Text = header + m.TextBody });
            Controls.Add(Ribbon.Build(modules, item.IsDraft ? ADXRibbons.msrOutlookMailCompose : ADXRibbons.msrOutlookMailRead, ribbonButtons, Press));
            app.Activate(this);
            Activated += (s, e) => app.Activate(this);
            FormClosed += (s, e) => app.Inspectors.Remove(this);
        }

        public OutlookMailItem Item { get; }
        public object CurrentItem => Item;

        public void ClickRibbon(string caption) => Press(ribbonButtons[caption]);

        private void Press(ADXRibbonButton button)
        {
            app.Activate(this);
            button.Click(this);
            if (Item.IsSent) Close();
            app.Explorer?.Reload();
        }
    }

    /// <summary>NameSpace.PickFolder's dialog: the mailbox's folders with OK and Cancel.</summary>
    public class PickFolderForm : Form
    {
        public PickFolderForm(List<OutlookFolder> folders)
        {
            Text = "Map selecteren";
            Size = new Size(300, 300);
            List.Items.AddRange(folders.ToArray());
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Annuleren", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(List);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public ListBox List { get; } = new ListBox { Dock = DockStyle.Fill };
    }
}
