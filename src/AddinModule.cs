using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AddinExpress.MSO;
using OutlookAddin2.OBSATO;
using Redemption;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAddin2
{
  /// <summary>
  ///  Add-in Express Outlook Add-in Module
  /// </summary>
  [GuidAttribute("C5B9EE91-8AF5-4691-985B-BFE6C06B32EE"), ProgIdAttribute("OutlookAddin2.AddinModule")]

  public class AddinModule : ADXAddinModule
  {

    public AddinModule()
    {
      Application.EnableVisualStyles();
      InitializeComponent();
    }

    private IContainer components;

    public override IContainer GetContainer()
    {
      if (components == null)
        components = new Container();
      return components;
    }

    [ComRegisterFunction()]
    public static void AddinRegister(Type t)
    {
      ADXRegister(t);
    }

    [ComUnregisterFunction()]
    public static void AddinUnregister(Type t)
    {
      ADXUnregister(t);
    }

    public override void UninstallControls()
    {
      base.UninstallControls();
      // UninstallControls method is called when you need to close UI for your addin manually
    }

    public static AddinModule CurrentInstance
    {
      get { return ADXAddinModule.CurrentInstance as AddinModule; }
    }

    public Outlook._Application OutlookApp
    {
      get { return HostApplication as Outlook._Application; }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region DO NOT EDIT

    private ADXRibbonTab adxRibbonTab1;
    private ADXRibbonGroup adxRibbonGroup1;
    private ADXRibbonButton adxRibbonButton1;
    private ADXRibbonTab adxRibbonTab2;
    private ADXOlExplorerCommandBar adxOlExplorerCommandBar1;
    private AddinExpress.MSO.ADXRibbonContextMenu adxRibbonContextMenu1;
    private AddinExpress.MSO.ADXRibbonMenu adxRibbonMenu1;
    private AddinExpress.MSO.ADXRibbonButton adxRibbonButton2;
    private AddinExpress.MSO.ADXRibbonButton adxRibbonButton3;

    private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroup2;
    private AddinExpress.MSO.ADXRibbonButton adxRibbonButton4;
    private System.Windows.Forms.ImageList imageList16x16;
    private AddinExpress.MSO.ADXRibbonButton adxRibbonButton5;
    private AddinExpress.MSO.ADXRibbonTab adxRibbonTab3;
    private ADXRibbonGroup adxRibbonGroup3;
    private AddinExpress.MSO.ADXRibbonButton adxRibbonSetup;
    private AddinExpress.MSO.ADXRibbonButton adxRibbonCheckForUpdates;
    private System.Windows.Forms.ImageList imageList32x32;

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
      this.adxRibbonTab1 = new AddinExpress.MSO.ADXRibbonTab(this.components);
      this.adxRibbonGroup1 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
      this.adxRibbonButton1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
      this.imageList32x32 = new System.Windows.Forms.ImageList(this.components);
      this.adxRibbonTab2 = new AddinExpress.MSO.ADXRibbonTab(this.components);
      this.adxRibbonGroup2 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
      this.adxRibbonButton4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
      this.adxRibbonButton5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
      this.adxOlExplorerCommandBar1 = new AddinExpress.MSO.ADXOlExplorerCommandBar(this.components);
      this.adxRibbonContextMenu1 = new AddinExpress.MSO.ADXRibbonContextMenu(this.components);
      this.adxRibbonMenu1 = new AddinExpress.MSO.ADXRibbonMenu(this.components);
      this.adxRibbonButton2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
      this.imageList16x16 = new System.Windows.Forms.ImageList(this.components);
      this.adxRibbonButton3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
      this.adxRibbonTab3 = new AddinExpress.MSO.ADXRibbonTab(this.components);
      this.adxRibbonGroup3 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
      this.adxRibbonSetup = new AddinExpress.MSO.ADXRibbonButton(this.components);
      this.adxRibbonCheckForUpdates = new AddinExpress.MSO.ADXRibbonButton(this.components);
      // 
      // adxRibbonTab1
      // 
      this.adxRibbonTab1.Caption = "CRM";
      this.adxRibbonTab1.Controls.Add(this.adxRibbonGroup1);
      this.adxRibbonTab1.Id = "adxRibbonTab_0bb9bb39eefe4e45975b0678217379ce";
      this.adxRibbonTab1.IdMso = "TabNewMailMessage";
      this.adxRibbonTab1.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
      // 
      // adxRibbonGroup1
      // 
      this.adxRibbonGroup1.Caption = "Welvarel CRM";
      this.adxRibbonGroup1.Controls.Add(this.adxRibbonButton1);
      this.adxRibbonGroup1.Id = "adxRibbonGroup_3910c92b3ecd4029a54e026b2a3c3b86";
      this.adxRibbonGroup1.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonGroup1.InsertBeforeId = "GroupClipboard";
      this.adxRibbonGroup1.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
      // 
      // adxRibbonButton1
      // 
      this.adxRibbonButton1.Caption = "Link en verzenden";
      this.adxRibbonButton1.Id = "adxRibbonButton_8f7e6d3c65ff4d2ebc2c29ced7e67ded";
      this.adxRibbonButton1.Image = 0;
      this.adxRibbonButton1.ImageList = this.imageList32x32;
      this.adxRibbonButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButton1.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
      this.adxRibbonButton1.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
      this.adxRibbonButton1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.LinkAndSendEmail);
      // 
      // imageList32x32
      // 
      this.imageList32x32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList32x32.ImageStream")));
      this.imageList32x32.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList32x32.Images.SetKeyName(0, "mail-send-and-link-32.png");
      this.imageList32x32.Images.SetKeyName(1, "mail_open-link-32.png");
      this.imageList32x32.Images.SetKeyName(2, "chat-add-32.png");
      this.imageList32x32.Images.SetKeyName(3, "setup-32.png");
      this.imageList32x32.Images.SetKeyName(4, "update-32.png");
      // 
      // adxRibbonTab2
      // 
      this.adxRibbonTab2.Caption = "CRM";
      this.adxRibbonTab2.Controls.Add(this.adxRibbonGroup2);
      this.adxRibbonTab2.Id = "adxRibbonTab_9cc3d1876f7e4b8090b8221a71fcda0f";
      this.adxRibbonTab2.IdMso = "TabReadMessage";
      this.adxRibbonTab2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
      // 
      // adxRibbonGroup2
      // 
      this.adxRibbonGroup2.Caption = "Welvarel CRM";
      this.adxRibbonGroup2.Controls.Add(this.adxRibbonButton4);
      this.adxRibbonGroup2.Controls.Add(this.adxRibbonButton5);
      this.adxRibbonGroup2.Id = "adxRibbonGroup_f206319dedeb4e9e846fb9179e08c184";
      this.adxRibbonGroup2.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonGroup2.InsertBeforeId = "GroupRespond";
      this.adxRibbonGroup2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
      // 
      // adxRibbonButton4
      // 
      this.adxRibbonButton4.Caption = "E-mail importeren";
      this.adxRibbonButton4.Id = "adxRibbonButton_1ea27faf168143d1b91fe85f6b1171eb";
      this.adxRibbonButton4.Image = 1;
      this.adxRibbonButton4.ImageList = this.imageList32x32;
      this.adxRibbonButton4.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButton4.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
      this.adxRibbonButton4.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
      this.adxRibbonButton4.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.ConnectEmailFromMailRead);
      // 
      // adxRibbonButton5
      // 
      this.adxRibbonButton5.Caption = "Incident aanmaken";
      this.adxRibbonButton5.Id = "adxRibbonButton_3ed82484516c4d60a024c8e7a0e2c526";
      this.adxRibbonButton5.Image = 2;
      this.adxRibbonButton5.ImageList = this.imageList32x32;
      this.adxRibbonButton5.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButton5.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
      this.adxRibbonButton5.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
      this.adxRibbonButton5.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.CreateIncidentFromEmail);
      // 
      // adxOlExplorerCommandBar1
      // 
      this.adxOlExplorerCommandBar1.CommandBarName = "My Toolbar";
      this.adxOlExplorerCommandBar1.CommandBarTag = "d14a7194-7569-43d2-a7d3-964311aa6b16";
      this.adxOlExplorerCommandBar1.Temporary = true;
      this.adxOlExplorerCommandBar1.UpdateCounter = 4;
      // 
      // adxRibbonContextMenu1
      // 
      this.adxRibbonContextMenu1.ContextMenuNames.AddRange(new string[] {
            "Outlook.Explorer.ContextMenuMailItem"});
      this.adxRibbonContextMenu1.Controls.Add(this.adxRibbonMenu1);
      this.adxRibbonContextMenu1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      // 
      // adxRibbonMenu1
      // 
      this.adxRibbonMenu1.Caption = "Welvarel CRM";
      this.adxRibbonMenu1.Controls.Add(this.adxRibbonButton2);
      this.adxRibbonMenu1.Controls.Add(this.adxRibbonButton3);
      this.adxRibbonMenu1.Id = "adxRibbonMenu_08a0c156494b486a9413f7a431f00343";
      this.adxRibbonMenu1.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonMenu1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      // 
      // adxRibbonButton2
      // 
      this.adxRibbonButton2.Caption = "E-mail importeren";
      this.adxRibbonButton2.Id = "adxRibbonButton_d6b47172b1cc4f4db8a0740d8a5c8416";
      this.adxRibbonButton2.Image = 0;
      this.adxRibbonButton2.ImageList = this.imageList16x16;
      this.adxRibbonButton2.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButton2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonButton2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.ConnectEmailFromExplorer);
      // 
      // imageList16x16
      // 
      this.imageList16x16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList16x16.ImageStream")));
      this.imageList16x16.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList16x16.Images.SetKeyName(0, "mail_open-link-16.png");
      this.imageList16x16.Images.SetKeyName(1, "chat-add-16.png");
      // 
      // adxRibbonButton3
      // 
      this.adxRibbonButton3.Caption = "Incident aanmaken";
      this.adxRibbonButton3.Id = "adxRibbonButton_8fe908d763984a20ba1266767c078415";
      this.adxRibbonButton3.Image = 1;
      this.adxRibbonButton3.ImageList = this.imageList16x16;
      this.adxRibbonButton3.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButton3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonButton3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.CreateIncidentFromEmail);
      // 
      // adxRibbonTab3
      // 
      this.adxRibbonTab3.Caption = "CRM";
      this.adxRibbonTab3.Controls.Add(this.adxRibbonGroup3);
      this.adxRibbonTab3.Id = "adxRibbonTab_37c5b886c8d34e959f8676d7631f9052";
      this.adxRibbonTab3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      // 
      // adxRibbonGroup3
      // 
      this.adxRibbonGroup3.Caption = "Welvarel CRM";
      this.adxRibbonGroup3.Controls.Add(this.adxRibbonSetup);
      this.adxRibbonGroup3.Controls.Add(this.adxRibbonCheckForUpdates);
      this.adxRibbonGroup3.Id = "adxRibbonGroup_93c0420863a044a68996efac4237d0ff";
      this.adxRibbonGroup3.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonGroup3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      // 
      // adxRibbonSetup
      // 
      this.adxRibbonSetup.Caption = "Setup";
      this.adxRibbonSetup.Id = "adxRibbonButton_64244105e09b4f7181a7d22d7dd10b0f";
      this.adxRibbonSetup.Image = 3;
      this.adxRibbonSetup.ImageList = this.imageList32x32;
      this.adxRibbonSetup.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonSetup.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonSetup.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
      this.adxRibbonSetup.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonSetup_OnClick);
      // 
      // adxRibbonCheckForUpdates
      // 
      this.adxRibbonCheckForUpdates.Caption = "Update";
      this.adxRibbonCheckForUpdates.Id = "adxRibbonButton_2fa9a72f7fc84c7facd796be97371984";
      this.adxRibbonCheckForUpdates.Image = 4;
      this.adxRibbonCheckForUpdates.ImageList = this.imageList32x32;
      this.adxRibbonCheckForUpdates.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonCheckForUpdates.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonCheckForUpdates.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
      this.adxRibbonCheckForUpdates.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonCheckForUpdates_OnClick);
      // 
      // AddinModule
      // 
      this.AddinName = "Welvarel CRM Outlook Add-in";
      this.RegisterForAllUsers = true;
      this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
      this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);

    }
    #endregion

    private void AddinModule_AddinInitialize(object sender, EventArgs e)
    {
      App.AddTraceEntryToLogFile("", false);
      App.AddTraceEntryToLogFile(new string('-', 99), false);
      App.LoadUserSettings(false);
    }

    private void ActionInInspector(object sender)
    {
      Outlook.Inspector inspector = OutlookApp.ActiveInspector();
      if (inspector != null)
      {
        String strCaption = "The subject is:'" + inspector.GetType().InvokeMember("Subject", BindingFlags.GetProperty, null, inspector, null).ToString() + "'";
        MessageBox.Show(strCaption);
        Marshal.ReleaseComObject(inspector);
      }
    }

    private void ConnectEmailFromMailRead(object sender, IRibbonControl control, bool pressed)
    {
      Redemption.RDOSession oSession = null;
      Outlook.MailItem eMail = null;
      RDOMail cdoEmail = null;
      object currentItem = null;

      try
      {
        // A job starts with nothing imported, whatever the previous one left.
        App.EmailIsImported = false;
        currentItem = OutlookApp.ActiveInspector().CurrentItem;
        if (currentItem is Outlook.MailItem)
        {
          oSession = new Redemption.RDOSession();
          oSession.MAPIOBJECT = OutlookApp.Session.MAPIOBJECT;

          eMail = (Outlook.MailItem)currentItem;
          cdoEmail = oSession.GetMessageFromID(eMail.EntryID);

          bool doContinue = true;
          App.EmailMessageId = (string)eMail.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x1035001E");
          App.EmailReceivedByName = eMail.ReceivedByName;
          if (!string.IsNullOrEmpty(App.EmailMessageId))
          {
            string documentId = Sql.RetrieveColumnValue("SELECT documentid FROM documents WHERE emailmessageid = '" + Resources.StringExtensions.Left(App.EmailMessageId, 200).Replace("'", "''") + "'");
            if (!string.IsNullOrEmpty(documentId))
            {
              var createdByName = Sql.RetrieveColumnValue("SELECT Users.Nickname FROM Documents LEFT OUTER JOIN Users ON Documents.CreatedBy = Users.UserId WHERE documents.DocumentId = '" + documentId.Replace("'", "''") + "'");
              if (MessageBox.Show("Deze e-mail is reeds ingelezen door '" + createdByName + "'. Wilt u het e-mailbericht nogmaals importeren?", "Welvarel CRM", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                doContinue = false;
            }
          }

          if (doContinue)
          {
            App.EmailAction = App.EmailActionType.ImportEmail;
            App.SenderSmtpAddress = cdoEmail.Sender.SMTPAddress;
            Form frmConnector = new EmailConnector(OutlookApp);
            frmConnector.Tag = cdoEmail;
            frmConnector.ShowDialog();
            frmConnector.Tag = null;
            frmConnector.Dispose();

            if (App.EmailIsImported)
            {
              MarkAndSaveEmail(eMail);

              // Move email to a specified folder when the connection between the email address
              // and the card was made
              var folderName = ((RDOFolder)cdoEmail.Parent).Name;
              MoveEmailToImportFolder(folderName, eMail);
            }
          }
        }
      }
      catch (Exception ex)
      {
        App.AddTraceEntryToLogFile(ex.Message + "\r\n" + ex.StackTrace, true);
      }

      // Dispose of objects
      if (eMail != null) Marshal.ReleaseComObject(eMail);
      if (cdoEmail != null) Marshal.ReleaseComObject(cdoEmail);
      if (oSession != null) Marshal.ReleaseComObject(oSession);
      if (currentItem != null) Marshal.ReleaseComObject(currentItem);

      // Open the related entity after the email is imported
      try
      {
        if (App.EmailIsImported && App.OpenRelatedEntity)
        {
          var path = App.GetWelvarelCrmPath();
          Process.Start(path + "\\obsato.exe", "/show:" + App.ActiveRelatedEntity + "," + App.ActiveRelatedEntityId);
        }
      }
      catch (Exception ex)
      {
        App.AddTraceEntryToLogFile(ex.Message + "\r\n" + ex.StackTrace, true);
      }
    }

    private void ConnectEmailFromExplorer(object sender, IRibbonControl control, bool pressed)
    {
      Redemption.RDOSession oSession = null;
      Outlook.MailItem eMail = null;
      RDOMail cdoEmail = null;
      Outlook.Selection selection = null;
      Outlook.Explorer explorer = null;

      try
      {
        App.EmailIsImported = false;
        oSession = new Redemption.RDOSession();
        oSession.MAPIOBJECT = OutlookApp.Session.MAPIOBJECT;
        explorer = OutlookApp.ActiveExplorer();
        selection = explorer.Selection;
        if (selection[1] is Outlook.MailItem)
        {
          eMail = (Outlook.MailItem)selection[1];
          cdoEmail = oSession.GetMessageFromID(eMail.EntryID);

          bool doContinue = true;
          App.EmailMessageId = (string)eMail.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x1035001E");
          App.EmailReceivedByName = eMail.ReceivedByName;
          if (!string.IsNullOrEmpty(App.EmailMessageId))
          {
            string documentId = Sql.RetrieveColumnValue("SELECT documentid FROM documents WHERE emailmessageid = '" + Resources.StringExtensions.Left(App.EmailMessageId, 200).Replace("'", "''") + "'");
            if (!string.IsNullOrEmpty(documentId))
            {
              var createdByName = Sql.RetrieveColumnValue("SELECT Users.Nickname FROM Documents LEFT OUTER JOIN Users ON Documents.CreatedBy = Users.UserId WHERE documents.DocumentId = '" + documentId.Replace("'", "''") + "'");
              if (MessageBox.Show("Deze e-mail is reeds ingelezen door '" + createdByName + "'. Wilt u het e-mailbericht nogmaals importeren?", "Welvarel CRM", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                doContinue = false;
            }
          }

          if (doContinue)
          {
            App.EmailAction = App.EmailActionType.ImportEmail;
            App.SenderSmtpAddress = cdoEmail.Sender.SMTPAddress;
            Form frmConnector = new EmailConnector(OutlookApp);
            frmConnector.Tag = cdoEmail;
            frmConnector.ShowDialog();
            frmConnector.Tag = null;
            frmConnector.Dispose();

            if (App.EmailIsImported)
            {
              MarkAndSaveEmail(eMail);

              // Move email to a specified folder when the connection between the email address
              // and the card was made
              var folderName = ((RDOFolder)cdoEmail.Parent).Name;
              MoveEmailToImportFolder(folderName, eMail);
            }
          }
        }
      }
      catch (Exception ex)
      {
        App.AddTraceEntryToLogFile(ex.Message + "\r\n" + ex.StackTrace, true);
      }

      // Dispose of objects
      if (selection != null) Marshal.ReleaseComObject(selection);
      if (eMail != null) Marshal.ReleaseComObject(eMail);
      if (cdoEmail != null) Marshal.ReleaseComObject(cdoEmail);
      if (oSession != null) Marshal.ReleaseComObject(oSession);
      if (explorer != null) Marshal.ReleaseComObject(explorer);

      // Open the related entity after the email is imported
      try
      {
        if (App.EmailIsImported && App.OpenRelatedEntity)
        {
          var path = App.GetWelvarelCrmPath();
          Process.Start(path + "\\obsato.exe", "/show:" + App.ActiveRelatedEntity + "," + App.ActiveRelatedEntityId);
        }
      }
      catch (Exception ex)
      {
        App.AddTraceEntryToLogFile(ex.Message + "\r\n" + ex.StackTrace, true);
      }
    }

    private void LinkAndSendEmail(object sender, IRibbonControl control, bool pressed)
    {
      RDOSession oSession = null;
      Outlook.MailItem eMail = null;
      RDOMail cdoEmail = null;
      Outlook.Inspector inspector = null;

      try
      {
        App.EmailIsImported = false;
        oSession = new Redemption.RDOSession();
        oSession.MAPIOBJECT = OutlookApp.Session.MAPIOBJECT;
        inspector = OutlookApp.ActiveInspector();
        eMail = (Outlook.MailItem)inspector.CurrentItem;
        eMail.Save();
        cdoEmail = oSession.GetMessageFromID(eMail.EntryID);
        App.EmailMessageId = (string)eMail.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x1035001E");
        App.EmailReceivedByName = eMail.ReceivedByName;
        App.EmailAction = App.EmailActionType.SendEmail;
        App.SenderSmtpAddress = eMail.SendUsingAccount.SmtpAddress;

        Form frmConnector = new EmailConnector(OutlookApp);
        frmConnector.Tag = cdoEmail;
        frmConnector.ShowDialog();
        frmConnector.Tag = null;
        frmConnector.Dispose();

        if (App.EmailIsImported)
        {
          MarkAndSaveEmail(eMail);
          ((Outlook._MailItem)eMail).Send();
        }
      }
      catch (Exception ex)
      {
        App.AddTraceEntryToLogFile(ex.Message + "\r\n" + ex.StackTrace, true);
      }

      // Dispose of objects
      if (cdoEmail != null) Marshal.ReleaseComObject(cdoEmail);
      if (oSession != null) Marshal.ReleaseComObject(oSession);
      if (eMail != null) Marshal.ReleaseComObject(eMail);
      if (inspector != null) Marshal.ReleaseComObject(inspector);

      // Open the related entity after the email is imported
      try
      {
        if (App.EmailIsImported && App.OpenRelatedEntity)
        {
          var path = App.GetWelvarelCrmPath();
          Process.Start(path + "\\obsato.exe", "/show:" + App.ActiveRelatedEntity + "," + App.ActiveRelatedEntityId);
        }
      }
      catch (Exception ex)
      {
        App.AddTraceEntryToLogFile(ex.Message + "\r\n" + ex.StackTrace, true);
      }
    }

    private void MarkAndSaveEmail(Outlook.MailItem mailItem)
    {
      try
      {
        if (mailItem.Categories == null)
        {
          mailItem.Categories = "Welvarel CRM";
        }
        else if (mailItem.Categories.IndexOf("Welvarel CRM", StringComparison.CurrentCultureIgnoreCase) < 0)
        {
          if (string.IsNullOrEmpty(mailItem.Categories))
            mailItem.Categories = "Welvarel CRM";
          else
            mailItem.Categories = mailItem.Categories + ";Welvarel CRM";
        }

        mailItem.Save();
      }
      catch (Exception ex)
      {
        App.AddTraceEntryToLogFile(ex.Message + "\r\n" + ex.StackTrace, true);
      }
    }

    private void MoveEmailToImportFolder(string folderName, Outlook.MailItem mailItem)
    {
      try
      {
        var folderEntryId = App.UserSettings.MoveToFolder[2];
        var ignoreFolders = new List<string>() { "sent items", "verzonden items" };
        if (!string.IsNullOrEmpty(folderEntryId) &&
          !ignoreFolders.Contains(folderName.ToLower()))
        {
          var storeId = App.UserSettings.MoveToFolder[1];
          var destinationFolder = OutlookApp.Session.GetFolderFromID(folderEntryId, storeId);
          if (destinationFolder != null)
          {
            mailItem.Move(destinationFolder);
          }
        }
      }
      catch (Exception ex)
      {
        App.AddTraceEntryToLogFile(ex.Message + "\r\n" + ex.StackTrace, true);
      }
    }

    private void CreateIncidentFromEmail(object sender, IRibbonControl control, bool pressed)
    {
      Outlook.MailItem eMail = null;
      RDOMail cdoEmail = null;
      Outlook.Selection selection = null;
      Outlook.Explorer explorer = null;
      Redemption.RDOSession oSession = null;

      try
      {
        App.EmailIsImported = false;
        oSession = new Redemption.RDOSession();
        oSession.MAPIOBJECT = OutlookApp.Session.MAPIOBJECT;
        explorer = OutlookApp.ActiveExplorer();
        selection = explorer.Selection;
        // From a reading window the incident is made from that window's mail, not the list's selection.
        object item = control.Context is Outlook.Inspector ? ((Outlook.Inspector)control.Context).CurrentItem : selection[1];
        if (item is Outlook.MailItem)
        {
          eMail = (Outlook.MailItem)item;
          cdoEmail = oSession.GetMessageFromID(eMail.EntryID);
          App.EmailMessageId = (string)eMail.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x1035001E");
          App.EmailReceivedByName = eMail.ReceivedByName;
          App.EmailAction = App.EmailActionType.CreateIncident;
          App.SenderSmtpAddress = cdoEmail.Sender.SMTPAddress;

          Form frmConnector = new EmailConnector(OutlookApp);
          frmConnector.Tag = cdoEmail;
          frmConnector.ShowDialog();
          frmConnector.Tag = null;
          frmConnector.Dispose();

          if (App.EmailIsImported)
          {
            MarkAndSaveEmail(eMail);

            // Move email to a specified folder when the connection between the email address
            // and the card was made
            var folderName = ((RDOFolder)cdoEmail.Parent).Name;
            MoveEmailToImportFolder(folderName, eMail);
          }
        }
      }
      catch (Exception ex)
      {
        App.AddTraceEntryToLogFile(ex.Message + "\r\n" + ex.StackTrace, true);
      }

      // Dispose of objects
      if (eMail != null) Marshal.ReleaseComObject(eMail);
      if (cdoEmail != null) Marshal.ReleaseComObject(cdoEmail);
      if (selection != null) Marshal.ReleaseComObject(selection);
      if (explorer != null) Marshal.ReleaseComObject(explorer);
      if (oSession != null) Marshal.ReleaseComObject(oSession);

      // Open the related entity after the email is imported
      try
      {
        if (App.EmailIsImported && App.OpenRelatedEntity)
        {
          var path = App.GetWelvarelCrmPath();
          Process.Start(path + "\\obsato.exe", "/show:" + App.ActiveRelatedEntity + "," + App.ActiveRelatedEntityId);
        }
      }
      catch (Exception ex)
      {
        App.AddTraceEntryToLogFile(ex.Message + "\r\n" + ex.StackTrace, true);
      }

    }

    private void adxRibbonSetup_OnClick(object sender, IRibbonControl control, bool pressed)
    {
      var frm = new FormSetup(OutlookApp);
      frm.ShowDialog();
    }

    private void adxRibbonCheckForUpdates_OnClick(object sender, IRibbonControl control, bool pressed)
    {
      FormCheckForUpdates frmCheckForUpdates = new FormCheckForUpdates();
      frmCheckForUpdates.ShowDialog();
    }
  }
}
