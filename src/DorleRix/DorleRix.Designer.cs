namespace DorleRix
{
    partial class DorleRix
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The tray icon is disposed with the form: Mono's NotifyIcon does not join the container
        /// it is given, and one left to its finalizer crashes Mono at exit.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                notifyIcon.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.trayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.noImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.loginPanel = new System.Windows.Forms.Panel();
            this.settingsPanel = new System.Windows.Forms.Panel();
            this.lblEmail = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnLogin = new System.Windows.Forms.Button();
            this.lblLoginMessage = new System.Windows.Forms.Label();
            this.lblSynchFrom = new System.Windows.Forms.Label();
            this.cmbSynchFrom = new System.Windows.Forms.ComboBox();
            this.lblFolder = new System.Windows.Forms.Label();
            this.txtFolder = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.chkSubFolders = new System.Windows.Forms.CheckBox();
            this.lblFrame = new System.Windows.Forms.Label();
            this.cmbFrame = new System.Windows.Forms.ComboBox();
            this.chkSync = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.trayMenu.SuspendLayout();
            this.loginPanel.SuspendLayout();
            this.settingsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.trayMenu;
            this.notifyIcon.Icon = System.Drawing.SystemIcons.Application;
            this.notifyIcon.Text = "DorleRix";
            this.notifyIcon.Visible = true;
            // 
            // trayMenu
            // 
            this.trayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noImageToolStripMenuItem,
            this.openToolStripMenuItem,
            this.logOutToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.trayMenu.Name = "trayMenu";
            // 
            // noImageToolStripMenuItem
            // 
            this.noImageToolStripMenuItem.Name = "noImageToolStripMenuItem";
            this.noImageToolStripMenuItem.Text = "No Image";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // logOutToolStripMenuItem
            // 
            this.logOutToolStripMenuItem.Name = "logOutToolStripMenuItem";
            this.logOutToolStripMenuItem.Text = "Log out";
            this.logOutToolStripMenuItem.Click += new System.EventHandler(this.logOutToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // loginPanel
            // 
            this.loginPanel.Controls.Add(this.lblEmail);
            this.loginPanel.Controls.Add(this.txtEmail);
            this.loginPanel.Controls.Add(this.lblPassword);
            this.loginPanel.Controls.Add(this.txtPassword);
            this.loginPanel.Controls.Add(this.btnLogin);
            this.loginPanel.Controls.Add(this.lblLoginMessage);
            this.loginPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.loginPanel.Name = "loginPanel";
            // 
            // settingsPanel
            // 
            this.settingsPanel.Controls.Add(this.lblSynchFrom);
            this.settingsPanel.Controls.Add(this.cmbSynchFrom);
            this.settingsPanel.Controls.Add(this.lblFolder);
            this.settingsPanel.Controls.Add(this.txtFolder);
            this.settingsPanel.Controls.Add(this.btnBrowse);
            this.settingsPanel.Controls.Add(this.chkSubFolders);
            this.settingsPanel.Controls.Add(this.lblFrame);
            this.settingsPanel.Controls.Add(this.cmbFrame);
            this.settingsPanel.Controls.Add(this.chkSync);
            this.settingsPanel.Controls.Add(this.btnSave);
            this.settingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settingsPanel.Name = "settingsPanel";
            this.settingsPanel.Visible = false;
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(20, 30);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(300, 15);
            this.lblEmail.Text = "Email";
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(20, 50);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(300, 20);
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(20, 85);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(300, 15);
            this.lblPassword.Text = "Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(20, 105);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(300, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(20, 145);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(100, 25);
            this.btnLogin.Text = "Login";
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // lblLoginMessage
            // 
            this.lblLoginMessage.Location = new System.Drawing.Point(20, 185);
            this.lblLoginMessage.Name = "lblLoginMessage";
            this.lblLoginMessage.Size = new System.Drawing.Size(320, 40);
            this.lblLoginMessage.Text = "";
            // 
            // lblSynchFrom
            // 
            this.lblSynchFrom.Location = new System.Drawing.Point(20, 15);
            this.lblSynchFrom.Name = "lblSynchFrom";
            this.lblSynchFrom.Size = new System.Drawing.Size(300, 15);
            this.lblSynchFrom.Text = "Source";
            // 
            // cmbSynchFrom
            // 
            this.cmbSynchFrom.Location = new System.Drawing.Point(20, 35);
            this.cmbSynchFrom.Name = "cmbSynchFrom";
            this.cmbSynchFrom.Size = new System.Drawing.Size(300, 21);
            this.cmbSynchFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // lblFolder
            // 
            this.lblFolder.Location = new System.Drawing.Point(20, 65);
            this.lblFolder.Name = "lblFolder";
            this.lblFolder.Size = new System.Drawing.Size(300, 15);
            this.lblFolder.Text = "Folder";
            // 
            // txtFolder
            // 
            this.txtFolder.Location = new System.Drawing.Point(20, 85);
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.Size = new System.Drawing.Size(220, 20);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(245, 83);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // chkSubFolders
            // 
            this.chkSubFolders.Location = new System.Drawing.Point(20, 115);
            this.chkSubFolders.Name = "chkSubFolders";
            this.chkSubFolders.Size = new System.Drawing.Size(300, 20);
            this.chkSubFolders.Text = "Include subfolders";
            // 
            // lblFrame
            // 
            this.lblFrame.Location = new System.Drawing.Point(20, 145);
            this.lblFrame.Name = "lblFrame";
            this.lblFrame.Size = new System.Drawing.Size(300, 15);
            this.lblFrame.Text = "Frame";
            // 
            // cmbFrame
            // 
            this.cmbFrame.Location = new System.Drawing.Point(20, 165);
            this.cmbFrame.Name = "cmbFrame";
            this.cmbFrame.Size = new System.Drawing.Size(300, 21);
            this.cmbFrame.DisplayMember = "Frame_Name";
            this.cmbFrame.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // chkSync
            // 
            this.chkSync.Location = new System.Drawing.Point(20, 200);
            this.chkSync.Name = "chkSync";
            this.chkSync.Size = new System.Drawing.Size(300, 20);
            this.chkSync.Text = "Sync on";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(20, 235);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 25);
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // DorleRix
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 280);
            this.Controls.Add(this.settingsPanel);
            this.Controls.Add(this.loginPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "DorleRix";
            this.Text = "DorleRix";
            this.Shown += new System.EventHandler(this.DorleRix_Shown);
            this.VisibleChanged += new System.EventHandler(this.DorleRix_VisibleChanged);
            this.trayMenu.ResumeLayout(false);
            this.loginPanel.ResumeLayout(false);
            this.loginPanel.PerformLayout();
            this.settingsPanel.ResumeLayout(false);
            this.settingsPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip trayMenu;
        public System.Windows.Forms.ToolStripMenuItem noImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem logOutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Panel loginPanel;
        private System.Windows.Forms.Panel settingsPanel;
        private System.Windows.Forms.Label lblEmail;
        internal System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.Label lblPassword;
        internal System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button btnLogin;
        internal System.Windows.Forms.Label lblLoginMessage;
        private System.Windows.Forms.Label lblSynchFrom;
        internal System.Windows.Forms.ComboBox cmbSynchFrom;
        private System.Windows.Forms.Label lblFolder;
        internal System.Windows.Forms.TextBox txtFolder;
        private System.Windows.Forms.Button btnBrowse;
        internal System.Windows.Forms.CheckBox chkSubFolders;
        private System.Windows.Forms.Label lblFrame;
        internal System.Windows.Forms.ComboBox cmbFrame;
        internal System.Windows.Forms.CheckBox chkSync;
        private System.Windows.Forms.Button btnSave;
    }
}
