/*
 * Shows a fixed-size About dialog whose labels are filled from AppSettings once the designer code
 * has built them, and whose link opens the home page through Help.ShowHelp. OK is both the accept
 * and the cancel button, so Enter and Escape each close the dialog with DialogResult.OK.
 */
using System.Windows.Forms;

namespace PlaylistExporter.UI
{
	/// <summary>
	/// Help > About: the application name, version, copyright and home page from AppSettings.
	/// </summary>
	public class HelpAboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelApplicationName;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label labelCopyright;
		private System.Windows.Forms.LinkLabel linkLabelHomePage;
		private System.Windows.Forms.Button buttonOK;

		public HelpAboutForm()
		{
			InitializeComponent();

			labelApplicationName.Text = AppSettings.ApplicationName;
			// For example, a Version of 1.2 with revision 34 reads "Version 1.2 (revision 34)".
			labelVersion.Text = "Version " + AppSettings.Version + " (revision " + AppSettings.RevisionNumber + ")";
			labelCopyright.Text = "Copyright (c) " + AppSettings.CopyrightYear + ". All rights reserved.";
			linkLabelHomePage.Text = AppSettings.HomePage;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelApplicationName = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelCopyright = new System.Windows.Forms.Label();
			this.linkLabelHomePage = new System.Windows.Forms.LinkLabel();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelApplicationName
			// 
			this.labelApplicationName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelApplicationName.Location = new System.Drawing.Point(8, 16);
			this.labelApplicationName.Name = "labelApplicationName";
			this.labelApplicationName.Size = new System.Drawing.Size(368, 23);
			this.labelApplicationName.TabIndex = 0;
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(8, 40);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(368, 23);
			this.labelVersion.TabIndex = 1;
			// 
			// labelCopyright
			// 
			this.labelCopyright.Location = new System.Drawing.Point(8, 64);
			this.labelCopyright.Name = "labelCopyright";
			this.labelCopyright.Size = new System.Drawing.Size(368, 23);
			this.labelCopyright.TabIndex = 2;
			// 
			// linkLabelHomePage
			// 
			this.linkLabelHomePage.Location = new System.Drawing.Point(8, 88);
			this.linkLabelHomePage.Name = "linkLabelHomePage";
			this.linkLabelHomePage.Size = new System.Drawing.Size(368, 23);
			this.linkLabelHomePage.TabIndex = 3;
			this.linkLabelHomePage.TabStop = true;
			this.linkLabelHomePage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelHomePage_LinkClicked);
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.SystemColors.Control;
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(296, 120);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(80, 23);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			// 
			// HelpAboutForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(384, 152);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.linkLabelHomePage);
			this.Controls.Add(this.labelCopyright);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelApplicationName);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HelpAboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}
		#endregion

		private void linkLabelHomePage_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Help.ShowHelp(this, AppSettings.HomePage);
		}
	}
}
