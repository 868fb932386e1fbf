// Stand-in for Add-in Express (namespace AddinExpress.MSO): the add-in module base class and the
// ribbon components, enums and delegates that AddinModule's designer code uses, plus what the
// stand-in Outlook host (stubs/Host) needs to register, load and click them. Registration records
// the module in Mono's registry, where the host looks for add-ins.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AddinExpress.MSO
{
    [Flags]
    public enum ADXRibbons
    {
        msrOutlookMailRead = 1,
        msrOutlookMailCompose = 2,
        msrOutlookExplorer = 4,
    }

    public enum ADXRibbonXControlSize { Regular, Large }

    public enum ADXOfficeHostApp { ohaOutlook }

    /// <summary>The control that raised a ribbon action.</summary>
    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
    }

    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);

    /// <summary>A ribbon control: tab, group, menu or button.</summary>
    public abstract class ADXRibbonControl : Component, IRibbonControl
    {
        protected ADXRibbonControl(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        public string Caption { get; set; }
        public string Id { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public Color ImageTransparentColor { get; set; }
        public List<ADXRibbonControl> Controls { get; } = new List<ADXRibbonControl>();
        /// <summary>The window the control was clicked in (set by the host).</summary>
        public object Context { get; set; }
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        public ADXRibbonTab(IContainer container) : base(container) { }
        public string IdMso { get; set; }
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup(IContainer container) : base(container) { }
        public string InsertBeforeId { get; set; }
    }

    public class ADXRibbonMenu : ADXRibbonControl
    {
        public ADXRibbonMenu(IContainer container) : base(container) { }
    }

    public class ADXRibbonButton : ADXRibbonControl
    {
        public ADXRibbonButton(IContainer container) : base(container) { }
        public int Image { get; set; }
        public ImageList ImageList { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public event ADXRibbonOnAction_EventHandler OnClick;

        /// <summary>Called by the host when the user clicks the button in the window context.</summary>
        public void Click(object context)
        {
            Context = context;
            OnClick?.Invoke(this, this, false);
        }
    }

    public class ADXRibbonContextMenu : ADXRibbonControl
    {
        public ADXRibbonContextMenu(IContainer container) : base(container) { }
        public List<string> ContextMenuNames { get; } = new List<string>();
    }

    public class ADXOlExplorerCommandBar : Component
    {
        public ADXOlExplorerCommandBar(IContainer container)
        {
            if (container != null) container.Add(this);
        }
        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
    }

    /// <summary>The add-in module that the host application loads.</summary>
    public class ADXAddinModule : Component
    {
        /// <summary>Where the stand-in host looks for add-ins (Mono keeps the registry in files).</summary>
        public const string AddinsKey = @"Software\Microsoft\Office\Outlook\Addins";

        public ADXAddinModule()
        {
            CurrentInstance = this;
        }

        public static ADXAddinModule CurrentInstance { get; private set; }
        public object HostApplication { get; set; }
        public string AddinName { get; set; }
        public bool RegisterForAllUsers { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public event ADXEvents_EventHandler AddinInitialize;

        public virtual IContainer GetContainer()
        {
            return null;
        }

        public virtual void UninstallControls() { }

        /// <summary>Called by the host once HostApplication is set.</summary>
        public void Initialize(object hostApplication)
        {
            HostApplication = hostApplication;
            AddinInitialize?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Records the module, its type and its name where the host looks for add-ins.</summary>
        protected static void ADXRegister(Type t)
        {
            var module = (ADXAddinModule)Activator.CreateInstance(t);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AddinsKey + "\\" + ProgId(t)))
            {
                key.SetValue("FriendlyName", module.AddinName ?? t.Name);
                key.SetValue("Type", t.AssemblyQualifiedName);
                key.SetValue("CodeBase", t.Assembly.Location);
                key.SetValue("LoadBehavior", 3);
            }
            module.Dispose();
        }

        protected static void ADXUnregister(Type t)
        {
            Registry.CurrentUser.DeleteSubKeyTree(AddinsKey + "\\" + ProgId(t), false);
        }

        private static string ProgId(Type t)
        {
            var attributes = t.GetCustomAttributes(typeof(ProgIdAttribute), false);
            return attributes.Length > 0 ? ((ProgIdAttribute)attributes[0]).Value : t.FullName;
        }
    }
}
