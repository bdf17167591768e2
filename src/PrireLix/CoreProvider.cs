/*
 * Keeps the client's settings in an XML file, talks to the photo service over HTTP, and uploads
 * image files found in watched folders. Most settings pass through XMlFileData, which decrypts
 * eleven of the fields, and through the Update methods, each of which rewrites one element of the
 * same file. An upload pass runs UploadImg, then InternalRecursionProcess over the folder list,
 * Recursion for each folder and UploadFile for each file; UploadFile asks for a batch id, sends
 * the file to S3, then either reports the failure or shares the photo, and RecordResult stores the
 * result in the Image_Url table and the log. A file is skipped whenever a row with its path, frame
 * id, token and SHA-256 hash exists, so that table is what stops repeat uploads. Static flags on
 * FennoLio.Data.ContentType, such as IsWindowOpen, PathWhenWindowOpend and the frame-full flags,
 * are shared with the rest of the program and decide when a pass pauses, resumes or uploads
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FennoLio.Model;
using System.Xml;
using System.IO;
using DorleRix;
using DorleRix.Enumerator;
using FennoLio.Data;

using System.Net;
using Newtonsoft.Json;

using System.Collections.Specialized;
using Newtonsoft.Json.Linq;
using DorleRix.Model;
using System.Data.OleDb;
using System.Data;
using PrireLix;
using System.Security.Cryptography;
using System.Threading;
using Amazon.S3;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Drawing.Imaging;


using System.Drawing;
using ExifLib;
namespace PrireLix
{
    public class CoreProvider
    {
        /// <summary>
        /// Shared by XMlFileData, which decrypts eleven of the settings with it, and by SaveXML,
        /// which encrypts only the folder path with it. Each CoreProvider owns its own instance.
        /// </summary>
        private EncryptDecrypt ED = new EncryptDecrypt();
        /// <summary>
        /// Sends one multipart POST with image metadata, fixed tags and any listed files, and
        /// returns the reply's status text. Every exception, from building the request to reading
        /// the reply, returns FennoLio.Data.ContentType.ServerError instead, so callers get that
        /// value rather than an exception. The caller's values collection is changed in place.
        /// </summary>
        private string sendHttpRequest(string url, NameValueCollection values, NameValueCollection files = null, string framesId = "0", string FileName = "",string FilePath="", string latitude = "", string longitude = "", string pic_created="", string pic_modi="")
        {
            // Read first for the token header and for the sender name in imageTags. XMlFileData
            // catches its own failures, so a missing settings file gives an empty object here
            // rather than an exception.
            XML objXml = XMlFileData();
            try
            {
                // NameValueCollection.Add does not throw on a key that is already present; it
                // joins the new value to the old one with a comma, so a caller that already filled
                // one of these keys sends the combined text.
                values.Add("imageLati", latitude);
                values.Add("imageLogi", longitude);
                values.Add("picture_taken_date", pic_created);
            }
            catch (Exception ex)
            {
                values.Add("picture_taken_date", "");
            }
            try
            {
                values.Add("picture_modified_date", pic_modi);
            }
            catch (Exception ex)
            {
                values.Add("picture_modified_date", "");
            }
            try
            {
                values.Add("secretToken", objXml.secretToken);
                values.Add("framesId", framesId);
                values.Add("imageTags", "sender:" + objXml.fullName + ",origin:windows");
                values.Add("imageuploadedType", "client");
                values.Add("imagelocation", "");
                values.Add("title", FileName);

                // The boundary is the current tick count written in hex after a run of dashes, so
                // each call gets a fresh marker; for example, a tick count of 255 would give the
                // dashes followed by "ff".
                string boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");

                // Each part opens with CRLF, two dashes, the boundary and CRLF. The trailer adds
                // two dashes after the boundary, which closes the multipart body, so it is written
                // once, after all parts.
                byte[] boundarybytes = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");
                byte[] trailer = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

                HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(url);
                wr.ContentType = "multipart/form-data; boundary=" + boundary;
                wr.Method = "POST";
                // KeepAlive false asks for the connection to be closed after this reply. The
                // 360000 ms timeout below is six minutes. DefaultCredentials answers any Windows
                // authentication challenge with the current user's account.
                wr.KeepAlive = false;
                wr.Credentials = System.Net.CredentialCache.DefaultCredentials;
                wr.Timeout = 360000;
                // The token goes in a header here and again as the secretToken form field added
                // above.
                wr.Headers.Add("secretToken", objXml.secretToken);
                // Getting the request stream opens the connection; a host that cannot be reached
                // throws here and ends in the catch, which returns ServerError.
                Stream rs = wr.GetRequestStream();

                // Each plain field becomes a Content-Disposition header, a blank line and the
                // value. Example: key "title" with value "a.jpg" is written as the boundary line,
                // then the header with name="title"; then CRLF CRLF and a.jpg.
                string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}";
                foreach (string key in values.Keys)
                {
                    // values[key] returns the comma-joined text when a key was added more than
                    // once, so such a field still goes out as one part.
                    byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(string.Format(formdataTemplate, key, values[key]));
                    rs.Write(boundarybytes, 0, boundarybytes.Length);
                    rs.Write(formitembytes, 0, formitembytes.Length);
                }
                // files maps a form field name to a local path. A path that does not exist is
                // skipped with no part and no error, and the full local path, not just the file
                // name, is sent as the filename.
                if (files != null)
                {
                    foreach (string key in files.Keys)
                    {
                        if (File.Exists(files[key]))
                        {
                            int bytesRead = 0;
                            // The file is copied in 4096-byte chunks so that a large file is not
                            // held in memory whole; Read returns 0 only at the end of the file,
                            // which ends the loop.
                            byte[] buffer = new byte[4096];
                            string header = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n";
                            byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(string.Format(header, key, files[key]));
                            rs.Write(boundarybytes, 0, boundarybytes.Length);
                            rs.Write(headerbytes, 0, headerbytes.Length);
                            using (FileStream fileStream = new FileStream(files[key], FileMode.Open, FileAccess.Read))
                            {
                                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                                {
                                    rs.Write(buffer, 0, bytesRead);
                                }
                                fileStream.Close();
                            }
                        }
                    }
                }
                // Closing the request stream finishes the body; the reply is requested only
                // afterwards, by GetResponse.
                rs.Write(trailer, 0, trailer.Length);
                rs.Close();
                rs = null;

                // GetResponse throws WebException for an HTTP error status, which the outer catch
                // turns into ServerError.
                using (StreamReader reader = new StreamReader(wr.GetResponse().GetResponseStream()))
                {
                    string json = reader.ReadToEnd();
                    // The reply is parsed without a fixed type. Reading a member that the JSON
                    // object lacks through dynamic gives null, which is what the two null checks
                    // below rely on.
                    dynamic item = JsonConvert.DeserializeObject(json);
                    // Both flags change only when the reply has both fields. Otherwise the
                    // previous values stay in force and keep gating Recursion and UploadFile.
                    if (item.IsCapasityFull != null && item.IsFrameDeleted != null)
                    {
                        string isCapasityFull = item.IsCapasityFull;
                        // While either static flag is set, Recursion and UploadFile upload
                        // nothing.
                        FennoLio.Data.ContentType.IsStopedUploadingWhileFrameFull = item.IsCapasityFull;
                        FennoLio.Data.ContentType.IsFrameDeleted = item.IsFrameDeleted;
                    }
                  
                    if (item.status == "false")
                    {

                    }
                    // The status token is returned as text, so callers compare strings such as
                    // "true"; a reply with no status field gives null.
                    return item.status;
                }


            }
            catch (Exception ex)
            {

                // Network errors, bad JSON and server error codes all end here, so the caller
                // cannot tell them apart.
                return FennoLio.Data.ContentType.ServerError;


            }


        }
        /// <summary>
        /// Asks the server for a batch id and the storage target of each listed file. filesList
        /// travels as one form field holding JSON. Any failure, including a body that does not fit
        /// ResponseBatchImages, gives status false, and UploadFile then skips the upload.
        /// </summary>
        private ResponseBatchImages getBatchIDAndImageList(string url, NameValueCollection values, RequestBatchImages objRB)
        {
            XML objXml = XMlFileData();
            try
            {
                // These four fields are added to the caller's collection, so a later request that
                // reuses the same collection sends them again.
                values.Add("frameIds", objRB.frameIds);
                values.Add("albumName", objRB.albumName);
                values.Add("additionalInfo", objRB.additionalInfo);
                // The file list travels as JSON text inside one form field; a list holding one
                // BatchImages becomes a JSON array holding one object.
                values.Add("filesList", JsonConvert.SerializeObject(objRB.filesList));

                string boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");

                byte[] boundarybytes = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");
                byte[] trailer = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

                HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(url);
                wr.ContentType = "multipart/form-data; boundary=" + boundary;
                wr.Method = "POST";
                wr.KeepAlive = false;
                wr.Credentials = System.Net.CredentialCache.DefaultCredentials;
                wr.Timeout = 360000;
                wr.Headers.Add("secretToken", objXml.secretToken);
                Stream rs = wr.GetRequestStream();

                string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}";
                foreach (string key in values.Keys)
                {
                    byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(string.Format(formdataTemplate, key, values[key]));
                    rs.Write(boundarybytes, 0, boundarybytes.Length);
                    rs.Write(formitembytes, 0, formitembytes.Length);
                }
                // This request carries no file parts; the trailer follows straight after the last
                // field.
                rs.Write(trailer, 0, trailer.Length);
                rs.Close();
                rs = null;

                using (StreamReader reader = new StreamReader(wr.GetResponse().GetResponseStream()))
                {
                    string json = reader.ReadToEnd();
                    // A reply of JSON null deserializes to null, and reading item.status then
                    // throws; the catch below turns that into status false as well.
                    var item = JsonConvert.DeserializeObject<ResponseBatchImages>(json);
                    if (item.status == false)
                    {

                    }

                    // On success the caller reads batchId and the first filesList entry, whose
                    // uniqueId and filePath feed the S3 and share steps.
                    return item;
                }



            }
            catch (Exception ex)
            {

                // Callers look only at status, so every kind of failure looks the same to them.
                return new ResponseBatchImages() { status = false };


            }


        }
        /// <summary>
        /// Tells the server which unique file ids failed to reach S3. It returns the reply parsed
        /// as a JSON boolean, or false on any failure. UploadFile does not use the result, so the
        /// file stays unrecorded either way and a later scan tries it again.
        /// </summary>
        private bool reportFailedImageList(string url, NameValueCollection values, List<RequestFailedFile> fileUniqueId)
        {
            XML objXml = XMlFileData();
            try
            {
                // When called from UploadFile, the collection already holds the batch request's
                // fields, so this request sends them too.
                values.Add("fileUniqueId", JsonConvert.SerializeObject(fileUniqueId));

                string boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");

                byte[] boundarybytes = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");
                byte[] trailer = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

                HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(url);
                wr.ContentType = "multipart/form-data; boundary=" + boundary;
                wr.Method = "POST";
                wr.KeepAlive = false;
                wr.Credentials = System.Net.CredentialCache.DefaultCredentials;
                wr.Timeout = 360000;
                wr.Headers.Add("secretToken", objXml.secretToken);
                Stream rs = wr.GetRequestStream();

                string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}";
                foreach (string key in values.Keys)
                {
                    byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(string.Format(formdataTemplate, key, values[key]));
                    rs.Write(boundarybytes, 0, boundarybytes.Length);
                    rs.Write(formitembytes, 0, formitembytes.Length);
                }
                rs.Write(trailer, 0, trailer.Length);
                rs.Close();
                rs = null;

                using (StreamReader reader = new StreamReader(wr.GetResponse().GetResponseStream()))
                {
                    string json = reader.ReadToEnd();
                    // The body must be a bare JSON boolean such as true; an object or plain text
                    // makes parsing throw, and the method returns false.
                    bool isAllMarked = JsonConvert.DeserializeObject<bool>(json);
                    return isAllMarked;
                }



            }
            catch (Exception ex)
            {

                return false;
            }



        }
        /// <summary>
        /// Registers files already stored in S3 so the server shares them to frames. Failure
        /// returns status false, and UploadFile then does not record the file, so
        /// a later scan tries it again.
        /// </summary>
        private ResponsePhotoShare sharePhotosS3Direct(string url, NameValueCollection values, List<RequestPhotoShare> lstRPS)
        {
            XML objXml = XMlFileData();
            try
            {
                // The list is sent as a JSON array in the filesArray field; UploadFile always
                // passes a single entry.
                values.Add("filesArray", JsonConvert.SerializeObject(lstRPS));


                string boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");

                byte[] boundarybytes = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");
                byte[] trailer = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

                HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(url);
                wr.ContentType = "multipart/form-data; boundary=" + boundary;
                wr.Method = "POST";
                wr.KeepAlive = false;
                wr.Credentials = System.Net.CredentialCache.DefaultCredentials;
                wr.Timeout = 360000;
                wr.Headers.Add("secretToken", objXml.secretToken);
                Stream rs = wr.GetRequestStream();

                string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}";
                foreach (string key in values.Keys)
                {
                    byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(string.Format(formdataTemplate, key, values[key]));
                    rs.Write(boundarybytes, 0, boundarybytes.Length);
                    rs.Write(formitembytes, 0, formitembytes.Length);
                }
                rs.Write(trailer, 0, trailer.Length);
                rs.Close();
                rs = null;

                using (StreamReader reader = new StreamReader(wr.GetResponse().GetResponseStream()))
                {
                    string json = reader.ReadToEnd();
                    // As in the batch call, a null body makes item.status throw, and the method
                    // returns status false.
                    var item = JsonConvert.DeserializeObject<ResponsePhotoShare>(json);
                    if (item.status == false)
                    {

                    }

                    return item;
                }



            }
            catch (Exception ex)
            {

                return new ResponsePhotoShare() { status = false };


            }


        }
        /// <summary>
        /// Counts how often a key has been seen and returns the new count. Example: on an empty
        /// dictionary, key "a" returns 1; a second call with "a" stores and returns 2. A null key
        /// makes TryGetValue throw ArgumentNullException, which is not caught.
        /// </summary>
        public int AddOrUpdateDictionaryEntryRetry(Dictionary<string, int> dict, String key)
        {
            int value;
            if (dict.TryGetValue(key, out value))
            {
                dict[key] = value + 1;
                return value + 1;
            }
            else
            {
                dict.Add(key, 1);
                return 1;
            }
        }
        /// <summary>
        /// Each Update method in this class follows this pattern: load XMLDB.xml, delete the named
        /// element under /item if present, save, then append a new element with the given text at
        /// the end of the root and save again. The value is stored exactly as passed; XMlFileData
        /// decrypts ImagePath, so the caller must pass it already encrypted. All errors, such as a
        /// missing file, are swallowed.
        /// </summary>
        public void UpdatePathXML(string UploadImagePath)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                // Only the first matching element is removed; XMlFileData also reads only the
                // first, so one copy stays in effect.
                XmlNode node = document.SelectSingleNode("/item/ImagePath");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    // The removal is saved before the new element is added. If the second save
                    // fails, the file is left without this element, and XMlFileData then stops
                    // reading at it and returns only the fields read before it.
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement ImagePath = document.CreateElement("ImagePath");
                ImagePath.InnerText = UploadImagePath;
                // The new element goes to the end of the root, so the element order in the file
                // shifts after each update; XMlFileData looks elements up by name, so the order
                // does not matter to it.
                document.DocumentElement.AppendChild(ImagePath);
                // Set after loading, this setting affects only how Save writes the document.
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// SynchFrom is decrypted on read and compared in UploadImg with DriveSelection.MyFolder,
        /// so it must be passed encrypted.
        /// </summary>
        public void UpdateSynchXML(string Synch)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/SynchFrom");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement SynchFrom = document.CreateElement("SynchFrom");
                SynchFrom.InnerText = Synch;
                document.DocumentElement.AppendChild(SynchFrom);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// Fetches the account's frames and maps each entry of frames.owner in the JSON reply to a
        /// FrameList. Any failure, including one entry missing one of the four fields, returns an
        /// empty list rather than a partial one, so an empty result can mean either no frames or an
        /// error.
        /// </summary>
        public List<FrameList> LoadFrames(string url, string ContentType, string Verb)
        {
            try
            {
                XML objXml = XMlFileData();
                // This is a process-wide ServicePointManager setting; it stays off for every later
                // request in the program too.
                ServicePointManager.Expect100Continue = false;                
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Method = Verb;
                httpWebRequest.Timeout = 60000;
                httpWebRequest.ContentType = ContentType;
                httpWebRequest.Headers.Add("secretToken", objXml.secretToken);
                // The request body is left empty: the stream is opened and closed at once.
                // HttpWebRequest throws when a GET asks for a request stream, so Verb must allow a
                // body, such as POST, or the catch returns an empty list.
                Stream RequestStream = httpWebRequest.GetRequestStream();
                RequestStream.Close();                
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                string data;
                StreamReader Reader = new StreamReader(httpWebResponse.GetResponseStream());
                data = Reader.ReadToEnd();
                Reader.Close();
                httpWebResponse.Close();
                var lst = new List<FrameList>();
                // Expected shape: an object with a "frames" object whose "owner" member is an
                // array; any other shape makes the casts or the indexers throw.
                JObject joResponse = JObject.Parse(data);
                JObject ojObject = (JObject)joResponse["frames"];
                JArray array = (JArray)ojObject["owner"];
                for (int i = 0; i < array.Count(); i++)
                {
                    FrameList objFL = new FrameList();
                    // ToString gives each token's text; a missing field makes the indexer return
                    // null and ToString throw.
                    objFL.Frame_Name = array[i]["frame_name"].ToString();
                    objFL.FramesId = array[i]["frameId"].ToString();
                    objFL.FrameCapacity = array[i]["frame_total_capacity"].ToString();
                    objFL.FrameRemainingCapacity = array[i]["frame_remaining_capacity"].ToString();
                    lst.Add(objFL);
                }
                return lst;
            }
            catch (Exception exp)
            {
                var lst = new List<FrameList>();
                return lst;
                
            }
        }
        /// <summary>
        /// Frame is decrypted by XMlFileData, so pass an encrypted value.
        /// </summary>
        public void UpdateFrame(string Frame)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/Frame");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement Frames = document.CreateElement("Frame");
                Frames.InnerText = Frame;
                document.DocumentElement.AppendChild(Frames);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// FrameId is decrypted on read and then used as frame_Id in the Image_Url lookups and as
        /// frameIds in uploads, so pass it encrypted; changing it makes files already sent to
        /// another frame count as unsent.
        /// </summary>
        public void UpdateFrameId(string FrameId)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/FrameId");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement FrameIdNode = document.CreateElement("FrameId");
                FrameIdNode.InnerText = FrameId;
                document.DocumentElement.AppendChild(FrameIdNode);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// Status is decrypted on read; pass it encrypted.
        /// </summary>
        public void UpdateStatus(string Status)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/Status");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement StatusNode = document.CreateElement("Status");
                StatusNode.InnerText = Status;
                document.DocumentElement.AppendChild(StatusNode);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// ImageNameList is read back as plain text, without decryption.
        /// </summary>
        public void UpdateImageNameList(string ImageNameList)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/ImageNameList");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement ImageNameLists = document.CreateElement("ImageNameList");
                ImageNameLists.InnerText = ImageNameList;
                document.DocumentElement.AppendChild(ImageNameLists);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// Appends a three-line entry to Log.txt, but only when Status is exactly "true" or "True".
        /// Any other status, including "false" and "false:ImageHashCodeMatched" from RecordResult,
        /// writes nothing and leaves CurrentUploadedImage unchanged. All errors are swallowed.
        /// </summary>
        private void LogFile(string FileName,string Status,string FramesId, bool differ =false)
        {

            try
            {
                if (Status == "true" || Status == "True")
                {
                    string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                    string path = Path.Combine(AppPath, "Log.txt");
                    using (StreamWriter sw = new StreamWriter(path, true))
                    {
                        // In this class differ is true only together with a status that fails the
                        // test above, so every logged success updates CurrentUploadedImage.
                        // Example: "C:\\Pics\\a.jpg" gives "a.jpg".
                        if (!differ)
                        {
                            FennoLio.Data.ContentType.CurrentUploadedImage = FileName.Split('\\').Last();
                        }
                        // Example entry: the local time, " Status:true FrameId:" and the id; then
                        // "*" and the full path; then the row of equals signs, each on its own
                        // line. DateTime.Now is written in the current culture's format.
                        sw.Write(DateTime.Now + " Status:" + Status + " FrameId:" + FramesId);
                        sw.Write(Environment.NewLine);
                        sw.Write("*" + FileName);
                        sw.Write(Environment.NewLine);
                      
                        sw.Write("==============================================");
                        sw.Write(Environment.NewLine);
                        sw.Close();

                    }



                }
            }
            catch (Exception ex)
            {

                
            }
         
        }
        /// <summary>
        /// username is decrypted on read and must be non-empty for Recursion and UploadFile to
        /// upload, so pass it encrypted.
        /// </summary>
        public void UpdateXMLUserName(string Email)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/username");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement username = document.CreateElement("username");
                username.InnerText = Email;
                document.DocumentElement.AppendChild(username);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// password is decrypted on read and sent by CheckLoginState, so pass it encrypted.
        /// </summary>
        public void UpdateXMLPassword(string Password)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/password");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement password = document.CreateElement("password");
                password.InnerText = Password;
                document.DocumentElement.AppendChild(password);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// NewFolderPath is stored and read back as plain text; SaveXML starts it empty.
        /// </summary>
        public void UpdateNewPath(string NewPath)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/NewFolderPath");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement NewFolderPath = document.CreateElement("NewFolderPath");
                NewFolderPath.InnerText = NewPath;
                document.DocumentElement.AppendChild(NewFolderPath);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// MainFolderPath is plain text; SaveXML starts it empty.
        /// </summary>
        public void UpdateMainFolderPath(string NewPath)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/MainFolderPath");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement MainFolderPath = document.CreateElement("MainFolderPath");
                MainFolderPath.InnerText = NewPath;
                document.DocumentElement.AppendChild(MainFolderPath);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// NewImageName is plain text and is read into XML.NewUploadedImageName; SaveXML starts it
        /// empty.
        /// </summary>
        public void UpdateNewPathImagName(string ImgName)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/NewImageName");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement NewImageName = document.CreateElement("NewImageName");
                NewImageName.InnerText = ImgName;
                document.DocumentElement.AppendChild(NewImageName);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// FrameLoadCount is plain text; SaveXML starts it at "1".
        /// </summary>
        public void UpdateFrameLoadCount(string Count)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/FrameLoadCount");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement FrameLoadCount = document.CreateElement("FrameLoadCount");
                FrameLoadCount.InnerText = Count;
                document.DocumentElement.AppendChild(FrameLoadCount);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// FrameCount is plain text; SaveXML starts it at "0".
        /// </summary>
        public void UpdateFrameCount(string Count)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/FrameCount");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement FrameCount = document.CreateElement("FrameCount");
                FrameCount.InnerText = Count;
                document.DocumentElement.AppendChild(FrameCount);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// UploadingOnOff is plain text. UploadFile sets it to "true" before each attempt.
        /// </summary>
        public void UpdateUploadingOnOff(string UploadingOnOff)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/UploadingOnOff");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement UploadingOnOffNode = document.CreateElement("UploadingOnOff");
                UploadingOnOffNode.InnerText = UploadingOnOff;
                document.DocumentElement.AppendChild(UploadingOnOffNode);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// IsLogin is plain text. UploadImg, Recursion and RecordResult act only when it reads exactly
        /// "1".
        /// </summary>
        public void UpdateIsLogin(string IsLogin)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/IsLogin");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement ILogin = document.CreateElement("IsLogin");
                ILogin.InnerText = IsLogin;
                document.DocumentElement.AppendChild(ILogin);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// FolderSubFolder is plain text; InternalRecursionProcess acts only on "0" or "1", and any
        /// other value makes an upload pass scan nothing.
        /// </summary>
        public void UpdateFolderSubFolder(string FolderSubFolder)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/FolderSubFolder");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement FolderSubFolderNode = document.CreateElement("FolderSubFolder");
                FolderSubFolderNode.InnerText = FolderSubFolder;
                document.DocumentElement.AppendChild(FolderSubFolderNode);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// Plain text; SaveXML starts it at "false".
        /// </summary>
        public void UpdateIsFrameCapacityFull(string IsFrameCapacityFullOut)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/IsFrameCapacityFull");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement IsFrameCapacityFull = document.CreateElement("IsFrameCapacityFull");
                IsFrameCapacityFull.InnerText = IsFrameCapacityFullOut;
                document.DocumentElement.AppendChild(IsFrameCapacityFull);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// Plain text; SaveXML starts it at "false".
        /// </summary>
        public void UpdateOutOfCapacity(string OutOfCapacity)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/OutOfCapacity");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement OutOfCapacityNode = document.CreateElement("OutOfCapacity");
                OutOfCapacityNode.InnerText = OutOfCapacity;
                document.DocumentElement.AppendChild(OutOfCapacityNode);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// Builds the server-side name for a file: a new GUID as 32 hex digits without dashes, an
        /// underscore, the extension, a dot and the extension again. Example: "C:\\Pics\\beach.JPG"
        /// gives the 32 digits followed by "_JPG.JPG"; a name with no dot, "C:\\Pics\\notes", ends
        /// in "_notes.notes". Case is kept. UploadFile computes it once per attempt and uses the
        /// same value for the batch request, the S3 key and the share request.
        /// </summary>
        private string RenameFile(string file)
        {
            try
            {
                // Guid.NewGuid gives each call a different name, so a retry of the same file goes
                // to a new key.
                string filename = Guid.NewGuid().ToString().Replace("-", string.Empty);
                string contentType = file.Split('\\').Last().Split('.').Last();
                return filename + "_" + contentType + "." + contentType;
            }
            catch (Exception ex)
            {
                // Reached only when file is null, where the split throws; that null is returned as
                // is.
                return file;
            }
        }
        #region Web Request Provide
        /// <summary>
        /// Posts Parameters as the raw request body and maps the JSON reply's status, secretToken,
        /// message and fullName onto a LoginResponse. Nothing is sent unless the text before the
        /// first '&amp;' is longer than six characters; otherwise the fresh LoginResponse comes
        /// back with no fields set. An exception keeps any fields set so far and adds the
        /// unavailable message.
        /// </summary>
        public FennoLio.Model.LoginResponse HttpPostData(string url, string ContentType, string Verb, string Parameters)
        {
            LoginResponse objRes = new LoginResponse();
            try
            {
                if (Parameters.Split('&')[0].Count() > 6)
                {
                    ServicePointManager.Expect100Continue = false;

                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                    httpWebRequest.Method = Verb;
                    // 60-second timeout, shorter than the six minutes used by the multipart
                    // requests.
                    httpWebRequest.Timeout = 60000;
                    httpWebRequest.ContentType = ContentType;
                    Stream RequestStream = httpWebRequest.GetRequestStream();
                    byte[] Buffer = System.Text.Encoding.UTF8.GetBytes(Parameters);
                    RequestStream.Write(Buffer, 0, Buffer.Length);
                    RequestStream.Close();
                    HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    string data;
                    StreamReader Reader = new StreamReader(httpWebResponse.GetResponseStream());
                    data = Reader.ReadToEnd();
                    Reader.Close();
                    httpWebResponse.Close();
                    // Parsed as dynamic; each assignment below converts its token to the
                    // property's type at run time, and a token that cannot convert throws into the
                    // catch.
                    dynamic item = JsonConvert.DeserializeObject(data);

                    objRes.Status = item.status;
                    objRes.secretToken = item.secretToken;
                    objRes.Message = item.message;
                    objRes.fullName = item.fullName;
                    

                }
                return objRes;
            }
            catch (Exception)
            {
                // The same message is used for every failure, including a reply that could not be
                // parsed.
                objRes.Message = "The DorleRix server is currently unavilable. Please try again later, or contact customer service.";
                return objRes;
            }
        }
        /// <summary>
        /// Sends email and password as multipart form fields, together with any fields already in
        /// values, and deserializes the reply into LoginResponse. The current settings' token goes
        /// in a header even before login. Any failure returns a LoginResponse with Status false.
        /// </summary>
        public FennoLio.Model.LoginResponse getLoginState(string url, System.Collections.Specialized.NameValueCollection values, LoginRequest objLR)
        {
            XML objXml = XMlFileData();
            try
            {
                values.Add("email", objLR.email);
                values.Add("password", objLR.password);


                string boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");

                byte[] boundarybytes = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");
                byte[] trailer = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

                HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(url);
                wr.ContentType = "multipart/form-data; boundary=" + boundary;
                wr.Method = "POST";
                wr.KeepAlive = false;
                wr.Credentials = System.Net.CredentialCache.DefaultCredentials;
                wr.Timeout = 360000;
                wr.Headers.Add("secretToken", objXml.secretToken);
                Stream rs = wr.GetRequestStream();

                string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}";
                foreach (string key in values.Keys)
                {
                    byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(string.Format(formdataTemplate, key, values[key]));
                    rs.Write(boundarybytes, 0, boundarybytes.Length);
                    rs.Write(formitembytes, 0, formitembytes.Length);
                }
                rs.Write(trailer, 0, trailer.Length);
                rs.Close();
                rs = null;

                using (StreamReader reader = new StreamReader(wr.GetResponse().GetResponseStream()))
                {
                    string json = reader.ReadToEnd();
                    // A reply that does not fit LoginResponse throws, and the catch returns Status
                    // false.
                    var item = JsonConvert.DeserializeObject<LoginResponse>(json);
                    if (item.Status==false)
                    {

                    }

                    return item;
                }



            }
            catch (Exception ex)
            {

                return new LoginResponse() { Status = false };


            }
        }
        /// <summary>
        /// Writes a fresh XMLDB.xml and replaces the whole file. Only FolderPath is encrypted here.
        /// Email, Password, Time, SynchronizeOnOff, secretToken, fullName, SynchFrom, frame, frameId
        /// and Status are stored as passed, but XMlFileData decrypts them, so callers must pass
        /// them encrypted. Every other flag is reset to its starting value, and errors are
        /// swallowed.
        /// </summary>
        public void SaveXML(string Email, string Password, string Time, string SynchronizeOnOff, string secretToken, string fullName, string SynchFrom, string frame, string frameId, string Status, string ImageNameList, string FolderPath,string FolderSubFolder)
        {
            try
            {
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                XmlDocument document = new XmlDocument();
                // The email is pasted into markup text, so it must be valid XML content; a value
                // containing "<" or "&" makes LoadXml throw, and the file is then not written at
                // all. The other values go through InnerText, which escapes them.
                document.LoadXml("<item>" + "<username>" + Email + "</username>" + "</item>");
                XmlElement password = document.CreateElement("password");
                password.InnerText = Password;
                document.DocumentElement.AppendChild(password);
                XmlElement time = document.CreateElement("time");
                time.InnerText = Time;
                document.DocumentElement.AppendChild(time);
                XmlElement synchronize = document.CreateElement("synchronize");
                synchronize.InnerText = SynchronizeOnOff;
                document.DocumentElement.AppendChild(synchronize);
                XmlElement secretTokenNode = document.CreateElement("secretToken");
                secretTokenNode.InnerText = secretToken;
                document.DocumentElement.AppendChild(secretTokenNode);
                XmlElement ImgPath = document.CreateElement("ImagePath");
                // ImagePath is encrypted here, while UpdatePathXML stores its argument unchanged;
                // both are decrypted on read.
                ImgPath.InnerText = ED.Encrypt(FolderPath);
                document.DocumentElement.AppendChild(ImgPath);
                XmlElement fName = document.CreateElement("FullName");
                fName.InnerText = fullName;
                document.DocumentElement.AppendChild(fName);
                XmlElement synchFrom = document.CreateElement("SynchFrom");
                synchFrom.InnerText = SynchFrom;
                document.DocumentElement.AppendChild(synchFrom);
                XmlElement Frames = document.CreateElement("Frame");
                Frames.InnerText = frame;
                document.DocumentElement.AppendChild(Frames);
                XmlElement FramesId = document.CreateElement("FrameId");
                FramesId.InnerText = frameId;
                document.DocumentElement.AppendChild(FramesId);
                XmlElement StatusNode = document.CreateElement("Status");
                StatusNode.InnerText = Status;
                document.DocumentElement.AppendChild(StatusNode);
                XmlElement ImageNameLists = document.CreateElement("ImageNameList");
                ImageNameLists.InnerText = ImageNameList;
                document.DocumentElement.AppendChild(ImageNameLists);
                // From here the elements get starting values whatever the old file held: empty
                // paths and names, counters "1" and "0", uploading "false", logged in "1" and both
                // capacity flags "false".
                XmlElement NewFolderPath = document.CreateElement("NewFolderPath");
                NewFolderPath.InnerText = "";
                document.DocumentElement.AppendChild(NewFolderPath);
                XmlElement MainFolderPath = document.CreateElement("MainFolderPath");
                MainFolderPath.InnerText = "";
                document.DocumentElement.AppendChild(MainFolderPath);
                XmlElement IsCongratulationScreenOpen = document.CreateElement("IsCongratulationScreenOpen");
                IsCongratulationScreenOpen.InnerText = "0";
                document.DocumentElement.AppendChild(IsCongratulationScreenOpen);
                XmlElement NewImageName = document.CreateElement("NewImageName");
                NewImageName.InnerText = "";
                document.DocumentElement.AppendChild(NewImageName);
                XmlElement FrameLoadCount = document.CreateElement("FrameLoadCount");
                FrameLoadCount.InnerText = "1";
                document.DocumentElement.AppendChild(FrameLoadCount);
                XmlElement FrameCount = document.CreateElement("FrameCount");
                FrameCount.InnerText = "0";
                document.DocumentElement.AppendChild(FrameCount);
                XmlElement UploadingOnOff = document.CreateElement("UploadingOnOff");
                UploadingOnOff.InnerText = "false";
                document.DocumentElement.AppendChild(UploadingOnOff);
                XmlElement IsLogin = document.CreateElement("IsLogin");
                // Saving the settings marks the user as logged in, which is what UploadImg,
                // Recursion and RecordResult check.
                IsLogin.InnerText = "1";
                document.DocumentElement.AppendChild(IsLogin);
                XmlElement FolderSubFolderNode = document.CreateElement("FolderSubFolder");
                FolderSubFolderNode.InnerText = FolderSubFolder;
                document.DocumentElement.AppendChild(FolderSubFolderNode);
                XmlElement IsFrameCapacityFull = document.CreateElement("IsFrameCapacityFull");
                IsFrameCapacityFull.InnerText = "false";
                document.DocumentElement.AppendChild(IsFrameCapacityFull);
                XmlElement OutOfCapacity = document.CreateElement("OutOfCapacity");
                OutOfCapacity.InnerText = "false";
                document.DocumentElement.AppendChild(OutOfCapacity);

                document.PreserveWhitespace = true;
                // Save replaces the whole file, so any element not written above, and any value
                // set earlier by an Update method, is lost.
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch (Exception ex)
            {
            }
        }
        private void CopyFileToGAC(string NewPath)
        {
        }
        /// <summary>
        /// synchronize is decrypted on read and compared with "true" and "false" in Recursion and
        /// UploadFile, so pass it encrypted.
        /// </summary>
        public void UpdateXML(string SynchronizeOnOff)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/synchronize");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement synchronize = document.CreateElement("synchronize");
                synchronize.InnerText = SynchronizeOnOff;
                document.DocumentElement.AppendChild(synchronize);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// Logs in again with the stored, decrypted credentials and returns the server's Status, or
        /// false on any exception. An empty stored username gives the first segment "email=", six
        /// characters, so HttpPostData sends nothing and returns its untouched LoginResponse.
        /// </summary>
        public bool CheckLoginState()
        {
            try
            {
                XML objXml = XMlFileData();
                var parameters = "email=" + objXml.UserName + "&password=" + objXml.Password;
                LoginResponse Response = HttpPostData(FennoLio.Data.Urls.LoginUrl, FennoLio.Data.ContentType.FormUrlEncoded, Verb.POST.ToString(), parameters);
                return Response.Status;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Reads every setting from XMLDB.xml into one XML object. Eleven fields, from username
        /// through Status, are decrypted; the other twelve are copied as plain text. Any failure
        /// returns the object as filled so far, so callers get defaults instead of an exception.
        /// </summary>
        public FennoLio.Model.XML XMlFileData()
        {
            XML objXml = new XML();
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                string path = Path.Combine(AppPath, "XMLDB.xml");
                // A missing file makes Load throw before the existence check below, so the catch
                // returns an empty object.
                document.Load(path);

                if (File.Exists(path))
                {
                    // "/item" is an absolute path, so it matches the root only when the root is
                    // named item, and the loop then runs once. Any other root name yields no nodes
                    // and an empty object.
                    XmlNodeList node = document.DocumentElement.SelectNodes("/item");

                    foreach (XmlNode nd in node)
                    {
                        // Fields are read in this order, and SelectSingleNode gives null for an
                        // absent element, whose InnerText then throws. Example: a file lacking
                        // FrameCount returns every field up to FrameLoadCount filled, while
                        // FrameCount and the five fields after it keep their defaults.
                        objXml.UserName = ED.Decrypt(nd.SelectSingleNode("username").InnerText);
                        objXml.Password = ED.Decrypt(nd.SelectSingleNode("password").InnerText); ;
                        objXml.Time = ED.Decrypt(nd.SelectSingleNode("time").InnerText);
                        objXml.Synchronize = ED.Decrypt(nd.SelectSingleNode("synchronize").InnerText); ;
                        objXml.secretToken = ED.Decrypt(nd.SelectSingleNode("secretToken").InnerText);
                        objXml.UploadImagePath = ED.Decrypt(nd.SelectSingleNode("ImagePath").InnerText);
                        objXml.fullName = ED.Decrypt(nd.SelectSingleNode("FullName").InnerText);
                        objXml.SynchFrom = ED.Decrypt(nd.SelectSingleNode("SynchFrom").InnerText);
                        objXml.Frame = ED.Decrypt(nd.SelectSingleNode("Frame").InnerText);
                        objXml.FramesId = ED.Decrypt(nd.SelectSingleNode("FrameId").InnerText);
                        objXml.Status = ED.Decrypt(nd.SelectSingleNode("Status").InnerText);
                        // From here the values are copied without decryption, matching the Update
                        // methods that store them as plain text.
                        objXml.ImgLst = nd.SelectSingleNode("ImageNameList").InnerText;
                        objXml.NewFolderPath = nd.SelectSingleNode("NewFolderPath").InnerText;
                        objXml.MainFolderPath = nd.SelectSingleNode("MainFolderPath").InnerText;
                        objXml.IsCongratulationScreenOpen = nd.SelectSingleNode("IsCongratulationScreenOpen").InnerText;
                        objXml.NewUploadedImageName = nd.SelectSingleNode("NewImageName").InnerText;
                        objXml.FrameLoadCount = nd.SelectSingleNode("FrameLoadCount").InnerText;
                        objXml.FrameCount = nd.SelectSingleNode("FrameCount").InnerText;
                        objXml.UpdateUploadingOnOff = nd.SelectSingleNode("UploadingOnOff").InnerText;
                        objXml.IsLogin = nd.SelectSingleNode("IsLogin").InnerText; 
                        objXml.FolderSubFolder = nd.SelectSingleNode("FolderSubFolder").InnerText;
                        objXml.IsFrameCapacityFull = nd.SelectSingleNode("IsFrameCapacityFull").InnerText;
                        objXml.OutOfCapacity = nd.SelectSingleNode("OutOfCapacity").InnerText;
                    }

                }

                return objXml;
            }

            catch
            {
                return objXml;
            }
        }
        #endregion

        #region Upload
        /// <summary>
        /// Runs one upload pass over the watched folders and then over any folders queued in
        /// TempSubRoots. frm, when given, receives progress text; IsRestart asks to resume from the
        /// folder stored in PathWhenWindowOpend. IsRecursionRunning and the "Complete" status are
        /// reset only when the user is logged in and the pass ends without an exception.
        /// </summary>
        public void UploadImg( DorleRix.DorleRix frm=null,bool IsRestart = false)
        {
            try
            {
               

                // Set first so that the rest of the program can see that a pass is under way.
                FennoLio.Data.ContentType.IsRecursionRunning = true;
                XML objXML = XMlFileData();
                string UploadedImgPath = "";
                if (objXML.SynchFrom == DriveSelection.MyFolder.ToString())
                {
                    UploadedImgPath = objXML.UploadImagePath;
                }
                else
                {
                    UploadedImgPath = objXML.UploadImagePath;
                }
                if (!Directory.Exists(UploadedImgPath))
                {
                    UploadedImgPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
                }

                // SubRoots maps each watched folder to a flag used when FolderSubFolder is "1";
                // the pass works on a possibly shortened copy of it.
                var tempSubRoots = FennoLio.Data.ContentType.SubRoots;

                // Resuming, on a restart or while the window is open, starts at the stored folder
                // and skips those before it. Example: keys A, B, C with B stored give lastpos 1
                // and a list of B and C. A stored value that is not a key, such as a file path set
                // by UploadFile, gives -1, and Skip(-1) keeps the whole list. The stored value is
                // then cleared, so the next pass starts from the top.
                if ((IsRestart || FennoLio.Data.ContentType.IsWindowOpen) && !string.IsNullOrEmpty(FennoLio.Data.ContentType.PathWhenWindowOpend))
                {
                    try
                    {
                        var lastpos = FennoLio.Data.ContentType.SubRoots.Select(x => x.Key).ToList().IndexOf(FennoLio.Data.ContentType.PathWhenWindowOpend);
                        // ToDictionary throws on duplicate keys, which cannot arise here because
                        // the keys come from a dictionary.
                        tempSubRoots = FennoLio.Data.ContentType.SubRoots.ToList().Skip(lastpos).ToDictionary(x => x.Key, x => x.Value);
                        FennoLio.Data.ContentType.PathWhenWindowOpend = "";
                    }
                    catch (Exception e)
                    {
                        // Any error while building the shortened list falls back to the full list.
                        tempSubRoots = FennoLio.Data.ContentType.SubRoots;
                    }
                }
                else
                {
                    tempSubRoots = FennoLio.Data.ContentType.SubRoots;
                }

                // Both lists are walked only for a logged-in user; otherwise the method returns
                // with the flags as they were.
                if (objXML.IsLogin == "1")
                {
                    InternalRecursionProcess(tempSubRoots, objXML.UploadImagePath, objXML.FolderSubFolder, frm);

                    if (FennoLio.Data.ContentType.TempSubRoots.Count() > 0)
                    {
                        // TempSubRoots is processed after the main list and then replaced with a
                        // new empty dictionary, so queued folders are not scanned again by the
                        // next pass unless they are queued again.
                        InternalRecursionProcess(FennoLio.Data.ContentType.TempSubRoots, objXML.UploadImagePath, objXML.FolderSubFolder, frm);

                        FennoLio.Data.ContentType.TempSubRoots = new Dictionary<string, bool>();
                    }

                    // Reached only when both lists were walked without an exception escaping.
                    FennoLio.Data.ContentType.IsRecursionRunning = false;
                    FennoLio.Data.ContentType.CurrentUploadedImage = "Complete";

                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Walks the folder list in order. FolderSubFolder is the setting of that name: "0"
        /// scans every entry, "1" only entries whose value is true, and any other value scans
        /// nothing. The entry equal to UploadedImgPath is scanned without subfolders; every other
        /// entry is scanned with them.
        /// </summary>
        private void InternalRecursionProcess(Dictionary<string, bool> Lst, string UploadedImgPath, string FolderSubFolder,DorleRix.DorleRix frm)
        {

            // Lst.Count() is evaluated again on each round.
            for (int i = 0; i < Lst.Count() ; i++)
            {
                // Keys and Values are read at the same index; a dictionary enumerates both in the
                // same order, so they form a matching pair.
                var kvp = new KeyValuePair<string, bool>(Lst.Keys.ElementAt(i), Lst.Values.ElementAt(i));

                // Checked before each folder, so a stop request takes effect at the next folder;
                // Recursion also checks it for each matching file.
                if (FennoLio.Data.ContentType.StopRecursionFuntionImageUpload)
                {
                    break;
                }


                // A real request to the service's base address is made before every folder. When
                // it fails, this folder is stored as the resume point and the rest of the list is
                // skipped, so the next restart begins at this folder.
                bool IsConnected = CheckForInternetConnection();
                if (IsConnected == false)
                {
                    FennoLio.Data.ContentType.IsUploadingImageWithoutNetwork = true;
                    FennoLio.Data.ContentType.PathWhenWindowOpend = kvp.Key;
                    break;
                }

                if (FolderSubFolder == "0")
                {
                    if (!FennoLio.Data.ContentType.IsWindowOpen)
                    {
                        // UploadedImgPath is the stored setting compared as an exact string, so a
                        // different case or a trailing backslash makes the folder count as another
                        // entry and be scanned with subfolders. The false passed here also makes
                        // UploadFile require a closed window.
                        if (UploadedImgPath.Equals(kvp.Key))
                            Recursion(kvp.Key, false, frm);
                        else
                            Recursion(kvp.Key, true, frm);
                    }
                    else
                    {
                        // With the window open, Recursion stores the first folder holding a
                        // matching file as the resume point and returns; this check then ends the
                        // walk at the next entry. Example: the window is open and the first folder
                        // holds a photo, so that folder is stored and the second round breaks
                        // here.
                        if (FennoLio.Data.ContentType.PathWhenWindowOpend != "")
                        {
                            break; 
                        }
                        if (UploadedImgPath.Equals(kvp.Key))
                            Recursion(kvp.Key, false, frm);
                        else
                            Recursion(kvp.Key, true, frm);
                        
                    }
                }
                else if (FolderSubFolder == "1")
                {
                    if (kvp.Value)
                    {
                        if (!FennoLio.Data.ContentType.IsWindowOpen)
                        {
                            if (UploadedImgPath.Equals(kvp.Key))
                                Recursion(kvp.Key, false, frm);
                            else
                                Recursion(kvp.Key, true, frm);

                        }
                        else
                        {
                            if (FennoLio.Data.ContentType.PathWhenWindowOpend != "")
                            {
                                break;
                            }
                            if (UploadedImgPath.Equals(kvp.Key))
                                Recursion(kvp.Key, false, frm);
                            else
                                Recursion(kvp.Key, true, frm);
                            
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Returns the nearest folder above SubFolderPath that is a SubRoots key. When none is, the
        /// walk ends at the drive root, whose parent is null, and an empty string is returned.
        /// </summary>
        public string SubFolderRecursion(string SubFolderPath)
        {
            // Example: SubRoots has "C:\\Pics" and the input is "C:\\Pics\\2020\\May". The parent
            // "C:\\Pics\\2020" is not a key, so the method recurses, and its parent "C:\\Pics" is
            // a key and is returned. Keys are compared as exact, case-sensitive strings, so a
            // trailing backslash or a different case prevents a match.
            try
            {
                string ParentPath = Directory.GetParent(SubFolderPath).ToString();
                var matchCount = FennoLio.Data.ContentType.SubRoots.Where(a => a.Key == ParentPath).Count();
                if (matchCount > 0)
                {
                    return ParentPath;
                }
                else
                {
                    return SubFolderRecursion(ParentPath);
                }


            }
            catch(Exception e)
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns true when a GET to the service's base URL opens a response stream; any
        /// exception, including an HTTP error status, returns false. It is used before each folder
        /// and after a failed upload, so a working network with the service down also counts as
        /// offline.
        /// </summary>
        private static bool CheckForInternetConnection()
        {
            try
            {
                using (var client = new WebClient())
                {
                    using (client.OpenRead(FennoLio.Data.Urls.BaseUrl))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Scans one folder and hands unsent matching files to UploadFile. Settings are re-read for
        /// every file, so toggling sync, logging out or a frame-full flag takes effect between
        /// files.
        /// </summary>
        private void Recursion(string FolderPath, bool IncludeSubFolders, DorleRix.DorleRix frm)
        {
            try
            {

                XML objXml = XMlFileData();
                // A folder that no longer exists ends the scan of it and of its subfolders and
                // sets the status to "Complete".
                if (Directory.Exists(FolderPath) == false)
                {
                    FennoLio.Data.ContentType.CurrentUploadedImage = "Complete";
                    return;
                }
                if (objXml.IsLogin == "1")
                {
                    // One connection serves all files of this folder; on the normal path it is
                    // opened before each lookup and closed again before any upload starts.
                    OleDbConnection connection = msAccessDataProvider.dbConnection();
                    // Lists only files directly in FolderPath. Subfolders are handled after the
                    // loop when IncludeSubFolders is true.
                    string[] files = Directory.GetFiles(FolderPath);
                    // Files directly in the folder are visited in the order GetFiles returns them.
                    for (int i = 0; i < files.Count(); i++)
                    {
                        var file = files[i];

                        // Re-read for every file. The flags checked below and the settings handed
                        // to UploadFile come from this copy, while the lookup uses objXml, which
                        // is read once per folder.
                        XML CurrentSettings = XMlFileData();

                        // The path is lower-cased before matching, so the UploadImageType pattern
                        // must be written in lower case to match, for example, ".JPG" files.
                        if (Regex.IsMatch(file.ToLower(), FennoLio.Data.ContentType.UploadImageType))
                        {
                            if (FennoLio.Data.ContentType.IsWindowOpen)
                            {
                                // The resume path is cleared just before the test, so with the
                                // window open the first matching file always records this folder
                                // as the resume point, sets "Paused" and returns. LogFile with
                                // status "false" writes nothing.
                                FennoLio.Data.ContentType.PathWhenWindowOpend = string.Empty;
                                if (string.IsNullOrEmpty(FennoLio.Data.ContentType.PathWhenWindowOpend))
                                {
                                    FennoLio.Data.ContentType.PathWhenWindowOpend = FolderPath; 
                                    LogFile(file, "false", objXml.FramesId);
                                    FennoLio.Data.ContentType.CurrentUploadedImage = "Paused";
                                    return;
                                }
                            }
                            // A stop request ends the file loop but not the method: the subfolder
                            // walk below still runs, and each subfolder stops again at its first
                            // matching file.
                            if (FennoLio.Data.ContentType.StopRecursionFuntionImageUpload)
                            {
                                break;
                            }
                            try
                            {
                                // All six conditions must hold. A file failing any of them gets no
                                // lookup; only Synchronize "false" makes the thread wait below.
                                if (CurrentSettings.Synchronize == "true" && CurrentSettings.UserName != "" && CurrentSettings.IsLogin == "1" && !FennoLio.Data.ContentType.IsWindowOpen && !FennoLio.Data.ContentType.IsStopedUploadingWhileFrameFull && !FennoLio.Data.ContentType.IsFrameDeleted)
                                {
                                    // The whole file is read to hash it, even when the lookup then
                                    // finds that it was already sent.
                                    string hashOfTheFile = Sha256HashFile(file);

                                    if (connection.State == ConnectionState.Closed) connection.Open();
                                    // A file counts as sent only when path, frame id, token and
                                    // hash all match one row. The same photo is uploaded again for
                                    // another frame, another account or another path. The quote
                                    // replacement must stay identical to the one in RecordResult's
                                    // insert, or lookups never match.
                                    OleDbCommand command = new OleDbCommand("select Id from Image_Url where uRL=? and frame_Id=? and user_Token=? and ImgHashCode=?", connection);
                                    // Single quotes in the path are stored as dashes. OleDb
                                    // placeholders are positional, so the four values must be
                                    // added in the order of the question marks.
                                    command.Parameters.AddWithValue("@uRL", file.Replace("'", "-"));
                                    command.Parameters.AddWithValue("@frame_Id", objXml.FramesId ?? string.Empty);
                                    command.Parameters.AddWithValue("@user_Token", objXml.secretToken ?? string.Empty);
                                    command.Parameters.AddWithValue("@ImgHashCode", hashOfTheFile);
                                    OleDbDataReader objReader = command.ExecuteReader();
                                    // Read returns true when at least one matching row exists; the
                                    // row's values are not used.
                                    bool isRecorded = objReader.Read();
                                    objReader.Close();
                                    connection.Close();

                                    if (isRecorded == false)
                                    {
                                        // The CurrentExecution entry keeps the same file from
                                        // being handled twice at once. Dictionary.Add would throw
                                        // on a second add, and the entry is removed after
                                        // UploadFile returns.
                                        if (FennoLio.Data.ContentType.CurrentExecution.Where(x => x.Key == "Recursion-" + file).Count() > 0)
                                        {
                                            continue;
                                        }
                                        FennoLio.Data.ContentType.CurrentExecution.Add("Recursion-" + file, true);

                                        // IncludeSubFolders is passed on as FromSubFolder, so
                                        // files of the configured upload path, scanned with false,
                                        // also need the window closed inside UploadFile.
                                        UploadFile(file, IncludeSubFolders, CurrentSettings, frm);
                                        // On the last file of the folder, the form's menu item
                                        // shows the current upload status.
                                        if (i == files.Count() - 1)
                                        {
                                            if (frm != null)                                                
                                                frm.noImageToolStripMenuItem.Text = "Uploading " + FennoLio.Data.ContentType.CurrentUploadedImage;
                                        }
                                        try
                                        {
                                            // If the entry is already gone, FirstOrDefault yields
                                            // a default pair whose key is null; Remove then throws
                                            // ArgumentNullException, and the catch ignores it.
                                            FennoLio.Data.ContentType.CurrentExecution.Remove( FennoLio.Data.ContentType.CurrentExecution.Where(x => x.Key == "Recursion-" + file).FirstOrDefault().Key);
                                        }

                                        catch
                                        {

                                        }
                                    }
                                }
                                else
                                {
                                    // Only a Synchronize value of exactly "false" blocks here: the
                                    // thread sleeps a minute at a time and re-reads the settings
                                    // until the value changes, then moves on to the next file
                                    // without uploading this one. Example: sync switched off for
                                    // three minutes means about three sleeps. Any other failed
                                    // condition falls through at once.
                                    while (CurrentSettings.Synchronize == "false")
                                    {
                                        Thread.Sleep(60000);
                                        CurrentSettings = XMlFileData();
                                    }
                                }
                            }
                            catch (Exception Exp)
                            {
                                // Any error in hashing, the lookup or the upload moves on to the
                                // next file; the file stays unrecorded, and a later pass retries
                                // it.
                                continue;
                            }


                        }


                    }
                    // Subfolders are walked depth first, each with IncludeSubFolders true, so the
                    // whole tree below FolderPath is scanned.
                    if (IncludeSubFolders == true)
                    {
                        int j = Directory.GetDirectories(FolderPath).Count();
                        if (j > 0)
                        {
                            string[] subFolders = Directory.GetDirectories(FolderPath);
                            for (int l = 0; l < j; l++)
                            {
                                Recursion(subFolders[l], IncludeSubFolders, frm);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        private void CheckNSaveImages(string file, int count)
        {
        }
        /// <summary>
        /// IsCongratulationScreenOpen is plain text; SaveXML starts it at "0".
        /// </summary>
        public void UpdateIsCongratulationScreenOpen(string IsCongratulationScreenOpen)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                string AppPath = FennoLio.Data.ContentType.ApplicationDataPath;
                document.Load(Path.Combine(AppPath, "XMLDB.xml"));
                XmlNode node = document.SelectSingleNode("/item/IsCongratulationScreenOpen");

                if (node != null)
                {
                    XmlNode parentNode = node.ParentNode;
                    parentNode.RemoveChild(node);
                    document.Save(Path.Combine(AppPath, "XMLDB.xml"));
                }
                XmlElement IsCongratulationScreenOpenNode = document.CreateElement("IsCongratulationScreenOpen");
                IsCongratulationScreenOpenNode.InnerText = IsCongratulationScreenOpen;
                document.DocumentElement.AppendChild(IsCongratulationScreenOpenNode);
                document.PreserveWhitespace = true;
                document.Save(Path.Combine(AppPath, "XMLDB.xml"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// Clears the given bits and keeps the rest. Example: ReadOnly | Archive with ReadOnly
        /// removed gives Archive.
        /// </summary>
        private static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            return attributes & ~attributesToRemove;
        }
        /// <summary>
        /// Uploads one file in three steps: batch request, S3 upload, share request. FromSubFolder
        /// true is used for subfolder files and does not consult IsWindowOpen. FromSubFolder false,
        /// used for the root folder, skips the file while the window is open.
        /// </summary>
        private void UploadFile(string file, bool FromSubFolder, XML CurrentSettings, DorleRix.DorleRix frm)
        {
            try
            {
                // The type check is repeated so that UploadFile filters files on its own.
                if (Regex.IsMatch(file.ToLower(), FennoLio.Data.ContentType.UploadImageType))
                {
                    FileInfo info = new FileInfo(file);
                    var size = info.Length;
                    // Empty files are dropped before any hashing, request or record, so they are
                    // checked again on every pass.
                    if (size == 0)
                    {
                        return;
                    }

                    FileAttributes attributes = File.GetAttributes(file);
                    // Set for each non-empty matching file, before the conditions below are
                    // checked.
                    UpdateUploadingOnOff("true");
                    if (FromSubFolder == true)
                    {
                        // The same conditions as in Recursion except the window test, checked
                        // against the settings copy that Recursion read for this file.
                        if (CurrentSettings.Synchronize == "true" && CurrentSettings.UserName != "" && CurrentSettings.IsLogin == "1" && !FennoLio.Data.ContentType.IsStopedUploadingWhileFrameFull && !FennoLio.Data.ContentType.IsFrameDeleted)
                        {
                            // One collection is reused by all three requests below, and each
                            // helper adds its own fields to it. The share request therefore also
                            // carries frameIds, albumName, additionalInfo and filesList, and the
                            // failure report carries those fields plus fileUniqueId.
                            NameValueCollection PictureValues = new NameValueCollection();

                            try
                            {
                                // Same lookup as in Recursion, repeated just before upload. A file
                                // already recorded goes to RecordResult with differ true.
                                string hashOfTheFile = Sha256HashFile(file);

                                // A new connection is made for this lookup and closed before any
                                // network call.
                                OleDbConnection connection = msAccessDataProvider.dbConnection();
                                if (connection.State == ConnectionState.Closed) connection.Open();
                                OleDbCommand command = new OleDbCommand("select Id from Image_Url where uRL=? and frame_Id=? and user_Token=? and ImgHashCode=?", connection);
                                command.Parameters.AddWithValue("@uRL", file.Replace("'", "-"));
                                command.Parameters.AddWithValue("@frame_Id", CurrentSettings.FramesId ?? string.Empty);
                                command.Parameters.AddWithValue("@user_Token", CurrentSettings.secretToken ?? string.Empty);
                                command.Parameters.AddWithValue("@ImgHashCode", hashOfTheFile);
                                OleDbDataReader objReader = command.ExecuteReader();
                                bool isRecorded = objReader.Read();
                                objReader.Close();
                                connection.Close();

                                if (isRecorded == false)
                                {
                                    // Status text read by the rest of the program; it is
                                    // overwritten below with "Uploading Paused" while the window
                                    // is open.
                                    FennoLio.Data.ContentType.CurrentUploadedImage = file.Split('\\').Last();
                                    try
                                    {
                                        if (frm != null)
                                            frm.noImageToolStripMenuItem.Text = "Uploading " + FennoLio.Data.ContentType.CurrentUploadedImage;
                                        else
                                            FennoLio.Data.ContentType.CurrentUploadedImage = file.Split('\\').Last();

                                        if(FennoLio.Data.ContentType.IsWindowOpen)
                                            FennoLio.Data.ContentType.CurrentUploadedImage = "Uploading Paused";
                                    }
                                    catch (Exception exc)
                                    {
                                        FennoLio.Data.ContentType.CurrentUploadedImage = file.Split('\\').Last();
                                        if (FennoLio.Data.ContentType.IsWindowOpen)
                                            FennoLio.Data.ContentType.CurrentUploadedImage = "Uploading Paused";
                                    }
                                    string pic_taken_date = string.Empty;
                                    string getUploadedPicDateMod = string.Empty;
                                    string getUploadedPicLatitude = string.Empty;
                                    string getUploadedPicLongitude = string.Empty;
                                    try
                                    {
                                        // GetLatLongFromImage returns null when the GPS tags are
                                        // absent, and both coordinates then stay empty. ToString
                                        // uses the current culture, so a value such as 52.5 may be
                                        // sent as "52,5".
                                        double[] LatLng = GetLatLongFromImage(file);
                                        getUploadedPicLatitude = LatLng != null ? LatLng[0].ToString() : "";
                                        getUploadedPicLongitude = LatLng != null ? LatLng[1].ToString() : "";
                                        // The catch here serves the taken date; the coordinates
                                        // set just before it are kept.
                                        pic_taken_date = GetDateTakenFromImage(file).ToString();
                                    }
                                    catch (Exception e)
                                    {
                                        pic_taken_date = "";
                                    }
                                    try
                                    {
                                        // Read in its own try, so a missing taken date does not
                                        // lose the modified date.
                                        getUploadedPicDateMod = GetLastModifiedFromImage(file).ToString();
                                    }
                                    catch (Exception e)
                                    {
                                        getUploadedPicDateMod = "";
                                    }

                                    List<BatchImages> lstBI = new List<BatchImages>();
                                    // The new name is used three times: as fileName in the batch
                                    // request, as the S3 key and as s3NewFileName in the share
                                    // request.
                                    string ServerFileName = RenameFile(file);
                                    lstBI.Add(new BatchImages() { fileName = ServerFileName, filePath = file, fileType = "photo" });
                                    var batchIDAndImageListRequest = new RequestBatchImages() { frameIds = CurrentSettings.FramesId, albumName = string.Empty, additionalInfo = "Windows Client 1.1", filesList = lstBI };
                                    // Step one. A false status ends the attempt without reporting
                                    // anything, so the file stays unrecorded.
                                    var batchIdAndImageListResponse = getBatchIDAndImageList(Urls.BeforeImagUpload, PictureValues, batchIDAndImageListRequest);

                                    if (batchIdAndImageListResponse.status)
                                    {
                                        // Only the first returned entry is used, since one file
                                        // was requested. An empty list gives null, and reading
                                        // uniqueId then throws into the catch below.
                                        BatchImages objBI = batchIdAndImageListResponse.filesList.FirstOrDefault();
                                        bool isUploadedToS3 = false;
                                        try
                                        {
                                            // Step two. The bucket comes from the shared settings,
                                            // and any exception counts as a failed upload.
                                            isUploadedToS3 = DorleRix.AmazonUploader.sendMyFileToS3(file, FennoLio.Data.ContentType.bucketName, string.Empty, ServerFileName);
                                        }
                                        catch (Exception ex)
                                        {
                                            isUploadedToS3 = false;
                                        }
                                        if (!isUploadedToS3) //if file failed to upload to amazon s3 then call webservice(markFileStatusAsFailed)
                                        {
                                            List<RequestFailedFile> failedFiles = new List<RequestFailedFile>();
                                            failedFiles.Add(new RequestFailedFile() { fileUniqueId = objBI.uniqueId });

                                            // The result is ignored. With no record made, the next
                                            // pass tries the file again with a new name and a new
                                            // batch.
                                            reportFailedImageList(Urls.markFileStatusAsFailed, PictureValues, failedFiles);
                                        }
                                        // A file is recorded through RecordResult only after it
                                        // reached S3 and was shared. That record is what makes
                                        // later scans skip it.
                                        if (isUploadedToS3)
                                        {
                                            List<RequestPhotoShare> lstRPS = new List<RequestPhotoShare>();
                                            // imageName and oldFileName both hold the local file
                                            // name, s3NewFileExtension holds its extension as
                                            // written, and s3FileUrl holds the filePath from the
                                            // batch reply. Example: "C:\\Pics\\beach.JPG" gives
                                            // "beach.JPG" and "JPG".
                                            lstRPS.Add(new RequestPhotoShare()
                                            {
                                                picture_modified_date = getUploadedPicDateMod,
                                                title = string.Empty,
                                                framesId = CurrentSettings.FramesId,
                                                batchId = batchIdAndImageListResponse.batchId,
                                                imageuploadedType = "photo",
                                                imageName = file.Split('\\').Last(),
                                                imagelocation = file,
                                                imageLati = getUploadedPicLatitude, //latitude,
                                                imageLongi = getUploadedPicLongitude, //longitude,
                                                imageTags = "sender:" + CurrentSettings.fullName + ",origin:windows",
                                                oldFileName = file.Split('\\').Last(),
                                                s3NewFileName = ServerFileName,
                                                s3NewFileExtension = file.Split('\\').Last().Split('.').Last(),
                                                s3FileUrl = objBI.filePath,
                                                fileUniqueId = objBI.uniqueId,
                                                picture_taken_date = pic_taken_date,
                                                uploadedType = "Windows client auto upload",
                                                message = "Image uploaded into S3"
                                            });
                                            // Step three. Only a true status leads to the record;
                                            // a false one leaves the file in S3 but unrecorded, so
                                            // a later pass uploads it again.
                                            var sharePhotosResponse = sharePhotosS3Direct(Urls.sharePhotosS3Direct, PictureValues, lstRPS);
                                            if (sharePhotosResponse.status)
                                            {                                               
                                                // With differ false, a stored record also writes the
                                                // log and sets CurrentUploadedImage.
                                                RecordResult("true", file, CurrentSettings.FramesId, false);
                                            }
                                        }

                                    }
                                }
                                else
                                {
                                    // The file is already recorded for the current settings;
                                    // RecordResult then only calls LogFile with a status that
                                    // writes nothing.
                                    RecordResult("false", file, CurrentSettings.FramesId, true);

                                }
                            }
                            catch
                            {
                                // Any exception in the three steps ends here. If the service
                                // cannot be reached, the file path itself is stored as the resume
                                // point; because it is not a SubRoots key, UploadImg's resume then
                                // starts from the first folder.
                                bool IsConnected;
                                IsConnected = CheckForInternetConnection();
                                if (IsConnected == false)
                                {
                                    FennoLio.Data.ContentType.IsUploadingImageWithoutNetwork = true;
                                    FennoLio.Data.ContentType.PathWhenWindowOpend = file;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same flow as the FromSubFolder branch, but it also requires the window to
                        // be closed.
                        if (CurrentSettings.Synchronize == "true" && CurrentSettings.UserName != "" && CurrentSettings.IsLogin == "1" && !FennoLio.Data.ContentType.IsWindowOpen && !FennoLio.Data.ContentType.IsStopedUploadingWhileFrameFull && !FennoLio.Data.ContentType.IsFrameDeleted)
                        {
                            // The same request flow as the branch above; only the status text
                            // differs, because the window was closed at the check.
                            NameValueCollection PictureValues = new NameValueCollection();

                            try
                            {
                                string hashOfTheFile = Sha256HashFile(file);

                                OleDbConnection connection = msAccessDataProvider.dbConnection();
                                if (connection.State == ConnectionState.Closed) connection.Open();
                                OleDbCommand command = new OleDbCommand("select Id from Image_Url where uRL=? and frame_Id=? and user_Token=? and ImgHashCode=?", connection);
                                command.Parameters.AddWithValue("@uRL", file.Replace("'", "-"));
                                command.Parameters.AddWithValue("@frame_Id", CurrentSettings.FramesId ?? string.Empty);
                                command.Parameters.AddWithValue("@user_Token", CurrentSettings.secretToken ?? string.Empty);
                                command.Parameters.AddWithValue("@ImgHashCode", hashOfTheFile);
                                OleDbDataReader objReader = command.ExecuteReader();
                                bool isRecorded = objReader.Read();
                                objReader.Close();
                                connection.Close();

                                if (isRecorded == false)
                                {
                                    // No "Uploading Paused" text here, since this branch runs only
                                    // when the window was closed at the check above.
                                    FennoLio.Data.ContentType.CurrentUploadedImage = file.Split('\\').Last();
                                    try
                                    {
                                        if (frm != null)
                                            frm.noImageToolStripMenuItem.Text = "Uploading " + FennoLio.Data.ContentType.CurrentUploadedImage;
                                        else
                                            FennoLio.Data.ContentType.CurrentUploadedImage = file.Split('\\').Last();
                                    }
                                    catch (Exception exc)
                                    {
                                        FennoLio.Data.ContentType.CurrentUploadedImage = file.Split('\\').Last();
                                    }
                                    string pic_taken_date = string.Empty;
                                    string getUploadedPicDateMod = string.Empty;
                                    string getUploadedPicLatitude = string.Empty;
                                    string getUploadedPicLongitude = string.Empty;
                                    try
                                    {
                                        double[] LatLng = GetLatLongFromImage(file);
                                        getUploadedPicLatitude = LatLng != null ? LatLng[0].ToString() : "";
                                        getUploadedPicLongitude = LatLng != null ? LatLng[1].ToString() : "";
                                        pic_taken_date = GetDateTakenFromImage(file).ToString();
                                    }
                                    catch (Exception e)
                                    {
                                        pic_taken_date = "";
                                    }
                                    try
                                    {
                                        getUploadedPicDateMod = GetLastModifiedFromImage(file).ToString();
                                    }
                                    catch (Exception e)
                                    {
                                        getUploadedPicDateMod = "";
                                    }

                                    List<BatchImages> lstBI = new List<BatchImages>();
                                    string ServerFileName = RenameFile(file);
                                    lstBI.Add(new BatchImages() { fileName = ServerFileName, filePath = file, fileType = "photo" });
                                    var batchIDAndImageListRequest = new RequestBatchImages() { frameIds = CurrentSettings.FramesId, albumName = string.Empty, additionalInfo = "Windows Client 1.1", filesList = lstBI };
                                    // Steps one to three run exactly as in the FromSubFolder
                                    // branch.
                                    var batchIdAndImageListResponse = getBatchIDAndImageList(Urls.BeforeImagUpload, PictureValues, batchIDAndImageListRequest);

                                    if (batchIdAndImageListResponse.status)
                                    {
                                        BatchImages objBI = batchIdAndImageListResponse.filesList.FirstOrDefault();
                                        bool isUploadedToS3 = false;
                                        try
                                        {
                                            isUploadedToS3 = DorleRix.AmazonUploader.sendMyFileToS3(file, FennoLio.Data.ContentType.bucketName, string.Empty, ServerFileName);
                                        }
                                        catch (Exception ex)
                                        {
                                            isUploadedToS3 = false;
                                        }
                                        if (!isUploadedToS3) //if file failed to upload to amazon s3 then call webservice(markFileStatusAsFailed)
                                        {
                                            List<RequestFailedFile> failedFiles = new List<RequestFailedFile>();
                                            failedFiles.Add(new RequestFailedFile() { fileUniqueId = objBI.uniqueId });

                                            // As above, the report's result is ignored and the
                                            // file stays unrecorded.
                                            reportFailedImageList(Urls.markFileStatusAsFailed, PictureValues, failedFiles);
                                        }
                                        if (isUploadedToS3)
                                        {
                                            List<RequestPhotoShare> lstRPS = new List<RequestPhotoShare>();
                                            lstRPS.Add(new RequestPhotoShare()
                                            {
                                                picture_modified_date = getUploadedPicDateMod,
                                                title = string.Empty,
                                                framesId = CurrentSettings.FramesId,
                                                batchId = batchIdAndImageListResponse.batchId,
                                                imageuploadedType = "photo",
                                                imageName = file.Split('\\').Last(),
                                                imagelocation = file,
                                                imageLati = getUploadedPicLatitude, //latitude,
                                                imageLongi = getUploadedPicLongitude, //longitude,
                                                imageTags = "sender:" + CurrentSettings.fullName + ",origin:windows",
                                                oldFileName = file.Split('\\').Last(),
                                                s3NewFileName = ServerFileName,
                                                s3NewFileExtension = file.Split('\\').Last().Split('.').Last(),
                                                s3FileUrl = objBI.filePath,
                                                fileUniqueId = objBI.uniqueId,
                                                picture_taken_date = pic_taken_date,
                                                uploadedType = "Windows client auto upload",
                                                message = "Image uploaded into S3"
                                            });
                                            var sharePhotosResponse = sharePhotosS3Direct(Urls.sharePhotosS3Direct, PictureValues, lstRPS);
                                            if (sharePhotosResponse.status)
                                            {
                                                // The same record step as in the FromSubFolder
                                                // branch.
                                                RecordResult("true", file, CurrentSettings.FramesId, false);
                                            }
                                        }

                                    }
                                }
                                else
                                {
                                    // Already recorded for these settings; this log call writes
                                    // nothing.
                                    RecordResult("false", file, CurrentSettings.FramesId, true);

                                }
                            }
                            catch (Exception ex)
                            {

                            }




                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Stores a successful upload in Image_Url and in the log, which is what makes later passes
        /// skip the file. It acts only for a logged-in user. All errors, including a failed insert,
        /// are swallowed, and the file then counts as unsent.
        /// </summary>
        private void RecordResult(string responseMessage, string file, string FramesId, bool differ = false)
        {
            try
            {
                XML objXml = XMlFileData();
                if (objXml.IsLogin == "1")
                {
                    // The window is checked again here: if it opened during the upload, no row is
                    // inserted, so the same file is uploaded again on a later pass.
                    if (responseMessage.ToLower() == "true" && !FennoLio.Data.ContentType.IsWindowOpen)
                    {                        
                        // The hash is computed again now, so the row holds the hash of the file's
                        // content at record time.
                        string hashOfTheFile = Sha256HashFile(file);
                        try
                        {
                            OleDbConnection connection = msAccessDataProvider.dbConnection();
                            if (connection.State == ConnectionState.Closed) connection.Open();
                            // The row's four values must match the lookup in Recursion and
                            // UploadFile exactly, including the quote replacement and the
                            // empty-string fallback for null ids.
                            OleDbCommand command1 = new OleDbCommand("INSERT INTO Image_Url (uRL, frame_Id" +
                                                                      ", user_Token" +
                                                                      ", ImgHashCode" +
                                                                      ") " +
                                                                      "VALUES (?, ?, ?, ?)", connection);
                            command1.Parameters.AddWithValue("@uRL", file.Replace("'", "-"));
                            command1.Parameters.AddWithValue("@frame_Id", FramesId ?? string.Empty);
                            command1.Parameters.AddWithValue("@user_Token", objXml.secretToken ?? string.Empty);
                            command1.Parameters.AddWithValue("@ImgHashCode", hashOfTheFile);

                            command1.ExecuteNonQuery();
                            connection.Close();
                            // A logged success also sets CurrentUploadedImage to the file's name.
                            LogFile(file, "true", FramesId);
                        }
                        catch (Exception ex)
                        {
                            // A failed insert only calls LogFile with "false", which writes
                            // nothing, so the file is uploaded again on a later pass.
                            LogFile(file, "false", FramesId);
                        }
                    }
                    else if (differ)
                    {
                        // The status "false:ImageHashCodeMatched" fails LogFile's test, so this
                        // call records nothing.
                        LogFile(file, "false:ImageHashCodeMatched", FramesId, differ);
                    }
                    else
                    {
                        LogFile(file, "false", FramesId);

                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the SHA-256 of the file's bytes as 64 lower-case hex digits, two per byte; a
        /// byte of value 10, for instance, becomes "0a". Errors opening or reading the file, such
        /// as a lock, are not caught here and go to the caller's catch.
        /// </summary>
        private static string Sha256HashFile(string file)
        {
            using (SHA256 SHA256 = SHA256Managed.Create())
            {
                using (Stream fileStream = File.OpenRead(file))
                {
                    byte[] hash = SHA256.ComputeHash(fileStream);
                    StringBuilder sb = new StringBuilder();
                    foreach (byte b in hash)
                    {
                        sb.Append(b.ToString("x2"));
                    }
                    return sb.ToString();
                }
            }
        }

        #region Get Lat and Lon from Image
        /// <summary>
        /// Converts degrees, minutes and seconds to signed decimal degrees; a reference of exactly
        /// "S" or "W" makes the result negative. Example: 40, 26, 46 with "N" gives 40 + 0.43333 +
        /// 0.01278 = 40.44611, and with "S" it gives -40.44611. A lower-case "s" is not negated.
        /// </summary>
        public static double ConvertDegreeAngleToDouble(double degrees, double minutes, double seconds, string latLongRef)
        {
            //Decimal degrees = 
            //   whole number of degrees + 
            //   minutes divided by 60 + 
            //   seconds divided by 3600

            double returnValue = ConvertDegreeAngleToDouble(degrees, minutes, seconds);

            if ((latLongRef == "S") || (latLongRef == "W"))
            {
                returnValue *= -1;//Negative for Souther or Western
            }
            return returnValue;
        }

        /// <summary>
        /// No range checks: minutes of 90 simply add 1.5 degrees.
        /// </summary>
        public static double ConvertDegreeAngleToDouble(double degrees, double minutes, double seconds)
        {
            return degrees + (minutes / 60) + (seconds / 3600);
        }

        /// <summary>
        /// Reads the GPS position with ExifLib and returns { latitude, longitude }, or null when
        /// any of the four GPS tags is absent or the file cannot be read for EXIF data. Each
        /// coordinate needs three components, degrees, minutes and seconds, in that order.
        /// </summary>
        public double[] GetLatLongFromImage(String imagePath)
        {
            try
            {                
                ExifLib.ExifReader reader = new ExifLib.ExifReader(imagePath);
                double[] latitudeComponents;
                double[] longitudeComponents;
                string latitudeRef;
                string longitudeRef;

                string dateTaken;
                if (reader.GetTagValue<string>(ExifLib.ExifTags.DateTimeDigitized, out dateTaken))
                {
                    //Do nothing
                }

                // The four reads are joined with &&, so reading stops at the first absent tag and
                // the method returns null.
                if (
                reader.GetTagValue<double[]>(ExifLib.ExifTags.GPSLatitude, out latitudeComponents) &&
                reader.GetTagValue<double[]>(ExifLib.ExifTags.GPSLongitude, out longitudeComponents) &&
                reader.GetTagValue<string>(ExifLib.ExifTags.GPSLatitudeRef, out latitudeRef) &&
                reader.GetTagValue<string>(ExifLib.ExifTags.GPSLongitudeRef, out longitudeRef)
                    )
                {
                    var latitude = ConvertDegreeAngleToDouble(latitudeComponents[0], latitudeComponents[1], latitudeComponents[2], latitudeRef);
                    var longitude = ConvertDegreeAngleToDouble(longitudeComponents[0], longitudeComponents[1], longitudeComponents[2], longitudeRef);
                    return new double[] { latitude, longitude };
                }
            }
            catch (Exception ex)
            {
                return null;
            }
            return null;
        }
        #endregion

        #region Get date taken from image
        /// <summary>
        /// Reads an EXIF date stored as text in the form "YYYY:MM:DD hh:mm:ss". Replacing only the
        /// first two colons gives "YYYY-MM-DD hh:mm:ss", which DateTime.Parse accepts; the time
        /// colons must stay. Throws when the tag is absent or unparsable, and UploadFile then sends
        /// an empty string.
        /// </summary>
        public static DateTime GetDateTakenFromImage(string path)
        {
            // Image.FromStream with validation off skips checking the image data. The stream must
            // stay open while the image is used, which the nested usings ensure.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (Image myImage = Image.FromStream(fs, false, false))
            {
                // GetPropertyItem throws ArgumentException when the image has no such property.
                PropertyItem propItem = myImage.GetPropertyItem(36867);
                string dateTaken = Colon.Replace(Encoding.UTF8.GetString(propItem.Value), "-", 2);
                return DateTime.Parse(dateTaken);
            }
        }
        /// <summary>
        /// The same steps as GetDateTakenFromImage for a different property. Example: text
        /// "YYYY:MM:DD hh:mm:ss" becomes "YYYY-MM-DD hh:mm:ss". A missing property or unparsable
        /// text throws, and UploadFile then sends an empty modified date.
        /// </summary>
        public static DateTime GetLastModifiedFromImage(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (Image myImage = Image.FromStream(fs, false, false))
            {
                PropertyItem propItem = myImage.GetPropertyItem(306);
                // Replace with a count of 2 changes only the first two colons, the ones in the
                // date part.
                string dateTaken = Colon.Replace(Encoding.UTF8.GetString(propItem.Value), "-", 2);
                return DateTime.Parse(dateTaken);
            }
        }
        /// <summary>
        /// One shared instance serves both readers; a Regex instance can be used from several
        /// threads at once.
        /// </summary>
        static Regex Colon = new Regex(":");
        #endregion
        #endregion

        /// <summary>
        /// Posts the fields in nvc followed by one file part and returns the reply body, or null
        /// when getting or reading the reply fails. Errors before that, such as an unreadable file
        /// or an unreachable host, are not caught and reach the caller. Unlike the other requests
        /// here, it uses a fixed boundary, keep-alive and a 60-second timeout.
        /// </summary>
        public string HttpUploadFile(string url, string file, string paramName, string contentType, NameValueCollection nvc, string filename)
        {
            var formDataBoundary = "----WebKitFormBoundaryfM0OlqJ6DWUZ8dVj";
            XML objXml = XMlFileData();
            byte[] boundarybytes = Encoding.UTF8.GetBytes("\r\n--" + formDataBoundary + "\r\n");
            HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(url);
            wr.ContentType = "multipart/form-data; boundary=" + formDataBoundary;
            wr.Method = "POST";
            wr.Headers.Add("secretToken", objXml.secretToken);
            wr.KeepAlive = true;
            wr.Credentials = System.Net.CredentialCache.DefaultCredentials;
            wr.Timeout = 60000;
            Stream rs = wr.GetRequestStream();

            string formitem;
            // Each field part starts with the boundary line; this template has no semicolon after
            // the name, unlike the other multipart methods.
            foreach (string key in nvc.Keys)
            {
                rs.Write(boundarybytes, 0, boundarybytes.Length);
                string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
                formitem = string.Format(formdataTemplate, key, nvc[key]);
                var formitembyte = Encoding.UTF8.GetBytes(formitem);
                rs.Write(formitembyte, 0, formitembyte.Length);
            }
            // One more boundary line opens the file part, which always follows all the fields.
            rs.Write(boundarybytes, 0, boundarybytes.Length);

            string headerTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n";
            // The file part's name, filename and Content-Type come from the caller; for example
            // paramName "file", filename "a.jpg" and contentType "image/jpeg".
            string header = string.Format(headerTemplate, paramName, filename, contentType);
            byte[] headerbytes = Encoding.UTF8.GetBytes(header);

            rs.Write(headerbytes, 0, headerbytes.Length);

            FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[4096];
            int bytesRead = 0;
            while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                rs.Write(buffer, 0, bytesRead);

            }
            fileStream.Close();
            // The closing boundary, with two extra dashes, ends the body.
            byte[] trailer = Encoding.UTF8.GetBytes("\r\n--" + formDataBoundary + "--\r\n");
            rs.Write(trailer, 0, trailer.Length);
            rs.Close();

            WebResponse wresp = null;
            try
            {
                wresp = wr.GetResponse();
                Stream stream = wresp.GetResponseStream();
                StreamReader reader = new StreamReader(stream);
                string resp = reader.ReadToEnd();
                reader.Close();
                wresp.Close();

                return resp;
            }
            catch (Exception ex)
            {
                // On failure the response, if one was obtained, is closed, and null is returned
                // after the finally block.
                if (wresp != null)
                {
                    wresp.Close();
                    wresp = null;
                }
            }
            finally
            {
                wr = null;
            }
            return null;
        }

    }

    
}
