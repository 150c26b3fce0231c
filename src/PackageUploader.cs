/*
 * Zips the .log files in the agent install directory into a temp archive, asks a configured server
 * for an upload link, then PUTs the archive there. UploadPackage drives the whole flow and reports
 * each stage through the step callback. The instance properties serve as the JSON body of that
 * request, which is signed with SHA-256 over the JSON plus the keycode. The temp zip is removed in
 * finally whether the upload succeeds, fails or is skipped.
 */
using System.Linq;
using System;
using System.Net;
using System.IO;
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BetaRunner
{
    public class PackageUploader
    {
        /// <summary>
        /// Newtonsoft serializes these under their exact names, so renaming one changes the request
        /// body and its signature.
        /// </summary>
        public string keycode { get; set; }
        public string filename { get; set; }
        public long filesize { get; set; }
        public string filemd5 { get; set; }

        public static void UploadPackage(HandleUploadPackageStep stepRecorder, string action)
        {
            var machineName = Environment.MachineName;
            var now = DateTime.UtcNow;
            // The result looks like "PC1 yyyy-MM-dd-HH-mm-ss - action.zip" with a UTC time to the
            // second, so two runs with the same action in the same second share a path.
            var fileName = machineName + " " + now.ToString("yyyy-MM-dd-HH-mm-ss") + " - " + action + ".zip";
            var fullPackagePath = Path.Combine(Path.GetTempPath(), fileName);

            try
            {
                stepRecorder("Setting up...");

                var keycode = Keycodes.GetAgentKeycode();

                stepRecorder("Zipping log files...");

                // Clears any leftover archive at this path; File.Delete does not throw when the
                // file is absent.
                File.Delete(fullPackagePath);

                using (ZipFile zip = new ZipFile(fullPackagePath))
                {
                    zip.AddFiles(Directory.GetFiles(Utils.AgentInstallDirPath, "*.log"), "");
                    zip.Save();
                }

                stepRecorder("Creating upload request...");

                var uploaderInfo = new PackageUploader
                {
                    keycode = keycode,
                    filename = fileName,
                    filesize = new System.IO.FileInfo(fullPackagePath).Length,
                    filemd5 = Utils.Md5File(fullPackagePath)
                };

                var json = Newtonsoft.Json.JsonConvert.SerializeObject(uploaderInfo);
                // The signature covers the exact string sent below, so the JSON must not be
                // rebuilt before UploadString.
                var signature = Utils.Sha256String(json + keycode);

                stepRecorder("Sending upload request...");

                var uploadUrl = System.Configuration.ConfigurationSettings.AppSettings.Get("Upload-Logs-URL");

                // A missing setting skips the upload quietly, after the zip was already built;
                // finally still removes it.
                if (string.IsNullOrWhiteSpace(uploadUrl)) {
                    RunnerLog.Log("Upload-Logs-URL not configured, will not upload");
                    return;
                }
                if (!Uri.TryCreate(uploadUrl, UriKind.Absolute, out var serverUri)) {
                    throw new Exception("Upload-Logs-URL not configured correctly: " + uploadUrl);
                }

                var client = new WebClient
                {
                    CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.BypassCache)
                };

                string uploadLink;

                using (client)
                {
                    client.Headers.Add("X-API-Signature", signature);
                    // The response body must be JSON with a fileUploadLink property; that link
                    // becomes the PUT target below.
                    uploadLink = Newtonsoft.Json.JsonConvert.DeserializeObject<FileUploadUrlJson>(
                        client.UploadString(serverUri, json)).fileUploadLink;
                }

                stepRecorder("Uploading ZIP file...");

                using (var webclient = new WebClient()) {
                    // UploadData sends the zip's bytes as they are; UploadFile would wrap them in a
                    // multipart form.
                    webclient.UploadData(uploadLink, "PUT", File.ReadAllBytes(fullPackagePath));
                }

                stepRecorder("All done.");
            }
            finally
            {
                // Cleanup errors are swallowed so they cannot replace an exception from the try
                // block.
                try { File.Delete(fullPackagePath); }
                catch {}
            }
        }
    }
}
