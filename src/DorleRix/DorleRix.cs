/*
 * Drives login, settings and background uploads from one form. The constructor reads the saved XML
 * record; when IsLogin is "1" and CheckLoginState returns true, it fills the scan roots, and the
 * form hides itself on Shown. Login and Save write ED-encrypted settings through CoreProvider.
 * Save, like a hidden start, ends in HideWindow, which starts or wakes ScanLoop. The UI and the
 * scan thread share ContentType.IsWindowOpen, set on every visibility change, and
 * ContentType.SubRoots; no upload is started while the form is shown.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DorleRix.Enumerator;
using DorleRix.Model;
using FennoLio.Data;
using FennoLio.Model;
using PrireLix;

namespace DorleRix
{
    /// <summary>
    /// The main window: the login screen, the settings screen and the tray icon. CoreProvider
    /// writes the upload status into noImageToolStripMenuItem. While the window is hidden a
    /// background thread scans the chosen folder, at once and then every minute.
    /// </summary>
    public partial class DorleRix : Form
    {
        /// <summary>
        /// Used from the UI thread for login and settings and from the scan thread for UploadImg;
        /// the scan thread starts an upload only while the form is hidden.
        /// </summary>
        private readonly CoreProvider core = new CoreProvider();
        private readonly EncryptDecrypt ED = new EncryptDecrypt();
        /// <summary>
        /// Starts unsignaled. Each Set ends the scan thread's current one-minute wait. A Set made
        /// while a scan is running is kept, so the next WaitOne returns at once.
        /// </summary>
        private readonly AutoResetEvent scanNow = new AutoResetEvent(false);
        /// <summary>
        /// Null until the first HideWindow and set from then on, so later hides only signal
        /// scanNow.
        /// </summary>
        private Thread scanThread;
        /// <summary>
        /// Fixed in the constructor but acted on in DorleRix_Shown, since Application.Run makes the
        /// form visible after construction and would undo an earlier Hide.
        /// </summary>
        private readonly bool startHidden;

        public DorleRix()
        {
            InitializeComponent();
            // Items are the enum names as strings, because ShowSettings selects the saved
            // SynchFrom string and btnSave_Click stores the selection back as a string; enum
            // values would never match it.
            cmbSynchFrom.Items.AddRange(new object[] { DriveSelection.MyDrive.ToString(), DriveSelection.MyFolder.ToString() });
            XML objXml = core.XMlFileData();
            // The && skips CheckLoginState unless the record has IsLogin "1".
            startHidden = objXml.IsLogin == "1" && core.CheckLoginState();
            if (startHidden)
            {
                FillSubRoots(objXml);
            }
        }

        #region Screens
        private void ShowLogin()
        {
            settingsPanel.Visible = false;
            loginPanel.Visible = true;
            txtPassword.Clear();
        }

        /// <summary>
        /// Shows the saved settings, with the account's frames loaded from the service.
        /// </summary>
        private void ShowSettings()
        {
            XML objXml = core.XMlFileData();
            cmbSynchFrom.SelectedItem = objXml.SynchFrom;
            txtFolder.Text = objXml.UploadImagePath;
            // The flag is inverted: "0" means subfolders are included, matching btnSave_Click,
            // which writes "0" for a checked box.
            chkSubFolders.Checked = objXml.FolderSubFolder == "0";
            chkSync.Checked = objXml.Synchronize == "true";
            // Frames are requested from the service on each ShowSettings call, that is, each time
            // the settings screen is opened.
            var frames = core.LoadFrames(Urls.FrameList, ContentType.FormUrlEncoded, Verb.POST.ToString());
            // Cleared first so that opening the screen again does not add the frames twice.
            cmbFrame.Items.Clear();
            // The box holds FrameList objects shown by their Frame_Name (its DisplayMember), so
            // btnSave_Click can cast SelectedItem back.
            cmbFrame.Items.AddRange(frames.ToArray());
            // When no loaded frame has the saved FramesId, FirstOrDefault gives null and the box
            // is left without a selection.
            cmbFrame.SelectedItem = frames.FirstOrDefault(f => f.FramesId == objXml.FramesId);
            loginPanel.Visible = false;
            settingsPanel.Visible = true;
        }

        /// <summary>
        /// Hides the window and has the scan thread run now; the thread is started the first time.
        /// </summary>
        private void HideWindow()
        {
            // Hide comes first: it raises VisibleChanged, which sets IsWindowOpen to false.
            // Otherwise the started or woken thread would skip its scan and wait another minute.
            Hide();
            if (scanThread == null)
            {
                scanThread = new Thread(ScanLoop) { IsBackground = true };
                scanThread.Start();
            }
            else
            {
                scanNow.Set();
            }
        }

        private void ScanLoop()
        {
            // Ends once the form has been disposed; as a background thread it also does not keep
            // the process alive.
            while (!IsDisposed)
            {
                if (!ContentType.IsWindowOpen)
                {
                    core.UploadImg(this, true);
                }
                // Returns after one minute, or as soon as HideWindow sets scanNow.
                scanNow.WaitOne(60000);
            }
        }

        /// <summary>
        /// The chosen folder is scanned on its own, each of its direct subfolders with its tree.
        /// </summary>
        private static void FillSubRoots(XML objXml)
        {
            // Cleared first, so a folder that no longer exists leaves no roots at all.
            ContentType.SubRoots.Clear();
            if (Directory.Exists(objXml.UploadImagePath))
            {
                ContentType.SubRoots.Add(objXml.UploadImagePath, true);
                foreach (string subFolder in Directory.GetDirectories(objXml.UploadImagePath))
                {
                    // GetDirectories gives each path once, so Add meets no duplicate key. For
                    // example, C:\Pics holding Holiday and Work gives three entries: C:\Pics with
                    // true, and the two subfolders with false.
                    ContentType.SubRoots.Add(subFolder, false);
                }
            }
        }
        #endregion

        #region Events
        private void DorleRix_Shown(object sender, EventArgs e)
        {
            if (startHidden)
            {
                HideWindow();
            }
        }

        private void DorleRix_VisibleChanged(object sender, EventArgs e)
        {
            // Keeps the shared flag in step with the form for Show, Hide and the hidden start
            // alike.
            ContentType.IsWindowOpen = Visible;
        }

        internal void btnLogin_Click(object sender, EventArgs e)
        {
            // The email is trimmed; the password is taken as typed.
            LoginModel model = new LoginModel { UserName = txtEmail.Text.Trim(), Password = txtPassword.Text };
            LoginResponse response = core.getLoginState(Urls.LoginUrl, new NameValueCollection(), new LoginRequest { email = model.UserName, password = model.Password });
            if (response.Status)
            {
                lblLoginMessage.Text = "";
                // Each value is encrypted with ED before it is stored, except the empty strings,
                // the Pictures path and the literal "0", which are passed as plain text.
                core.SaveXML(ED.Encrypt(model.UserName), ED.Encrypt(model.Password), ED.Encrypt(DateTime.Now.ToString()), ED.Encrypt("true"), ED.Encrypt(response.secretToken), ED.Encrypt(response.fullName), ED.Encrypt(DriveSelection.MyFolder.ToString()), "", "", ED.Encrypt(response.Status.ToString()), "", Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "0");
                ShowSettings();
            }
            else
            {
                // Falls back to a fixed text when the service gives no message.
                lblLoginMessage.Text = string.IsNullOrEmpty(response.Message) ? "Login failed. Please try again." : response.Message;
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            folderBrowserDialog.SelectedPath = txtFolder.Text;
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                txtFolder.Text = folderBrowserDialog.SelectedPath;
            }
        }

        internal void btnSave_Click(object sender, EventArgs e)
        {
            // SelectedItem is null when no frame is chosen, and frame?. then passes null to
            // Encrypt for both the name and the id.
            FrameList frame = cmbFrame.SelectedItem as FrameList;
            // Convert.ToString turns a missing selection into an empty string.
            core.UpdateSynchXML(ED.Encrypt(Convert.ToString(cmbSynchFrom.SelectedItem)));
            core.UpdatePathXML(ED.Encrypt(txtFolder.Text));
            core.UpdateFolderSubFolder(chkSubFolders.Checked ? "0" : "1");
            core.UpdateFrame(ED.Encrypt(frame?.Frame_Name));
            core.UpdateFrameId(ED.Encrypt(frame?.FramesId));
            core.UpdateXML(ED.Encrypt(chkSync.Checked ? "true" : "false"));
            // The record is read again after the updates so that the roots follow the folder just
            // saved.
            FillSubRoots(core.XMlFileData());
            // Hiding starts or wakes the scan thread, so the new settings are scanned at once.
            HideWindow();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The saved IsLogin flag picks the screen: settings when it is "1", the login form
            // otherwise.
            if (core.XMlFileData().IsLogin == "1")
            {
                ShowSettings();
            }
            else
            {
                ShowLogin();
            }
            // Show raises VisibleChanged, which keeps the scan thread from starting uploads while
            // the window stays open.
            Show();
            Activate();
        }

        internal void logOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the flag is written here. The scan thread keeps running but starts no upload
            // while the shown window keeps IsWindowOpen true.
            core.UpdateIsLogin("0");
            ShowLogin();
            Show();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
        #endregion
    }
}
