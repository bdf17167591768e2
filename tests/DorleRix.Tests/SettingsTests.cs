/*
 * Checks CoreProvider methods that need no running service: the encrypted settings file, GPS
 * reading and the retry counter. Each test gets a new AppData folder from AppDataFolder, so every
 * settings test starts without a settings file.
 */
using System.Collections.Generic;
using System.IO;
using PrireLix;
using Xunit;

namespace DorleRix.Tests
{
    public class SettingsTests : AppDataFolder
    {
        private readonly CoreProvider core = new CoreProvider();
        private readonly EncryptDecrypt ed = new EncryptDecrypt();

        [Fact]
        public void SavedSettingsReadBackThroughTheEncryption()
        {
            // The last three arguments go in as plain text and read back as given; the others are
            // encrypted with EncryptDecrypt and come back decrypted.
            core.SaveXML(ed.Encrypt("ann@example.com"), ed.Encrypt("secret"), ed.Encrypt("now"), ed.Encrypt("true"), ed.Encrypt("token-1"), ed.Encrypt("Ann"), ed.Encrypt("MyFolder"), ed.Encrypt("Hall"), ed.Encrypt("101"), ed.Encrypt("True"), "", "/photos", "0");

            // The plain email must not appear anywhere in XMLDB.xml, so the field is stored only
            // in encrypted form.
            Assert.DoesNotContain("ann@example.com", File.ReadAllText(Path.Combine(AppData, "XMLDB.xml")));
            var xml = core.XMlFileData();
            Assert.Equal("ann@example.com", xml.UserName);
            Assert.Equal("secret", xml.Password);
            Assert.Equal("true", xml.Synchronize);
            Assert.Equal("token-1", xml.secretToken);
            Assert.Equal("/photos", xml.UploadImagePath);
            Assert.Equal("MyFolder", xml.SynchFrom);
            Assert.Equal("101", xml.FramesId);
            Assert.Equal("1", xml.IsLogin);
            Assert.Equal("0", xml.FolderSubFolder);
        }

        [Fact]
        public void AnUpdateWriterReplacesOneFieldAndKeepsTheRest()
        {
            // Several fields are left as empty strings here; only the fields asserted below are
            // checked.
            core.SaveXML(ed.Encrypt("ann@example.com"), ed.Encrypt("secret"), "", ed.Encrypt("true"), "", "", "", ed.Encrypt("Hall"), ed.Encrypt("101"), "", "", "/photos", "0");

            // UpdateFrameId takes an encrypted value, while UpdateIsLogin takes the plain "0", and
            // the fields saved before must survive both calls.
            core.UpdateFrameId(ed.Encrypt("202"));
            core.UpdateIsLogin("0");

            var xml = core.XMlFileData();
            Assert.Equal("202", xml.FramesId);
            Assert.Equal("0", xml.IsLogin);
            Assert.Equal("Hall", xml.Frame);
            Assert.Equal("ann@example.com", xml.UserName);
            Assert.Equal("/photos", xml.UploadImagePath);
        }

        [Fact]
        public void NoSettingsFileGivesABlankXml()
        {
            // With nothing saved there is no file, and the fields come back null instead of an
            // exception being thrown.
            var xml = core.XMlFileData();
            Assert.Null(xml.UserName);
            Assert.Null(xml.IsLogin);
        }

        [Fact]
        public void LatLongComesFromTheGpsTagsAndIsNullWithoutThem()
        {
            double[] latLong = core.GetLatLongFromImage(DataFile("gps.jpg"));

            // Compared to six decimal places, because the coordinates are doubles computed from
            // the image's GPS tags.
            Assert.Equal(51.51, latLong[0], 6);
            Assert.Equal(-0.125, latLong[1], 6);
            // plain.jpg has no GPS tags, so the result is null rather than an array.
            Assert.Null(core.GetLatLongFromImage(DataFile("plain.jpg")));
        }

        [Fact]
        public void AddOrUpdateDictionaryEntryRetryCountsEachKeyApart()
        {
            var retries = new Dictionary<string, int>();

            // Each key keeps its own count: the first call for a key gives 1 and the next gives 2,
            // while a new key starts again at 1.
            Assert.Equal(1, core.AddOrUpdateDictionaryEntryRetry(retries, "a.jpg"));
            Assert.Equal(2, core.AddOrUpdateDictionaryEntryRetry(retries, "a.jpg"));
            Assert.Equal(1, core.AddOrUpdateDictionaryEntryRetry(retries, "b.jpg"));
        }
    }
}
