/*
 * Drives the DorleRix window through its own click handlers, as a user would, against the StandIns
 * processes. The tests use the static flags ContentType.IsWindowOpen and IsRecursionRunning to
 * pause the background scan and to tell when it has finished. Each test then checks the saved
 * settings, SubRoots, the API output and the menu item's text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FennoLio.Data;
using FennoLio.Model;
using PrireLix;
using Xunit;

namespace DorleRix.Tests
{
    /// <summary>
    /// The program's own path, driving the window's handlers (needs an X display).
    /// </summary>
    [Collection("stand-ins")]
    public class WindowTests : AppDataFolder
    {
        private readonly StandIns standIns;
        private readonly CoreProvider core = new CoreProvider();

        public WindowTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        /// <summary>
        /// Logs in, picks the first frame and the photos folder, saves, and waits for the scan
        /// that the hidden window starts.
        /// </summary>
        private void LogInAndSave(DorleRix window)
        {
            window.txtEmail.Text = StandIns.Email;
            window.txtPassword.Text = StandIns.Password;
            window.btnLogin_Click(null, EventArgs.Empty);
            window.cmbFrame.SelectedIndex = 0;
            window.txtFolder.Text = Photos;
            // The window counts as hidden so the scan is not paused, as it is when the window is
            // shown.
            ContentType.IsWindowOpen = false;
            // Set before the save so that the wait below ends only when the flag is cleared again,
            // for up to 60 seconds.
            ContentType.IsRecursionRunning = true;
            window.btnSave_Click(null, EventArgs.Empty);
            Assert.True(SpinWait.SpinUntil(() => !ContentType.IsRecursionRunning, 60000));
        }

        [Fact]
        public void LoggingInAndSavingSendsThePhotosOfTheChosenFolder()
        {
            File.WriteAllBytes(Path.Combine(Photos, "sub", "a.jpg"), Guid.NewGuid().ToByteArray());
            int seen = standIns.Lines().Count;
            using (var window = new DorleRix())
            {
                window.txtEmail.Text = StandIns.Email;
                window.txtPassword.Text = "nope";
                window.btnLogin_Click(null, EventArgs.Empty);
                // A wrong password leaves the service's message in the login label.
                Assert.Equal("Invalid email or password", window.lblLoginMessage.Text);

                LogInAndSave(window);
                Assert.Contains("a.jpg", window.noImageToolStripMenuItem.Text);
            }

            XML xml = core.XMlFileData();
            // Picking frame index 0 stores "Living room" and "101"; the other values are what the
            // save writes with no further input.
            Assert.Equal(new[] { StandIns.Email, Photos, "Living room", "101", "true", "0", "MyFolder", "1" },
                new[] { xml.UserName, xml.UploadImagePath, xml.Frame, xml.FramesId, xml.Synchronize, xml.FolderSubFolder, xml.SynchFrom, xml.IsLogin });
            // This class never sets SubRoots itself, so these two entries come from the save.
            Assert.Equal(new Dictionary<string, bool> { { Photos, true }, { Path.Combine(Photos, "sub"), false } }, ContentType.SubRoots);
            // Exactly one share line must appear, and it must name frame 101.
            Assert.Single(standIns.Lines(seen), l => l.Contains("sharePhotosS3Direct 200 shared") && l.EndsWith("to frame 101"));
        }

        [Fact]
        public void AShownWindowPausesTheScanUntilItIsHiddenAgain()
        {
            using (var window = new DorleRix())
            {
                LogInAndSave(window);
                File.WriteAllBytes(Path.Combine(Photos, "b.jpg"), Guid.NewGuid().ToByteArray());
                int seen = standIns.Lines().Count;
                // Showing the window sets IsWindowOpen, and while it is set UploadImg makes no
                // batch request.
                window.Show();
                Assert.True(ContentType.IsWindowOpen);

                core.UploadImg(window);
                Assert.DoesNotContain(standIns.Lines(seen), l => l.Contains("getBatchIdAndImagesList"));

                ContentType.IsRecursionRunning = true;
                // Saving hides the window and clears IsWindowOpen, so the paused scan goes on and
                // sends b.jpg.
                window.btnSave_Click(null, EventArgs.Empty);
                Assert.False(ContentType.IsWindowOpen);
                Assert.True(SpinWait.SpinUntil(() => !ContentType.IsRecursionRunning, 60000));
                Assert.Single(standIns.Lines(seen), l => l.Contains("sharePhotosS3Direct 200 shared"));
                Assert.Contains("b.jpg", window.noImageToolStripMenuItem.Text);
            }
        }

        [Fact]
        public void ASavedLoginStartsHiddenAndSendsWithNoClick()
        {
            using (var window = new DorleRix())
            {
                // The first window only saves the login and the folder, and is disposed before the
                // new photo is written.
                LogInAndSave(window);
            }
            File.WriteAllBytes(Path.Combine(Photos, "sub", "c.jpg"), Guid.NewGuid().ToByteArray());
            int seen = standIns.Lines().Count;
            using (var window = new DorleRix())
            {
                ContentType.IsRecursionRunning = true;
                window.Show();
                // DoEvents lets the shown window's queued handlers run, which hide it again and
                // start the scan without any click.
                Application.DoEvents();

                Assert.False(window.Visible);
                Assert.True(SpinWait.SpinUntil(() => !ContentType.IsRecursionRunning, 60000));
                Assert.Single(standIns.Lines(seen), l => l.Contains("sharePhotosS3Direct 200 shared"));
                Assert.Contains("c.jpg", window.noImageToolStripMenuItem.Text);
            }
        }

        [Fact]
        public void LoggingOutStopsTheUpload()
        {
            using (var window = new DorleRix())
            {
                LogInAndSave(window);
                window.logOutToolStripMenuItem_Click(null, EventArgs.Empty);
                // IsWindowOpen is cleared so that only the logout can be what stops the scan; the
                // settings then hold IsLogin "0" and no batch is requested.
                ContentType.IsWindowOpen = false;
                File.WriteAllBytes(Path.Combine(Photos, "a.jpg"), Guid.NewGuid().ToByteArray());
                int seen = standIns.Lines().Count;

                core.UploadImg();

                Assert.Equal("0", core.XMlFileData().IsLogin);
                Assert.DoesNotContain(standIns.Lines(seen), l => l.Contains("getBatchIdAndImagesList"));
            }
        }
    }
}
