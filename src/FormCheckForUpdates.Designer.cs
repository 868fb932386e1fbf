namespace OutlookAddin2
{
  partial class FormCheckForUpdates
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.labelNewVersionInfo = new System.Windows.Forms.Label();
        this.buttonOK = new System.Windows.Forms.Button();
        this.textReleaseNotes = new System.Windows.Forms.TextBox();
        this.labelReleaseNotes = new System.Windows.Forms.Label();
        this.labelDownloadLink = new System.Windows.Forms.Label();
        this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
        this.labelDownloadInfo = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // labelNewVersionInfo
        // 
        this.labelNewVersionInfo.AutoSize = true;
        this.labelNewVersionInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.labelNewVersionInfo.Location = new System.Drawing.Point(12, 12);
        this.labelNewVersionInfo.Name = "labelNewVersionInfo";
        this.labelNewVersionInfo.Size = new System.Drawing.Size(38, 15);
        this.labelNewVersionInfo.TabIndex = 0;
        this.labelNewVersionInfo.Text = "label1";
        // 
        // buttonOK
        // 
        this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonOK.Location = new System.Drawing.Point(334, 478);
        this.buttonOK.Name = "buttonOK";
        this.buttonOK.Size = new System.Drawing.Size(99, 30);
        this.buttonOK.TabIndex = 25;
        this.buttonOK.Text = "OK";
        this.buttonOK.UseVisualStyleBackColor = true;
        this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
        // 
        // textReleaseNotes
        // 
        this.textReleaseNotes.AcceptsReturn = true;
        this.textReleaseNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.textReleaseNotes.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.textReleaseNotes.Location = new System.Drawing.Point(12, 58);
        this.textReleaseNotes.Multiline = true;
        this.textReleaseNotes.Name = "textReleaseNotes";
        this.textReleaseNotes.ReadOnly = true;
        this.textReleaseNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        this.textReleaseNotes.Size = new System.Drawing.Size(421, 412);
        this.textReleaseNotes.TabIndex = 26;
        // 
        // labelReleaseNotes
        // 
        this.labelReleaseNotes.AutoSize = true;
        this.labelReleaseNotes.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.labelReleaseNotes.Location = new System.Drawing.Point(12, 36);
        this.labelReleaseNotes.Name = "labelReleaseNotes";
        this.labelReleaseNotes.Size = new System.Drawing.Size(83, 15);
        this.labelReleaseNotes.TabIndex = 27;
        this.labelReleaseNotes.Text = "Release Notes:";
        // 
        // labelDownloadLink
        // 
        this.labelDownloadLink.AutoSize = true;
        this.labelDownloadLink.Location = new System.Drawing.Point(398, 36);
        this.labelDownloadLink.Name = "labelDownloadLink";
        this.labelDownloadLink.Size = new System.Drawing.Size(35, 13);
        this.labelDownloadLink.TabIndex = 28;
        this.labelDownloadLink.Text = "label1";
        this.labelDownloadLink.Visible = false;
        // 
        // labelDownloadInfo
        // 
        this.labelDownloadInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.labelDownloadInfo.AutoSize = true;
        this.labelDownloadInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.labelDownloadInfo.Location = new System.Drawing.Point(24, 486);
        this.labelDownloadInfo.Name = "labelDownloadInfo";
        this.labelDownloadInfo.Size = new System.Drawing.Size(0, 15);
        this.labelDownloadInfo.TabIndex = 29;
        // 
        // FormCheckForUpdates
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(445, 516);
        this.Controls.Add(this.labelDownloadInfo);
        this.Controls.Add(this.labelDownloadLink);
        this.Controls.Add(this.labelReleaseNotes);
        this.Controls.Add(this.textReleaseNotes);
        this.Controls.Add(this.buttonOK);
        this.Controls.Add(this.labelNewVersionInfo);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FormCheckForUpdates";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Welvarel CRM Outlook Add-in";
        this.Load += new System.EventHandler(this.FormCheckForUpdates_Load);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

      private System.Windows.Forms.Label labelNewVersionInfo;
      private System.Windows.Forms.Button buttonOK;
      private System.Windows.Forms.TextBox textReleaseNotes;
      private System.Windows.Forms.Label labelReleaseNotes;
      private System.Windows.Forms.Label labelDownloadLink;
      private System.Windows.Forms.SaveFileDialog saveFileDialog1;
      private System.Windows.Forms.Label labelDownloadInfo;
  }
}
