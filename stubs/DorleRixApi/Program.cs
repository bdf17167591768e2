// Stand-in for the photo-frame service, which can't be had here: an HttpListener on 127.0.0.1
// answering the endpoints that CoreProvider calls. Accounts and frames come from accounts.json;
// tokens, batches, shared photos and failures are kept in memory. One line is printed per request.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DorleRixApi
{
    public class Frame
    {
        public string frameId { get; set; }
        public string frame_name { get; set; }
        public int frame_total_capacity { get; set; }
        public int frame_remaining_capacity { get; set; }
    }

    public class Account
    {
        public string email { get; set; }
        public string password { get; set; }
        public string fullName { get; set; }
        public List<Frame> frames { get; set; }
    }

    /// <summary>
    /// A file named in a batch: its object name in S3, the account that asked, and whether it
    /// failed or was shared.
    /// </summary>
    public class BatchFile
    {
        public string fileName;
        public Account account;
        public bool failed;
        public bool shared;
    }

    public class Program
    {
        private const string S3Address = "https://dorlerix-bucket.s3.amazonaws.com/";
        private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        private readonly List<Account> accounts;
        private readonly Dictionary<string, Account> tokens = new Dictionary<string, Account>();
        private readonly Dictionary<string, BatchFile> batchFiles = new Dictionary<string, BatchFile>();
        private int batchCount;

        private Program(List<Account> accounts)
        {
            this.accounts = accounts;
        }

        /// <summary>
        /// Serves on 127.0.0.1 at the port given as the first argument until the process ends.
        /// </summary>
        public static void Main(string[] args)
        {
            string accountsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.json");
            var program = new Program(JObject.Parse(File.ReadAllText(accountsFile))["accounts"].ToObject<List<Account>>());
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("DorleRixApi listening on http://127.0.0.1:" + args[0] + "/");
            while (true)
            {
                program.Handle(listener.GetContext());
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string note;
            object answer;
            try
            {
                NameValueCollection fields = new NameValueCollection();
                var files = new Dictionary<string, byte[]>();
                ReadForm(request, fields, files);
                Account account;
                tokens.TryGetValue(request.Headers["secretToken"] ?? fields["secretToken"] ?? "", out account);
                switch (request.Url.AbsolutePath)
                {
                    case "/":
                        answer = "OK";
                        note = "up";
                        break;
                    case "/api/v1/users/login":
                        answer = Login(fields["email"], fields["password"], out note);
                        break;
                    case "/api/v1/frame/list":
                        answer = account == null ? Refuse("Invalid token", out note) : Frames(account, out note);
                        break;
                    case "/api/v1/users/getBatchIdAndImagesList":
                        answer = account == null ? Refuse("Invalid token", out note) : Batch(account, fields, out note);
                        break;
                    case "/api/v1/users/sharePhotosS3Direct":
                        answer = account == null ? Refuse("Invalid token", out note) : Share(account, fields["filesArray"], out note);
                        break;
                    case "/api/v1/users/markFileStatusAsFailed":
                        answer = account == null ? (object)Refuse("Invalid token", out note) : MarkFailed(fields["fileUniqueId"], out note);
                        break;
                    case "/api/v1/users/sharePhotosDesktop":
                        answer = account == null ? Refuse("Invalid token", out note) : StoreFile(account, fields["framesId"], files, out note);
                        break;
                    default:
                        context.Response.StatusCode = 404;
                        answer = Refuse("Not found", out note);
                        break;
                }
            }
            catch (Exception ex)
            {
                context.Response.StatusCode = 500;
                answer = Refuse(ex.Message, out note);
            }
            Console.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + " " + context.Response.StatusCode + " " + note);
            byte[] body = Encoding.UTF8.GetBytes(answer as string ?? JsonConvert.SerializeObject(answer));
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static object Refuse(string message, out string note)
        {
            note = message;
            return new { status = false, message = message };
        }

        private static object Frames(Account account, out string note)
        {
            note = account.frames.Count + " frames";
            return new { status = true, frames = new { owner = account.frames } };
        }

        private object Login(string email, string password, out string note)
        {
            Account account = accounts.FirstOrDefault(a => string.Equals(a.email, email, StringComparison.OrdinalIgnoreCase) && a.password == password);
            if (account == null)
            {
                return Refuse("Invalid email or password", out note);
            }
            // The same token each time, so that a token saved by the program outlives a restart.
            string token;
            using (var sha = SHA256.Create())
            {
                token = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(account.email + ":" + account.password))).Replace("-", "").ToLower();
            }
            tokens[token] = account;
            note = "logged in " + account.email;
            return new { status = true, secretToken = token, message = "Login successful", fullName = account.fullName };
        }

        /// <summary>
        /// Gives each listed file a unique id and its S3 address, when every frame named has room.
        /// </summary>
        private object Batch(Account account, NameValueCollection fields, out string note)
        {
            foreach (string frameId in fields["frameIds"].Split(','))
            {
                Frame frame = account.frames.FirstOrDefault(f => f.frameId == frameId);
                if (frame == null)
                {
                    return Refuse("Frame not found", out note);
                }
                if (frame.frame_remaining_capacity <= 0)
                {
                    return Refuse("Out of Capacity", out note);
                }
            }
            string batchId = "batch-" + (++batchCount);
            var filesList = new List<object>();
            foreach (JToken file in JArray.Parse(fields["filesList"]))
            {
                string uniqueId = Guid.NewGuid().ToString("N");
                string fileName = (string)file["fileName"];
                batchFiles[uniqueId] = new BatchFile { fileName = fileName, account = account };
                filesList.Add(new { fileName = fileName, filePath = S3Address + fileName, uniqueId = uniqueId, fileType = (string)file["fileType"] });
            }
            note = batchId + " with " + filesList.Count + " files";
            return new { status = true, batchId = batchId, message = "Batch created", filesList = filesList };
        }

        /// <summary>
        /// Shares each photo of a batch to its frames; a file unknown, failed or shared before is
        /// not shared.
        /// </summary>
        private object Share(Account account, string filesArray, out string note)
        {
            var finalArray = new List<object>();
            var notes = new List<string>();
            bool allShared = true;
            foreach (JToken photo in JArray.Parse(filesArray))
            {
                string uniqueId = (string)photo["fileUniqueId"];
                BatchFile file;
                string message = "Shared";
                if (uniqueId == null || !batchFiles.TryGetValue(uniqueId, out file) || file.account != account)
                {
                    message = "Unknown file";
                }
                else if (file.failed || file.shared)
                {
                    message = file.failed ? "Upload failed" : "Shared before";
                }
                else
                {
                    List<Frame> frames = ((string)photo["framesId"] ?? "").Split(',').Select(id => account.frames.FirstOrDefault(f => f.frameId == id)).ToList();
                    if (frames.Any(f => f == null || f.frame_remaining_capacity <= 0))
                    {
                        message = frames.Any(f => f == null) ? "Frame not found" : "Out of Capacity";
                    }
                    else
                    {
                        foreach (Frame frame in frames)
                        {
                            frame.frame_remaining_capacity--;
                            notes.Add("shared " + file.fileName + " to frame " + frame.frameId);
                        }
                        file.shared = true;
                    }
                }
                allShared &= message == "Shared";
                if (message != "Shared")
                {
                    notes.Add("not shared " + uniqueId + ": " + message);
                }
                finalArray.Add(new { fileUniqueId = uniqueId, imageUploadStatus = message == "Shared", message = message });
            }
            note = string.Join("; ", notes);
            return new { status = allShared && finalArray.Count > 0, message = allShared ? "Photos shared" : "Some photos were not shared", finalArray = finalArray };
        }

        private bool MarkFailed(string fileUniqueIds, out string note)
        {
            bool allMarked = true;
            var notes = new List<string>();
            foreach (JToken entry in JArray.Parse(fileUniqueIds))
            {
                string uniqueId = (string)entry["fileUniqueId"];
                BatchFile file;
                if (uniqueId != null && batchFiles.TryGetValue(uniqueId, out file))
                {
                    file.failed = true;
                    notes.Add("failed " + file.fileName);
                }
                else
                {
                    allMarked = false;
                    notes.Add("unknown " + uniqueId);
                }
            }
            note = string.Join("; ", notes);
            return allMarked;
        }

        /// <summary>
        /// Stores one posted file on the frame that framesId names.
        /// </summary>
        private object StoreFile(Account account, string framesId, Dictionary<string, byte[]> files, out string note)
        {
            Frame frame = account.frames.FirstOrDefault(f => f.frameId == framesId);
            if (frame == null || frame.frame_remaining_capacity <= 0 || files.Count == 0)
            {
                note = frame == null ? "frame not found" : files.Count == 0 ? "no file" : "Out of Capacity";
                return new { status = "false", IsCapasityFull = frame != null && frame.frame_remaining_capacity <= 0, IsFrameDeleted = frame == null };
            }
            frame.frame_remaining_capacity--;
            KeyValuePair<string, byte[]> file = files.First();
            note = "stored " + file.Key + " (" + file.Value.Length + " bytes) on frame " + frame.frameId;
            return new { status = "true", IsCapasityFull = frame.frame_remaining_capacity == 0, IsFrameDeleted = false };
        }

        /// <summary>
        /// Reads a urlencoded or multipart body. Multipart parts are delimited by CRLF, "--" and
        /// the boundary; a part with a filename is a file, kept as bytes under that filename.
        /// </summary>
        private static void ReadForm(HttpListenerRequest request, NameValueCollection fields, Dictionary<string, byte[]> files)
        {
            if (!request.HasEntityBody)
            {
                return;
            }
            byte[] body;
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            string contentType = request.ContentType ?? "";
            if (!contentType.StartsWith("multipart/form-data"))
            {
                foreach (string pair in Encoding.UTF8.GetString(body).Split('&'))
                {
                    string[] nameValue = pair.Split(new[] { '=' }, 2);
                    fields.Add(WebUtility.UrlDecode(nameValue[0]), nameValue.Length > 1 ? WebUtility.UrlDecode(nameValue[1]) : "");
                }
                return;
            }
            string boundary = contentType.Substring(contentType.IndexOf("boundary=") + "boundary=".Length).Trim('"');
            string[] parts = ("\r\n" + Latin1.GetString(body)).Split(new[] { "\r\n--" + boundary }, StringSplitOptions.None);
            // The first piece is the preamble; the last starts with "--", which closes the body.
            foreach (string part in parts.Skip(1).Where(p => !p.StartsWith("--")))
            {
                int headerEnd = part.IndexOf("\r\n\r\n");
                if (headerEnd < 0)
                {
                    continue;
                }
                string headers = part.Substring(0, headerEnd);
                byte[] content = Latin1.GetBytes(part.Substring(headerEnd + 4));
                Match fileName = Regex.Match(headers, "filename=\"([^\"]*)\"");
                if (fileName.Success)
                {
                    files[fileName.Groups[1].Value] = content;
                }
                else
                {
                    fields.Add(Regex.Match(headers, "name=\"([^\"]*)\"").Groups[1].Value, Encoding.UTF8.GetString(content));
                }
            }
        }
    }
}
