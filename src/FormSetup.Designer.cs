using System.Drawing;
using System.Windows.Forms;

namespace OutlookAddin2
{
  partial class FormSetup
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        this.labelCrmPath = new Label();
        this.textCrmPath = new TextBox();
        this.buttonBrowse = new Button();
        this.labelIdentifiers = new Label();
        this.gridIdentifiers = new DataGridView();
        this.columnRecordType = new DataGridViewTextBoxColumn();
        this.columnEmailIdentifier = new DataGridViewTextBoxColumn();
        this.columnEntityIdentifier = new DataGridViewTextBoxColumn();
        this.labelMoveToFolder = new Label();
        this.textMoveToFolder = new TextBox();
        this.buttonPickFolder = new Button();
        this.buttonClearFolder = new Button();
        this.checkCopyBody = new CheckBox();
        this.labelIncidentStatus = new Label();
        this.numericIncidentStatus = new NumericUpDown();
        this.labelIncidentPriority = new Label();
        this.numericIncidentPriority = new NumericUpDown();
        this.buttonOK = new Button();
        this.buttonCancel = new Button();
        this.openFileDialog1 = new OpenFileDialog();
        ((System.ComponentModel.ISupportInitialize)(this.gridIdentifiers)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericIncidentStatus)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericIncidentPriority)).BeginInit();
        this.SuspendLayout();
        this.labelCrmPath.AutoSize = true;
        this.labelCrmPath.Location = new Point(12, 12);
        this.labelCrmPath.Name = "labelCrmPath";
        this.labelCrmPath.Text = "Pad naar het configuratiebestand 'obsato.ini':";

        this.textCrmPath.Location = new Point(12, 30);
        this.textCrmPath.Name = "textCrmPath";
        this.textCrmPath.Size = new Size(440, 20);
        this.textCrmPath.TabIndex = 1;

        this.buttonBrowse.Location = new Point(458, 28);
        this.buttonBrowse.Name = "buttonBrowse";
        this.buttonBrowse.Size = new Size(90, 24);
        this.buttonBrowse.TabIndex = 2;
        this.buttonBrowse.Text = "Bladeren...";
        this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);

        this.labelIdentifiers.AutoSize = true;
        this.labelIdentifiers.Location = new Point(12, 64);
        this.labelIdentifiers.Name = "labelIdentifiers";
        this.labelIdentifiers.Text = "Herkenning in het onderwerp (reguliere expressies, meerdere gescheiden door \" OR \"):";

        this.gridIdentifiers.AllowUserToAddRows = false;
        this.gridIdentifiers.AllowUserToDeleteRows = false;
        this.gridIdentifiers.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.gridIdentifiers.Columns.AddRange(new DataGridViewColumn[] {
            this.columnRecordType,
            this.columnEmailIdentifier,
            this.columnEntityIdentifier});
        this.gridIdentifiers.Location = new Point(12, 82);
        this.gridIdentifiers.Name = "gridIdentifiers";
        this.gridIdentifiers.RowHeadersVisible = false;
        this.gridIdentifiers.Size = new Size(536, 230);
        this.gridIdentifiers.TabIndex = 4;

        this.columnRecordType.HeaderText = "Soort";
        this.columnRecordType.Name = "columnRecordType";
        this.columnRecordType.ReadOnly = true;
        this.columnRecordType.Width = 100;

        this.columnEmailIdentifier.HeaderText = "E-mail identifier";
        this.columnEmailIdentifier.Name = "columnEmailIdentifier";
        this.columnEmailIdentifier.Width = 215;

        this.columnEntityIdentifier.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        this.columnEntityIdentifier.HeaderText = "Entity identifier";
        this.columnEntityIdentifier.Name = "columnEntityIdentifier";

        this.labelMoveToFolder.AutoSize = true;
        this.labelMoveToFolder.Location = new Point(12, 324);
        this.labelMoveToFolder.Name = "labelMoveToFolder";
        this.labelMoveToFolder.Text = "Geïmporteerde e-mails verplaatsen naar de map:";

        this.textMoveToFolder.Location = new Point(12, 342);
        this.textMoveToFolder.Name = "textMoveToFolder";
        this.textMoveToFolder.ReadOnly = true;
        this.textMoveToFolder.Size = new Size(344, 20);
        this.textMoveToFolder.TabIndex = 6;

        this.buttonPickFolder.Location = new Point(362, 340);
        this.buttonPickFolder.Name = "buttonPickFolder";
        this.buttonPickFolder.Size = new Size(90, 24);
        this.buttonPickFolder.TabIndex = 7;
        this.buttonPickFolder.Text = "Kiezen...";
        this.buttonPickFolder.Click += new System.EventHandler(this.buttonPickFolder_Click);

        this.buttonClearFolder.Location = new Point(458, 340);
        this.buttonClearFolder.Name = "buttonClearFolder";
        this.buttonClearFolder.Size = new Size(90, 24);
        this.buttonClearFolder.TabIndex = 8;
        this.buttonClearFolder.Text = "Wissen";
        this.buttonClearFolder.Click += new System.EventHandler(this.buttonClearFolder_Click);

        this.checkCopyBody.AutoSize = true;
        this.checkCopyBody.Location = new Point(12, 376);
        this.checkCopyBody.Name = "checkCopyBody";
        this.checkCopyBody.TabIndex = 9;
        this.checkCopyBody.Text = "Tekst van de e-mail overnemen in de omschrijving van een nieuw incident";

        this.labelIncidentStatus.AutoSize = true;
        this.labelIncidentStatus.Location = new Point(12, 408);
        this.labelIncidentStatus.Name = "labelIncidentStatus";
        this.labelIncidentStatus.Text = "Status van een nieuw incident:";

        this.numericIncidentStatus.Location = new Point(180, 406);
        this.numericIncidentStatus.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
        this.numericIncidentStatus.Name = "numericIncidentStatus";
        this.numericIncidentStatus.Size = new Size(60, 20);
        this.numericIncidentStatus.TabIndex = 11;

        this.labelIncidentPriority.AutoSize = true;
        this.labelIncidentPriority.Location = new Point(262, 408);
        this.labelIncidentPriority.Name = "labelIncidentPriority";
        this.labelIncidentPriority.Text = "Prioriteit:";

        this.numericIncidentPriority.Location = new Point(320, 406);
        this.numericIncidentPriority.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
        this.numericIncidentPriority.Name = "numericIncidentPriority";
        this.numericIncidentPriority.Size = new Size(60, 20);
        this.numericIncidentPriority.TabIndex = 13;

        this.buttonOK.Location = new Point(344, 436);
        this.buttonOK.Name = "buttonOK";
        this.buttonOK.Size = new Size(99, 30);
        this.buttonOK.TabIndex = 14;
        this.buttonOK.Text = "OK";
        this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);

        this.buttonCancel.DialogResult = DialogResult.Cancel;
        this.buttonCancel.Location = new Point(449, 436);
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.Size = new Size(99, 30);
        this.buttonCancel.TabIndex = 15;
        this.buttonCancel.Text = "Annuleren";

        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.CancelButton = this.buttonCancel;
        this.ClientSize = new Size(560, 478);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.buttonOK);
        this.Controls.Add(this.numericIncidentPriority);
        this.Controls.Add(this.labelIncidentPriority);
        this.Controls.Add(this.numericIncidentStatus);
        this.Controls.Add(this.labelIncidentStatus);
        this.Controls.Add(this.checkCopyBody);
        this.Controls.Add(this.buttonClearFolder);
        this.Controls.Add(this.buttonPickFolder);
        this.Controls.Add(this.textMoveToFolder);
        this.Controls.Add(this.labelMoveToFolder);
        this.Controls.Add(this.gridIdentifiers);
        this.Controls.Add(this.labelIdentifiers);
        this.Controls.Add(this.buttonBrowse);
        this.Controls.Add(this.textCrmPath);
        this.Controls.Add(this.labelCrmPath);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FormSetup";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "Welvarel CRM Outlook Add-in";
        ((System.ComponentModel.ISupportInitialize)(this.gridIdentifiers)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericIncidentStatus)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericIncidentPriority)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

      private Label labelCrmPath;
      private TextBox textCrmPath;
      private Button buttonBrowse;
      private Label labelIdentifiers;
      private DataGridView gridIdentifiers;
      private DataGridViewTextBoxColumn columnRecordType;
      private DataGridViewTextBoxColumn columnEmailIdentifier;
      private DataGridViewTextBoxColumn columnEntityIdentifier;
      private Label labelMoveToFolder;
      private TextBox textMoveToFolder;
      private Button buttonPickFolder;
      private Button buttonClearFolder;
      private CheckBox checkCopyBody;
      private Label labelIncidentStatus;
      private NumericUpDown numericIncidentStatus;
      private Label labelIncidentPriority;
      private NumericUpDown numericIncidentPriority;
      private Button buttonOK;
      private Button buttonCancel;
      private OpenFileDialog openFileDialog1;
  }
}
