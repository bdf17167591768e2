/*
 * Serves as an xUnit collection fixture. It starts a moto S3 server through python3 and
 * DorleRixApi.exe (run directly on Windows, through mono elsewhere) on free loopback ports,
 * creates the bucket, waits until the API answers, and only then sets the environment variables.
 * The stdout of both processes goes into one locked list that tests read by offset. Dispose kills
 * both processes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace DorleRix.Tests
{
    /// <summary>
    /// Starts moto's S3 server with the bucket, and the photo-service stand-in, on this machine,
    /// and points the program at them through DORLERIX_API and AWS_ENDPOINT_URL_S3.
    /// </summary>
    public class StandIns : IDisposable
    {
        public const string Email = "demo@example.com";
        public const string Password = "demo-pass";

        private readonly Process s3;
        private readonly Process api;
        private readonly List<string> lines = new List<string>();
        private readonly string s3Url;

        public StandIns()
        {
            s3Url = "http://127.0.0.1:" + FreePort();
            string apiUrl = "http://127.0.0.1:" + FreePort();
            // new Uri(s3Url).Port pulls the number back out of the URL for moto's -p option.
            s3 = Start("python3", "-m moto.server -p " + new Uri(s3Url).Port);
            bool windows = Environment.OSVersion.Platform == PlatformID.Win32NT;
            string apiExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DorleRixApi.exe");
            // On Windows the exe gets the port as its only argument; elsewhere mono gets the exe
            // path first, then the port.
            api = Start(windows ? apiExe : "mono", (windows ? "" : apiExe + " ") + new Uri(apiUrl).Port);
            // Send retries until the server answers, so this PUT both creates the bucket and waits
            // for moto to start; the GET does the same wait for the API.
            Send("PUT", s3Url + "/dorlerix-bucket");
            Send("GET", apiUrl);
            // The variables are set for the whole process, so code under test in this same process
            // sees them.
            Environment.SetEnvironmentVariable("DORLERIX_API", apiUrl);
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", s3Url);
            Environment.SetEnvironmentVariable("AWS_ACCESS_KEY_ID", "test");
            Environment.SetEnvironmentVariable("AWS_SECRET_ACCESS_KEY", "test");
        }

        /// <summary>
        /// The lines the photo-service stand-in printed after the first <paramref name="skip"/>.
        /// </summary>
        public List<string> Lines(int skip = 0)
        {
            // OutputDataReceived adds lines on other threads, so reads take the same lock and
            // return a copy that callers can enumerate while more lines arrive.
            lock (lines)
            {
                return lines.Skip(skip).ToList();
            }
        }

        public List<string> BucketKeys()
        {
            string listing = Send("GET", s3Url + "/dorlerix-bucket");
            // Pulls every object key out of the S3 XML listing with a regex.
            return Regex.Matches(listing, "<Key>([^<]*)</Key>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        public void Dispose()
        {
            api.Kill();
            s3.Kill();
        }

        private Process Start(string fileName, string arguments)
        {
            var process = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Both processes write into the same list, so callers filter lines by their text
            // rather than by where they came from.
            process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            // stderr is read and thrown away so that a redirected but unread pipe cannot fill and
            // block the child process.
            process.ErrorDataReceived += (sender, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        /// <summary>
        /// Sends one request, trying again for up to 30 seconds while the server starts.
        /// </summary>
        private static string Send(string method, string url)
        {
            // Up to 60 retries at 500 ms apart give about 30 seconds; once attempt reaches 60 the
            // filter no longer matches and the WebException propagates.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = method;
                    // A PUT with no body still has to declare a length of zero.
                    if (method == "PUT") request.ContentLength = 0;
                    using (var reader = new StreamReader(request.GetResponse().GetResponseStream()))
                    {
                        return reader.ReadToEnd();
                    }
                }
                catch (WebException) when (attempt < 60)
                {
                    Thread.Sleep(500);
                }
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the operating system pick an unused port, which is read back and then
            // released for the server to take.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    [CollectionDefinition("stand-ins")]
    public class StandInsCollection : ICollectionFixture<StandIns>
    {
    }
}
