using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using OutlookAddin2.OBSATO;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAddin2
{
  /// <summary>
  /// The user's settings: the path of obsato.ini, the subject identifiers per record type, the
  /// folder imported mails move to and the values of a new incident. OK saves them once App accepts
  /// the configuration; Cancel leaves App.UserSettings as it was.
  /// </summary>
  public partial class FormSetup : Form
  {
    // Record types 1 to 9 (App.Entity), named as dropDownRelateTo lists them.
    private static readonly string[] recordTypes = { "Incident", "Project", "Contract", "Verkoopkans", "Verkooporder", "Factuur", "Bedrijf", "Contactpersoon", "Activum" };

    private readonly Outlook._Application outlookApp;
    private readonly Settings settings;

    public FormSetup(Outlook._Application outlookApp)
    {
      InitializeComponent();
      this.outlookApp = outlookApp;

      // The form edits a copy, so that Cancel changes nothing.
      XmlSerializer serializer = new XmlSerializer(typeof(Settings));
      StringWriter writer = new StringWriter();
      serializer.Serialize(writer, App.UserSettings ?? new Settings());
      settings = (Settings)serializer.Deserialize(new StringReader(writer.ToString()));
      settings.ColumnLayout = Pad(settings.ColumnLayout);
      settings.EmailIdentifier = Pad(settings.EmailIdentifier);
      settings.EntityIdentifier = Pad(settings.EntityIdentifier);

      textCrmPath.Text = settings.WelvarelCrmPath;
      for (int i = 1; i <= recordTypes.Length; i++)
      {
        gridIdentifiers.Rows.Add(recordTypes[i - 1], settings.EmailIdentifier[i], settings.EntityIdentifier[i]);
      }
      textMoveToFolder.Text = settings.MoveToFolder[0];
      checkCopyBody.Checked = settings.CopyBodyToIncidentDescription;
      numericIncidentStatus.Value = settings.IncidentStatus;
      numericIncidentPriority.Value = settings.IncidentPriority;
    }

    private static List<string> Pad(List<string> list)
    {
      list = list ?? new List<string>();
      while (list.Count < 10) list.Add("");
      return list;
    }

    private void buttonBrowse_Click(object sender, EventArgs e)
    {
      openFileDialog1.Filter = "Configuratiebestand (obsato.ini)|obsato.ini|Alle bestanden (*.*)|*.*";
      openFileDialog1.FileName = "obsato.ini";
      if (openFileDialog1.ShowDialog() == DialogResult.OK)
      {
        // The add-in splits this path on '\\'; Mono's dialog answers with '/'.
        textCrmPath.Text = openFileDialog1.FileName.Replace('/', '\\');
      }
    }

    private void buttonPickFolder_Click(object sender, EventArgs e)
    {
      Outlook.MAPIFolder folder = outlookApp.Session.PickFolder();
      if (folder != null)
      {
        // [0] the name to show, [1] the StoreID and [2] the EntryID, as MoveEmailToImportFolder reads them.
        settings.MoveToFolder = new string[] { folder.Name, folder.StoreID, folder.EntryID };
        textMoveToFolder.Text = folder.Name;
      }
    }

    private void buttonClearFolder_Click(object sender, EventArgs e)
    {
      settings.MoveToFolder = new string[3];
      textMoveToFolder.Text = "";
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      gridIdentifiers.EndEdit();
      settings.WelvarelCrmPath = textCrmPath.Text.Trim();
      for (int i = 1; i <= recordTypes.Length; i++)
      {
        settings.EmailIdentifier[i] = Convert.ToString(gridIdentifiers.Rows[i - 1].Cells[1].Value).Trim();
        settings.EntityIdentifier[i] = Convert.ToString(gridIdentifiers.Rows[i - 1].Cells[2].Value).Trim();
      }
      settings.CopyBodyToIncidentDescription = checkCopyBody.Checked;
      settings.IncidentStatus = (int)numericIncidentStatus.Value;
      settings.IncidentPriority = (int)numericIncidentPriority.Value;

      Settings previous = App.UserSettings;
      App.UserSettings = settings;
      if (App.IsValidCrmConfigFile())
      {
        App.SaveUserSettings();
        this.DialogResult = DialogResult.OK;
      }
      else
      {
        // App has said what is wrong. The form stays open and the old settings stay in use, with
        // Sql's connection read from them again.
        App.UserSettings = previous;
        if (previous != null && File.Exists(previous.WelvarelCrmPath)) Sql.IsValidConnectionString();
      }
    }
  }
}
