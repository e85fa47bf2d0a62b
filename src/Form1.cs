/*
 * Provides the main window of a tool that writes playlist files into a folder the user picks. It
 * stores that choice through AppConfig and hands the export to PlaylistExportManager with a
 * callback that writes progress into the status bar. At construction the form loads the saved
 * folder and asks the licensing manager in AppSettings whether a valid serial is present, then
 * shows or hides the purchase controls to match. Purchase and manual activation rerun that same
 * check afterward. Other handlers open the folder in the shell, launch or look up a media server
 * executable at a fixed path, and show option and about dialogs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace PlaylistExporter
{
	public class Form1 : System.Windows.Forms.Form
	{
        /// <summary>
        /// Set by the constructor once InitializeComponent has run, so Instance is null until the
        /// first Form1 is built and refers to the most recently built one after that.
        /// </summary>
        private static Form1 s_instance = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxPlaylistFolder;
		private System.Windows.Forms.Button buttonChangePlaylistFolder;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button buttonCreatePlaylists;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label labelNotes;
		private System.ComponentModel.IContainer components;
        System.Windows.Forms.MainMenu mainMenu1;
        System.Windows.Forms.MenuItem menuItem1;
        System.Windows.Forms.MenuItem menuItemHelpAbout;
        private System.Windows.Forms.Button buttonBuyNow;
        private System.Windows.Forms.Label labelTrialVersion;
        private System.Windows.Forms.Label labelTrialVersionNote;
        private System.Windows.Forms.MenuItem menuItemHelpCheckForUpdates;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItemHelpBuyNow;
        private System.Windows.Forms.MenuItem menuItemHelpActivate;
        private System.Windows.Forms.MenuItem menuItemHelpHomePage;
        private System.Windows.Forms.LinkLabel linkLabelPlaylistFolder;
        private System.Windows.Forms.LinkLabel linkLabelStep1a;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItemOptionsIncludedFileTypes;

        /// <summary>
        /// Starts true, so the form runs in trial mode unless
        /// CheckTrialAndUpdateTrialActiveControls finds a serial that validates; a failed engine
        /// load or an empty serial leaves it unchanged.
        /// </summary>
        private bool bIsTrialVersion = true;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();

            // Assigned after InitializeComponent so that code reaching the form through Instance
            // sees fully built controls.
            s_instance = this;

            // setup form
            textBoxPlaylistFolder.Text = AppConfig.PlaylistFolder;
            labelNotes.Text = "-By default, only MP3 files will be included in playlists.\r\n"
                + "-You may need to restart the Tivo Server to see new playlists on your Tivo.\r\n"
                + "-If your Tivo says 'This folder contains no playable music.', then your playlist folder needs to contain at least one MP3 file.";

            buttonBuyNow.Image = ESellerate.ESellerateManager.GetBuyNowImage();

            // set up trial controls
            CheckTrialAndUpdateTrialActiveControls();

            // setup tool tips on icons
            toolTip1.SetToolTip(this.linkLabelPlaylistFolder, "Open Playlist Folder");
            // The tooltip wording is decided once here from whether the executable exists at the
            // fixed path; it is not refreshed if that changes while the form is open.
            if (IsTivoDesktopInstalled())
                toolTip1.SetToolTip(this.linkLabelStep1a, "Launch Tivo Desktop");
            else
                toolTip1.SetToolTip(this.linkLabelStep1a, "Download Tivo Desktop");
		}

        public static Form1 Instance
        {
            get { return s_instance; }
        }
        public bool IsTrialVersion { get {return bIsTrialVersion;}  }
	    
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    // components owns toolTip1, which was created with this container, so
                    // disposing it also frees the tooltip.
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
            this.textBoxPlaylistFolder = new System.Windows.Forms.TextBox();
            this.buttonChangePlaylistFolder = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonCreatePlaylists = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.labelNotes = new System.Windows.Forms.Label();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemHelpBuyNow = new System.Windows.Forms.MenuItem();
            this.menuItemHelpActivate = new System.Windows.Forms.MenuItem();
            this.menuItemHelpCheckForUpdates = new System.Windows.Forms.MenuItem();
            this.menuItemHelpHomePage = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItemHelpAbout = new System.Windows.Forms.MenuItem();
            this.labelTrialVersion = new System.Windows.Forms.Label();
            this.labelTrialVersionNote = new System.Windows.Forms.Label();
            this.buttonBuyNow = new System.Windows.Forms.Button();
            this.linkLabelPlaylistFolder = new System.Windows.Forms.LinkLabel();
            this.linkLabelStep1a = new System.Windows.Forms.LinkLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemOptionsIncludedFileTypes = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // textBoxPlaylistFolder
            // 
            this.textBoxPlaylistFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            this.textBoxPlaylistFolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxPlaylistFolder.Location = new System.Drawing.Point(104, 40);
            this.textBoxPlaylistFolder.Name = "textBoxPlaylistFolder";
            this.textBoxPlaylistFolder.ReadOnly = true;
            this.textBoxPlaylistFolder.Size = new System.Drawing.Size(320, 21);
            this.textBoxPlaylistFolder.TabIndex = 1;
            this.textBoxPlaylistFolder.Text = "";
            // 
            // buttonChangePlaylistFolder
            // 
            this.buttonChangePlaylistFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonChangePlaylistFolder.BackColor = System.Drawing.SystemColors.Control;
            this.buttonChangePlaylistFolder.Location = new System.Drawing.Point(432, 40);
            this.buttonChangePlaylistFolder.Name = "buttonChangePlaylistFolder";
            this.buttonChangePlaylistFolder.Size = new System.Drawing.Size(22, 20);
            this.buttonChangePlaylistFolder.TabIndex = 2;
            this.buttonChangePlaylistFolder.Text = "...";
            this.buttonChangePlaylistFolder.Click += new System.EventHandler(this.buttonChangePlaylistFolder_Click);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label2.Location = new System.Drawing.Point(8, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(448, 23);
            this.label2.TabIndex = 3;
            this.label2.Text = "Step 1. Select your playlist folder. All playlists will be created here.";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label3.Location = new System.Drawing.Point(88, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(368, 23);
            this.label3.TabIndex = 4;
            this.label3.Text = " Make sure the above folder is shared out in Tivo Desktop.";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label4.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label4.Location = new System.Drawing.Point(8, 112);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(448, 23);
            this.label4.TabIndex = 5;
            this.label4.Text = "Step 2. Click the \"Create Playlists\" button to generate your playlists.";
            // 
            // buttonCreatePlaylists
            // 
            this.buttonCreatePlaylists.BackColor = System.Drawing.SystemColors.Control;
            this.buttonCreatePlaylists.Location = new System.Drawing.Point(24, 136);
            this.buttonCreatePlaylists.Name = "buttonCreatePlaylists";
            this.buttonCreatePlaylists.Size = new System.Drawing.Size(136, 23);
            this.buttonCreatePlaylists.TabIndex = 6;
            this.buttonCreatePlaylists.Text = "Create Playlists";
            this.buttonCreatePlaylists.Click += new System.EventHandler(this.buttonCreatePlaylists_Click);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label5.Location = new System.Drawing.Point(8, 208);
            this.label5.Name = "label5";
            this.label5.TabIndex = 7;
            this.label5.Text = "Notes:";
            // 
            // labelNotes
            // 
            this.labelNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelNotes.Location = new System.Drawing.Point(8, 232);
            this.labelNotes.Name = "labelNotes";
            this.labelNotes.Size = new System.Drawing.Size(456, 72);
            this.labelNotes.TabIndex = 8;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.menuItem2,
                        this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.menuItemHelpBuyNow,
                        this.menuItemHelpActivate,
                        this.menuItemHelpCheckForUpdates,
                        this.menuItemHelpHomePage,
                        this.menuItem3,
                        this.menuItemHelpAbout});
            this.menuItem1.Text = "&Help";
            // 
            // menuItemHelpBuyNow
            // 
            this.menuItemHelpBuyNow.Index = 0;
            this.menuItemHelpBuyNow.Text = "Buy Now...";
            this.menuItemHelpBuyNow.Click += new System.EventHandler(this.menuItemHelpBuyNow_Click);
            // 
            // menuItemHelpActivate
            // 
            this.menuItemHelpActivate.Index = 1;
            this.menuItemHelpActivate.Text = "Activate manually...";
            this.menuItemHelpActivate.Click += new System.EventHandler(this.menuItemHelpActivate_Click);
            // 
            // menuItemHelpCheckForUpdates
            // 
            this.menuItemHelpCheckForUpdates.Index = 2;
            this.menuItemHelpCheckForUpdates.Text = "Check for updates...";
            this.menuItemHelpCheckForUpdates.Click += new System.EventHandler(this.menuItemHelpCheckForUpdates_Click);
            // 
            // menuItemHelpHomePage
            // 
            this.menuItemHelpHomePage.Index = 3;
            this.menuItemHelpHomePage.Text = "Welmetia Home Page...";
            this.menuItemHelpHomePage.Click += new System.EventHandler(this.menuItemHelpHomePage_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 4;
            this.menuItem3.Text = "-";
            // 
            // menuItemHelpAbout
            // 
            this.menuItemHelpAbout.Index = 5;
            this.menuItemHelpAbout.Text = "&About Welmetia Playlist Exporter...";
            this.menuItemHelpAbout.Click += new System.EventHandler(this.menuItemHelpAbout_Click);
            // 
            // labelTrialVersion
            // 
            this.labelTrialVersion.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelTrialVersion.Location = new System.Drawing.Point(184, 136);
            this.labelTrialVersion.Name = "labelTrialVersion";
            this.labelTrialVersion.Size = new System.Drawing.Size(120, 23);
            this.labelTrialVersion.TabIndex = 9;
            this.labelTrialVersion.Text = "TRIAL VERSION:";
            this.labelTrialVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelTrialVersionNote
            // 
            this.labelTrialVersionNote.Location = new System.Drawing.Point(184, 160);
            this.labelTrialVersionNote.Name = "labelTrialVersionNote";
            this.labelTrialVersionNote.Size = new System.Drawing.Size(152, 56);
            this.labelTrialVersionNote.TabIndex = 10;
            this.labelTrialVersionNote.Text = "Limited to 5 songs per playlist. Click \"Buy It Now\" to unlock full version.";
            // 
            // buttonBuyNow
            // 
            this.buttonBuyNow.BackColor = System.Drawing.SystemColors.Control;
            this.buttonBuyNow.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.buttonBuyNow.Location = new System.Drawing.Point(336, 136);
            this.buttonBuyNow.Name = "buttonBuyNow";
            this.buttonBuyNow.Size = new System.Drawing.Size(124, 64);
            this.buttonBuyNow.TabIndex = 11;
            this.buttonBuyNow.Click += new System.EventHandler(this.buttonBuyNow_Click);
            // 
            // linkLabelPlaylistFolder
            // 
            this.linkLabelPlaylistFolder.Location = new System.Drawing.Point(8, 40);
            this.linkLabelPlaylistFolder.Name = "linkLabelPlaylistFolder";
            this.linkLabelPlaylistFolder.Size = new System.Drawing.Size(96, 23);
            this.linkLabelPlaylistFolder.TabIndex = 12;
            this.linkLabelPlaylistFolder.TabStop = true;
            this.linkLabelPlaylistFolder.Text = "Playlist Folder";
            this.linkLabelPlaylistFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelPlaylistFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPlaylistFolder_LinkClicked);
            // 
            // linkLabelStep1a
            // 
            this.linkLabelStep1a.Location = new System.Drawing.Point(24, 72);
            this.linkLabelStep1a.Name = "linkLabelStep1a";
            this.linkLabelStep1a.Size = new System.Drawing.Size(64, 23);
            this.linkLabelStep1a.TabIndex = 13;
            this.linkLabelStep1a.TabStop = true;
            this.linkLabelStep1a.Text = "Step 1a.";
            this.linkLabelStep1a.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.linkLabelStep1a.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelStep1a_LinkClicked);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 312);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(472, 22);
            this.statusBar.TabIndex = 14;
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 0;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.menuItemOptionsIncludedFileTypes});
            this.menuItem2.Text = "&Options";
            // 
            // menuItemOptionsIncludedFileTypes
            // 
            this.menuItemOptionsIncludedFileTypes.Index = 0;
            this.menuItemOptionsIncludedFileTypes.Text = "Included media file types";
            this.menuItemOptionsIncludedFileTypes.Click += new System.EventHandler(this.menuItemOptionsIncludedFileTypes_Click);
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(472, 334);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.linkLabelStep1a);
            this.Controls.Add(this.linkLabelPlaylistFolder);
            this.Controls.Add(this.buttonBuyNow);
            this.Controls.Add(this.labelTrialVersionNote);
            this.Controls.Add(this.labelTrialVersion);
            this.Controls.Add(this.labelNotes);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.buttonCreatePlaylists);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonChangePlaylistFolder);
            this.Controls.Add(this.textBoxPlaylistFolder);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
            this.MinimumSize = new System.Drawing.Size(480, 368);
            this.Name = "Form1";
            this.Text = "Welmetia Playlist Exporter - iTunes-to-Tivo M3U";
            this.ResumeLayout(false);

        }
		#endregion

        #region Main entry point
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() 
        {
			// Application.Run blocks until this form closes; the single-threaded apartment
			// attribute on Main is what Windows Forms dialogs such as the folder browser require.
			Application.Run(new Form1());
		}
        #endregion

        /// <summary>
        /// Only a nonempty serial that validates clears the trial flag, and a serial that fails
        /// validation sets it back to true. Afterward the five purchase-related controls are shown
        /// in trial mode and hidden otherwise, so calling this again after a purchase or activation
        /// updates the window in place.
        /// </summary>
        private void CheckTrialAndUpdateTrialActiveControls()
        {
            if( AppSettings.ESellerateManager.CheckInstall() )
            {
                string strSerialNumber = AppSettings.ESellerateManager.SerialNumber;
                if( strSerialNumber != null && strSerialNumber.Length > 0 )
                {
                    if( AppSettings.ESellerateManager.Validate() )
                        bIsTrialVersion = false;
                    else
                        bIsTrialVersion = true;
                }
            }
            else
            {
                // On this path the flag keeps its previous value, so a form that starts this way
                // stays in trial mode.
                MessageBox.Show( this, "Unable to load eSellerate purchase engine.", "Error");
            }

          
            // show trial controls only in trial mode
            if( bIsTrialVersion == false)
            {
                menuItemHelpBuyNow.Visible = false;
                menuItemHelpActivate.Visible = false;
                buttonBuyNow.Visible = false;
                labelTrialVersion.Visible = false;
                labelTrialVersionNote.Visible = false;
            }
            else
            {
                menuItemHelpBuyNow.Visible = true;
                menuItemHelpActivate.Visible = true;
                buttonBuyNow.Visible = true;
                labelTrialVersion.Visible = true;
                labelTrialVersionNote.Visible = true;
            }
        }

        /// <summary>
        /// Passed to the export as a PlaylistExportStatusUpdate delegate; it sets the status bar
        /// text directly, so it must run on the UI thread.
        /// </summary>
        private void SetStatusBarText(string str)
        {
            statusBar.Text = str;
        }

        private void buttonCreatePlaylists_Click(object sender, System.EventArgs e)
        {
            // The export runs synchronously on the UI thread. The wait cursor and the disabled
            // button cover its whole duration, and the finally block restores both even if
            // CreatePlaylists throws.
            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                buttonCreatePlaylists.Enabled = false;
                PlaylistExportManager.CreatePlaylists( this, textBoxPlaylistFolder.Text, new PlaylistExportStatusUpdate(this.SetStatusBarText) );
            }
            finally
            {
                this.Cursor = oldCursor;
                buttonCreatePlaylists.Enabled = true;
            }
        }

        private void buttonChangePlaylistFolder_Click(object sender, System.EventArgs e)
        {
            FolderBrowser folderBrowser = new FolderBrowser();
            // Each click makes a new FolderBrowser, so a cancelled dialog returns an empty
            // SelectedPath. The check below ignores it, leaving the current folder and the saved
            // setting unchanged.
            string strPath = folderBrowser.SelectFolder("Select Playlist Folder");
            if( strPath != null && strPath.Length > 0 )
            {
                textBoxPlaylistFolder.Text = strPath;
                // Saving through AppConfig is what makes this folder the one the constructor loads
                // on the next start.
                AppConfig.PlaylistFolder = strPath; // store the new default path
            }
        }

        private void menuItemHelpAbout_Click(object sender, System.EventArgs e)
        {
            PlaylistExporter.UI.HelpAboutForm helpAboutForm = new PlaylistExporter.UI.HelpAboutForm();
            helpAboutForm.ShowDialog();
        }

        private void buttonBuyNow_Click(object sender, System.EventArgs e)
        {
            ProcessPurchase();
        }

        private void menuItemHelpCheckForUpdates_Click(object sender, System.EventArgs e)
        {
            if( AppSettings.ESellerateManager.CheckInstall() )
            {
                AppSettings.ESellerateManager.CheckForUpdate();
            }
            else
            {
                MessageBox.Show( this, "Unable to load eSellerate engine.", "Error");
            }
        }

        private void menuItemHelpBuyNow_Click(object sender, System.EventArgs e)
        {
            ProcessPurchase();
        }

        /// <summary>
        /// Shared by the Buy Now button and the menu item. After Purchase returns, the trial check
        /// reruns, so a completed purchase hides the trial controls at once.
        /// </summary>
        private void ProcessPurchase()
        {
            if( AppSettings.ESellerateManager.CheckInstall() )
            {
                AppSettings.ESellerateManager.Purchase();
                CheckTrialAndUpdateTrialActiveControls();
            }
            else
            {
                MessageBox.Show( this, "Unable to load eSellerate purchase engine.", "Error");
            }
        }

        private void menuItemHelpActivate_Click(object sender, System.EventArgs e)
        {
            ESellerate.UI.ManualActivationForm form = new ESellerate.UI.ManualActivationForm();
            form.SetESellerateManager( AppSettings.ESellerateManager);
            // ShowDialog blocks until the activation form closes, so the check that follows sees
            // any serial entered there.
            form.ShowDialog();

            // check if ESellerate got installed properly
            if( AppSettings.ESellerateManager.CheckInstall() )
                CheckTrialAndUpdateTrialActiveControls();
            else
                MessageBox.Show( this, "Unable to load eSellerate purchase engine.", "Error");
        }

        private void menuItemHelpHomePage_Click(object sender, System.EventArgs e)
        {
            Help.ShowHelp(this, AppSettings.HomePage);
        }

        private void linkLabelPlaylistFolder_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            string strPlaylistFolder = textBoxPlaylistFolder.Text;
            if (Directory.Exists(strPlaylistFolder))
            {
                // Shell execute with the "explore" verb opens the folder in a file browser window;
                // a folder path cannot be started without shell execute.
                ProcessStartInfo ps = new ProcessStartInfo(strPlaylistFolder);
                ps.UseShellExecute = true;
                ps.Verb = "explore";
                Process.Start(ps);
            }
            else
            {
                // Only informs the user; nothing in this handler creates the folder.
                MessageBox.Show( this, "The playlist folder does not exist yet:\r\n" + strPlaylistFolder, "Playlist folder will be created");
            }
        }

        private void linkLabelStep1a_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // The same literal path appears in IsTivoDesktopInstalled, so both must change
            // together. When the file is missing, the download page is shown instead.
            string strExePath = @"C:\Program Files\TiVo\Desktop\TiVoDesktop.exe";
            if (File.Exists(strExePath))
            {
                Process.Start(strExePath);
            }
            else
            {
                Help.ShowHelp(this, @"http://www.tivo.com/desktop");
            }
        }

        private bool IsTivoDesktopInstalled()
        {
            string strExePath = @"C:\Program Files\TiVo\Desktop\TiVoDesktop.exe";
            if (File.Exists(strExePath))
            {
                return true;
            }

            return false;
        }

        private void menuItemOptionsIncludedFileTypes_Click(object sender, System.EventArgs e)
        {
            PlaylistExporter.UI.IncludedMediaTypesForm form = new PlaylistExporter.UI.IncludedMediaTypesForm();
            // Shown modally with this form as owner; nothing here reads back what the dialog
            // changed.
            form.ShowDialog(this);

        }
	}

    /// <summary>
    /// Wraps FolderBrowserDialog; Mono leaves FolderNameEditor's nested FolderBrowser unimplemented
    /// and its ShowDialog throws.
    /// </summary>
    public class FolderBrowser
    {
        private System.Windows.Forms.FolderBrowserDialog folderBrowser;

        public FolderBrowser()
        {
            folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
        }

        /// <summary>
        /// Blocks in ShowDialog and returns SelectedPath whatever the dialog result, so callers
        /// treat an empty string as no selection.
        /// </summary>
        public string SelectFolder( string caption )
        {
            folderBrowser.Description = caption;
            folderBrowser.ShowDialog();
            return folderBrowser.SelectedPath;
        }

        /// <summary>
        /// The wrapped dialog is released only when the garbage collector finalizes this object,
        /// since the class has no Dispose method of its own.
        /// </summary>
        ~FolderBrowser()
        {
            folderBrowser.Dispose();
        }
    }
}
