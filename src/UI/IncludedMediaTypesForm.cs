/*
 * Lets the user edit the file extensions kept in AppConfig.Extensions, one per line in a multiline
 * text box. OK cleans up the lines and saves them only if at least one remains, then closes the
 * dialog; Cancel closes without saving.
 */
using System.Collections;
using System.Windows.Forms;

namespace PlaylistExporter.UI
{
	/// <summary>
	/// Options > Included media file types: edits AppConfig.Extensions, one extension a line.
	/// </summary>
	public class IncludedMediaTypesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelExtensions;
		private System.Windows.Forms.TextBox textBoxExtensions;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public IncludedMediaTypesForm()
		{
			InitializeComponent();

			textBoxExtensions.Lines = AppConfig.Extensions;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelExtensions = new System.Windows.Forms.Label();
			this.textBoxExtensions = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelExtensions
			// 
			this.labelExtensions.Location = new System.Drawing.Point(8, 16);
			this.labelExtensions.Name = "labelExtensions";
			this.labelExtensions.Size = new System.Drawing.Size(272, 23);
			this.labelExtensions.TabIndex = 0;
			this.labelExtensions.Text = "File types to include in playlists, one a line:";
			// 
			// textBoxExtensions
			// 
			this.textBoxExtensions.AcceptsReturn = true;
			this.textBoxExtensions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxExtensions.Location = new System.Drawing.Point(8, 40);
			this.textBoxExtensions.Multiline = true;
			this.textBoxExtensions.Name = "textBoxExtensions";
			this.textBoxExtensions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxExtensions.Size = new System.Drawing.Size(272, 112);
			this.textBoxExtensions.TabIndex = 1;
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.SystemColors.Control;
			this.buttonOK.Location = new System.Drawing.Point(112, 160);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(80, 23);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(200, 160);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(80, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// IncludedMediaTypesForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(288, 192);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxExtensions);
			this.Controls.Add(this.labelExtensions);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "IncludedMediaTypesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Included media file types";
			this.ResumeLayout(false);
		}
		#endregion

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Path.GetExtension returns the extension with its dot, so a missing dot is added.
			ArrayList extensions = new ArrayList();
			foreach (string line in textBoxExtensions.Lines)
			{
				// For example, " m4a " trims to "m4a" and becomes ".m4a"; blank lines are dropped,
				// and duplicates are kept as typed.
				string extension = line.Trim();
				if (extension.Length == 0) continue;
				if (!extension.StartsWith(".")) extension = "." + extension;
				extensions.Add(extension);
			}

			// A box with only blank lines keeps the dialog open and leaves AppConfig unchanged.
			if (extensions.Count == 0)
			{
				MessageBox.Show(this, "At least one file type is needed.", "Included media file types");
				return;
			}

			AppConfig.Extensions = (string[]) extensions.ToArray(typeof(string));
			this.Close();
		}
	}
}
