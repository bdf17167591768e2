/*
 * Checks CoreProvider's login, frame list and upload pipeline against the processes that the
 * shared StandIns fixture starts. Each test saves settings with SignIn, writes files under the
 * temporary Photos folder, calls one CoreProvider method, and then inspects the bucket's keys and
 * the output lines that arrived after a count taken just before the call. Reading only the lines
 * past that count keeps output from earlier tests out of each check. Tests run one at a time,
 * because the assembly attribute in AppDataFolder turns off parallel runs and the ContentType
 * settings they change are static.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using FennoLio.Data;
using FennoLio.Model;
using PrireLix;
using Xunit;

namespace DorleRix.Tests
{
    /// <summary>
    /// Login, frames and the upload pipeline through CoreProvider, against the stand-ins.
    /// </summary>
    [Collection("stand-ins")]
    public class ServiceTests : AppDataFolder
    {
        private readonly StandIns standIns;
        private readonly CoreProvider core = new CoreProvider();
        private readonly EncryptDecrypt ed = new EncryptDecrypt();

        public ServiceTests(StandIns standIns)
        {
            this.standIns = standIns;
            // SubRoots is static, and each test's Photos path holds a new GUID, so the entries
            // from the previous test must go before this test's two roots are added.
            ContentType.SubRoots.Clear();
            ContentType.SubRoots.Add(Photos, true);
            ContentType.SubRoots.Add(Path.Combine(Photos, "sub"), false);
        }

        /// <summary>
        /// Logs in to the stand-in and saves the settings as the login screen does, with frame 101.
        /// </summary>
        private void SignIn(string synchronize = "true")
        {
            // The token and full name come from the login response; each field is encrypted before
            // SaveXML except the last three, which pass as plain text and read back unchanged
            // (SettingsTests reads UploadImagePath and FolderSubFolder from those positions).
            LoginResponse login = core.getLoginState(Urls.LoginUrl, new NameValueCollection(), new LoginRequest { email = StandIns.Email, password = StandIns.Password });
            core.SaveXML(ed.Encrypt(StandIns.Email), ed.Encrypt(StandIns.Password), ed.Encrypt(DateTime.Now.ToString()), ed.Encrypt(synchronize), ed.Encrypt(login.secretToken), ed.Encrypt(login.fullName), ed.Encrypt("MyFolder"), ed.Encrypt("Living room"), ed.Encrypt("101"), ed.Encrypt("True"), "", Photos, "0");
        }

        private void Photo(string relativePath)
        {
            // The content is the 16 bytes of a new Guid, so no two test files have the same
            // content.
            File.WriteAllBytes(Path.Combine(Photos, relativePath), Guid.NewGuid().ToByteArray());
        }

        private List<string> Notes(int skip, string path)
        {
            // Keeps the lines after the first skip whose text contains path anywhere, so a path
            // can be an endpoint name such as "/login" or "sharePhotosS3Direct".
            return standIns.Lines(skip).Where(l => l.Contains(path)).ToList();
        }

        [Fact]
        public void LoginAnswersByThePassword()
        {
            LoginResponse right = core.getLoginState(Urls.LoginUrl, new NameValueCollection(), new LoginRequest { email = StandIns.Email, password = StandIns.Password });
            LoginResponse wrong = core.getLoginState(Urls.LoginUrl, new NameValueCollection(), new LoginRequest { email = StandIns.Email, password = "nope" });

            Assert.True(right.Status);
            Assert.Equal("Demo User", right.fullName);
            Assert.False(string.IsNullOrEmpty(right.secretToken));
            Assert.False(wrong.Status);
            Assert.Equal("Invalid email or password", wrong.Message);

            // After a good save the check passes; after the stored password is replaced with an
            // encrypted wrong one it fails.
            SignIn();
            Assert.True(core.CheckLoginState());
            core.UpdateXMLPassword(ed.Encrypt("nope"));
            Assert.False(core.CheckLoginState());
            // With the user name emptied, the check must fail without any "/login" line appearing
            // after this count.
            int seen = standIns.Lines().Count;
            core.UpdateXMLUserName("");
            Assert.False(core.CheckLoginState());
            Assert.Empty(Notes(seen, "/login"));
        }

        [Fact]
        public void LoadFramesListsTheAccountsFrames()
        {
            SignIn();
            List<FrameList> frames = core.LoadFrames(Urls.FrameList, ContentType.FormUrlEncoded, "POST");

            // The frames must arrive in this order, with their names and ids paired by position.
            Assert.Equal(new[] { "Living room", "Kitchen" }, frames.Select(f => f.Frame_Name));
            Assert.Equal(new[] { "101", "102" }, frames.Select(f => f.FramesId));
            Assert.Equal("0", frames[1].FrameRemainingCapacity);
        }

        [Fact]
        public void UploadSendsEachNewPhotoOnceAndNothingElse()
        {
            SignIn();
            Photo("a.jpg");
            // Three files are written but only two new keys are expected, so the one ending in
            // ".txt" must not be sent.
            Photo("notes.jpg.txt");
            Photo(Path.Combine("sub", "b.png"));
            int seen = standIns.Lines().Count;
            List<string> keysBefore = standIns.BucketKeys();

            core.UploadImg();

            List<string> newKeys = standIns.BucketKeys().Except(keysBefore).ToList();
            // Field 4 of each space-split share line must match the set of new bucket keys, so the
            // log names exactly the objects that appeared.
            List<string> shared = Notes(seen, "sharePhotosS3Direct").Select(l => l.Split(' ')[4]).ToList();
            Assert.Equal(2, newKeys.Count);
            Assert.Equal(newKeys.OrderBy(k => k), shared.OrderBy(k => k));
            Assert.All(Notes(seen, "sharePhotosS3Direct"), l => Assert.EndsWith("to frame 101", l));

            seen = standIns.Lines().Count;
            core.UploadImg();
            // A second pass with no new files must not even request a batch list.
            Assert.Empty(Notes(seen, "getBatchIdAndImagesList"));

            // The folder and file name passed here form the key "sub/plain.jpg".
            Assert.True(AmazonUploader.sendMyFileToS3(DataFile("plain.jpg"), ContentType.bucketName, "sub", "plain.jpg"));
            Assert.Contains("sub/plain.jpg", standIns.BucketKeys());
        }

        [Fact]
        public void APhotoThatFailsToReachS3IsReportedAndTriedAgain()
        {
            SignIn();
            Photo("a.jpg");
            Photo(Path.Combine("sub", "b.jpg"));
            int seen = standIns.Lines().Count;
            // Only "dorlerix-bucket" was created on the S3 server, so every upload fails; the
            // finally block restores the name for the tests that follow.
            ContentType.bucketName = "missing-bucket";
            try
            {
                core.UploadImg();
                // Two photos give two failure reports per pass, so four after the second pass
                // shows that failed files are tried again rather than dropped.
                Assert.Equal(2, Notes(seen, "markFileStatusAsFailed").Count);
                core.UploadImg();
                Assert.Equal(4, Notes(seen, "markFileStatusAsFailed").Count);
                Assert.Empty(Notes(seen, "sharePhotosS3Direct"));
            }
            finally
            {
                ContentType.bucketName = "dorlerix-bucket";
            }
        }

        [Fact]
        public void TurningSyncOnResumesAWaitingScan()
        {
            // Saving with synchronize "false" makes the scan wait instead of sending.
            SignIn("false");
            Photo("a.jpg");
            Photo("b.jpg");
            int seen = standIns.Lines().Count;
            // A background thread keeps a scan that never ends from holding the test process open.
            var scan = new System.Threading.Thread(() => core.UploadImg()) { IsBackground = true };
            scan.Start();

            // The two-second pause lets the scan reach its waiting state before synchronize is
            // switched to "true".
            System.Threading.Thread.Sleep(2000);
            core.UpdateXML(ed.Encrypt("true"));

            // Join returns false if the scan has not finished within 150 seconds, which fails the
            // test.
            Assert.True(scan.Join(TimeSpan.FromSeconds(150)));
            Assert.NotEmpty(Notes(seen, "sharePhotosS3Direct"));
        }

        [Fact]
        public void HttpUploadFilePostsTheFieldsAndTheFile()
        {
            SignIn();
            int seen = standIns.Lines().Count;

            string answer = core.HttpUploadFile(Urls.ImageUpload, DataFile("gps.jpg"), "file", "image/jpeg", new NameValueCollection { { "framesId", "101" } }, "gps.jpg");

            Assert.Contains("\"status\":\"true\"", answer);
            // The logged byte count must equal the file's length, so the whole file has to arrive
            // along with the framesId field.
            Assert.EndsWith("stored gps.jpg (" + new FileInfo(DataFile("gps.jpg")).Length + " bytes) on frame 101", Notes(seen, "sharePhotosDesktop").Single());
        }

        [Fact]
        public void SubFolderRecursionFindsTheRootTwoLevelsDown()
        {
            // From two levels below "sub", the nearest SubRoots entry is "sub"; from AppData,
            // which lies above every root, the result is an empty string.
            Assert.Equal(Path.Combine(Photos, "sub"), core.SubFolderRecursion(Path.Combine(Photos, "sub", "deeper", "deepest")));
            Assert.Equal(string.Empty, core.SubFolderRecursion(AppData));
        }
    }
}
