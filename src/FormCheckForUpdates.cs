/*
 * Checks whether a newer add-in release exists when the form loads, and offers to download its
 * installer. The load handler compares the running assembly's file version with the last version
 * named in a downloaded XML file, then shows the result and the release notes. It stores the
 * installer link in a hidden label, which the click handler reads: it downloads only when the link
 * is non-empty, and always closes the form. Failures are written to the trace log.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Reflection;
using System.Windows.Forms;

namespace OutlookAddin2
{
  public partial class FormCheckForUpdates : Form
  {
    public FormCheckForUpdates()
    {
      InitializeComponent();
    }

    private void FormCheckForUpdates_Load(object sender, EventArgs e)
    {
      try
      {
        Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

        Version currentApplVersion = new Version(FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion);

        string xmlVersionInfo = (new WebClient()).DownloadString("https://www.updates.example/downloads/obsato/version_info.xml");
        // Turning double quotes into single ones lets the single-quote search below match either
        // quoting style.
        xmlVersionInfo = xmlVersionInfo.Replace("\"", "'");

        // 15 is the length of the searched prefix, so index1 + 15 is the first character of the
        // version text, and index2 is the quote that closes it.
        int index1 = xmlVersionInfo.LastIndexOf("<version name='");
        int index2 = xmlVersionInfo.IndexOf("'", index1 + 15);
        // Appending ".0" turns a value such as 2.3.1 into 2.3.1.0. Version treats a missing part
        // as lower than 0, so 2.3.1 would otherwise compare below a current 2.3.1.0.
        string theVersion = xmlVersionInfo.Substring(index1 + 15, index2 - index1 - 15) + ".0";

        if (currentApplVersion < new Version(theVersion))
        {
          labelNewVersionInfo.Text = "Er is een nieuwe versie beschikbaar: " + theVersion;
          buttonOK.Text = "Download";
          // An empty link tells the click handler there is nothing to download.
          labelDownloadLink.Text = "https://www.updates.example/downloads/obsato/1033/" + xmlVersionInfo.Substring(index1 + 15, index2 - index1 - 15) + "/OBSATOOutlookAddinSetup.msi";
        }
        else
        {
          labelNewVersionInfo.Text = "U beschikt over de meest recente versie: " + theVersion;
          buttonOK.Text = "OK";
          labelDownloadLink.Text = "";
        }

        string stringReleaseNotes = (new WebClient()).DownloadString("https://www.updates.example/downloads/obsato/version_info.txt");
        textReleaseNotes.Text = stringReleaseNotes.Replace("\n", Environment.NewLine);
        textReleaseNotes.BackColor = SystemColors.Window;
      }
      catch (Exception ex)
      {
        OBSATO.App.AddTraceEntryToLogFile(ex.Message + "\r\n" + ex.StackTrace, true);
      }
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      if (!String.IsNullOrEmpty(labelDownloadLink.Text))
      {
        string downloadTo = "";

        saveFileDialog1.Filter = "Microsoft Installer|*.msi";
        saveFileDialog1.FileName = "OBSATOOutlookAddinSetup.msi";
        if (saveFileDialog1.ShowDialog() == DialogResult.OK)
        {
          try
          {
            downloadTo = saveFileDialog1.FileName;

            using (WebClient wc = new WebClient())
            {
              labelDownloadInfo.Text = "Nieuwe versie wordt gedownload, even geduld aub.";
              // DownloadFile blocks the UI thread, so Refresh paints the status text before the
              // download starts.
              labelDownloadInfo.Refresh();
              Cursor.Current = Cursors.WaitCursor;
              wc.DownloadFile(labelDownloadLink.Text, downloadTo);
              Cursor.Current = Cursors.Default;
              MessageBox.Show("De nieuwe versie is gedownload.", "Welvarel CRM Outlook Add-in", MessageBoxButtons.OK, MessageBoxIcon.Information);
              labelDownloadInfo.Text = "";
              labelDownloadInfo.Refresh();
            }
          }
          catch (Exception ex)
          {
            OBSATO.App.AddTraceEntryToLogFile(ex.Message + "\r\n" + ex.StackTrace, true);
            labelDownloadInfo.Text = "";
            labelDownloadInfo.Refresh();
          }
        }
      }
      this.Close();
    }   
  
  }


}
