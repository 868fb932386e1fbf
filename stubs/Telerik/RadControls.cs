// Stand-in for Telerik's simpler WinForms controls and holders: RadDropDownList on a ComboBox,
// RadTextBox on a TextBox, RadCheckBox on a CheckBox, RadPageView on a TabControl,
// RadSplitContainer as a panel whose SplitPanels sit left and right of a Splitter, and the context
// menus and the theme as plain holders (nothing shows them).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI.Docking;

namespace Telerik.WinControls
{
    public enum RadDropDownStyle { DropDown, DropDownList }

    public class RadItem
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public Font Font { get; set; }
        public string AccessibleName { get; set; }
        public string AccessibleDescription { get; set; }
    }

    /// <summary>The root element of a control; MinSize is the control's MinimumSize.</summary>
    public class RootRadElement
    {
        private readonly Control owner;
        internal RootRadElement(Control owner) { this.owner = owner; }
        public Size MinSize { get => owner.MinimumSize; set => owner.MinimumSize = value; }
    }
}

namespace Telerik.WinControls.Themes
{
    public class TelerikMetroBlueTheme { }
}

namespace Telerik.WinControls.UI.Data
{
    /// <summary>
    /// This class carries no data here. Telerik's version has a Position that gives the new index,
    /// so a SelectedIndexChanged handler here must read SelectedIndex instead.
    /// </summary>
    public class PositionChangedEventArgs : EventArgs { }

    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);
}

namespace Telerik.WinControls.UI.Docking
{
    public enum SplitPanelSizeMode { Auto, Absolute }
}

namespace Telerik.WinControls.UI
{
    public class RadMenuItem : RadItem
    {
        public Font DescriptionFont { get; set; }
    }

    public class RadContextMenu : Component
    {
        public RadContextMenu(IContainer container) { container.Add(this); }
        public List<RadItem> Items { get; } = new List<RadItem>();
    }

    public class RadListDataItem
    {
        private string text;
        internal RadListDataItemCollection Owner;

        public RadListDataItem() { }
        public RadListDataItem(string text, object value) { this.text = text; Value = value; }

        public object Value { get; set; }
        public string Text { get => text; set { text = value; Owner?.Refresh(this); } }
        public override string ToString() { return text ?? ""; }
    }

    public class RadListDataItemCollection : Collection<RadListDataItem>
    {
        private readonly ComboBox combo;
        internal RadListDataItemCollection(ComboBox combo) { this.combo = combo; }

        protected override void InsertItem(int index, RadListDataItem item)
        {
            base.InsertItem(index, item);
            item.Owner = this;
            combo.Items.Insert(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            combo.Items.RemoveAt(index);
        }

        protected override void SetItem(int index, RadListDataItem item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            foreach (RadListDataItem item in this) item.Owner = null;
            base.ClearItems();
            combo.Items.Clear();
        }

        /// <summary>Shows the item's new text.</summary>
        internal void Refresh(RadListDataItem item)
        {
            int index = IndexOf(item);
            combo.Items[index] = item;
        }
    }

    public class RadDropDownList : Control, ISupportInitialize
    {
        private readonly ComboBox combo = new ComboBox { Dock = DockStyle.Top };
        private bool readOnly;

        public RadDropDownList()
        {
            Items = new RadListDataItemCollection(combo);
            Controls.Add(combo);
            combo.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(this, new Data.PositionChangedEventArgs());
            combo.SizeChanged += (s, e) => Height = combo.Height;
        }

        public event Data.PositionChangedEventHandler SelectedIndexChanged;

        public RadListDataItemCollection Items { get; }
        public int SelectedIndex { get => combo.SelectedIndex; set => combo.SelectedIndex = value; }
        public object SelectedValue => (combo.SelectedItem as RadListDataItem)?.Value;
        public bool ReadOnly { get => readOnly; set { readOnly = value; combo.Enabled = !value; } }

        public RadDropDownStyle DropDownStyle
        {
            get => combo.DropDownStyle == ComboBoxStyle.DropDownList ? RadDropDownStyle.DropDownList : RadDropDownStyle.DropDown;
            set => combo.DropDownStyle = value == RadDropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }

        /// <summary>The control is as high as its combo box, whatever height the designer gives it.</summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, combo.Height, specified);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadTextBox : TextBox, ISupportInitialize
    {
        /// <summary>
        /// ThemeName is only stored in this stub and so is ThemeName on the other controls here,
        /// unlike Telerik, which applies the named theme.
        /// </summary>
        public string ThemeName { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadCheckBox : CheckBox, ISupportInitialize
    {
        public RadCheckBox() { AutoSize = true; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadPageViewStripElement
    {
        /// <summary>
        /// StripButtons is only stored and never read, unlike Telerik, where it picks the buttons
        /// shown on the tab strip.
        /// </summary>
        public StripViewButtons StripButtons { get; set; }
    }

    /// <summary>
    /// This enum has no members in this stub, unlike Telerik's, which names the strip buttons, so
    /// any value cast to it has no effect.
    /// </summary>
    public enum StripViewButtons { }

    public class RadPageViewPage : TabPage
    {
        /// <summary>
        /// ItemSize is only stored, so the tab keeps the size TabControl gives it, unlike Telerik,
        /// where it sets the size of the page's tab.
        /// </summary>
        public SizeF ItemSize { get; set; }
    }

    public class RadPageView : TabControl, ISupportInitialize
    {
        private readonly RadPageViewStripElement strip = new RadPageViewStripElement();

        public string ThemeName { get; set; }
        public RadPageViewPage SelectedPage { get => SelectedTab as RadPageViewPage; set => SelectedTab = value; }

        /// <summary>The element at this index; the only child is the tab strip.</summary>
        public object GetChildAt(int index) { return new object[] { strip }[index]; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class SplitPanelSizeInfo
    {
        private readonly SplitPanel panel;
        private SplitPanelSizeMode sizeMode;
        private Size absoluteSize;

        internal SplitPanelSizeInfo(SplitPanel panel) { this.panel = panel; }

        /// <summary>
        /// AutoSizeScale and SplitterCorrection are only stored, and no layout here reads them,
        /// unlike Telerik, where they shape the panel's share of the container.
        /// </summary>
        public SizeF AutoSizeScale { get; set; }
        public Size SplitterCorrection { get; set; }

        public SplitPanelSizeMode SizeMode
        {
            get => sizeMode;
            set { sizeMode = value; if (value == SplitPanelSizeMode.Absolute && !absoluteSize.IsEmpty) panel.Size = absoluteSize; }
        }

        /// <summary>In Absolute mode, the panel's size.</summary>
        public Size AbsoluteSize
        {
            get => sizeMode == SplitPanelSizeMode.Absolute ? panel.Size : absoluteSize;
            set { absoluteSize = value; if (sizeMode == SplitPanelSizeMode.Absolute) panel.Size = value; }
        }
    }

    public class SplitPanel : Panel, ISupportInitialize
    {
        public SplitPanel()
        {
            RootElement = new RootRadElement(this);
            SizeInfo = new SplitPanelSizeInfo(this);
        }

        public RootRadElement RootElement { get; }
        public SplitPanelSizeInfo SizeInfo { get; }
        public string ThemeName { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>The first SplitPanel is docked left, a Splitter right of it resizes it, the next fills the rest.</summary>
    public class RadSplitContainer : Panel, ISupportInitialize
    {
        public RadSplitContainer() { RootElement = new RootRadElement(this); }

        public RootRadElement RootElement { get; }
        public string ThemeName { get; set; }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (!(e.Control is SplitPanel panel)) return;
            if (Controls.Count == 1)
            {
                panel.Dock = DockStyle.Left;
                return;
            }
            // Docking goes from the last control to the first: left panel, splitter, then the fill.
            panel.Dock = DockStyle.Fill;
            Controls.SetChildIndex(panel, 0);
            var splitter = new Splitter { Dock = DockStyle.Left, Width = 4 };
            Controls.Add(splitter);
            Controls.SetChildIndex(splitter, 1);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
