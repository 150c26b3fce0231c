// Stand-in for the beta server that the Beta Runner talks to, for running it on a machine without
// that server. It serves the versions document and the installers of its files folder, and takes
// signed log package uploads into its uploads folder.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BetaServer
{
    static class Program
    {
        static string m_prefix = ConfigurationManager.AppSettings["Prefix"];
        static string m_filesDir = Path.GetFullPath(ConfigurationManager.AppSettings["FilesDir"]);
        static string m_uploadsDir = Path.GetFullPath(ConfigurationManager.AppSettings["UploadsDir"]);

        /// <summary>
        /// Upload requests by the id of the link handed out for them, until their zip arrives.
        /// </summary>
        static Dictionary<string, JObject> m_pendingUploads = new Dictionary<string, JObject>();

        static void Main()
        {
            Directory.CreateDirectory(m_filesDir);
            Directory.CreateDirectory(m_uploadsDir);

            var listener = new HttpListener();
            listener.Prefixes.Add(m_prefix);
            listener.Start();
            Console.WriteLine("Beta server stand-in at " + m_prefix + ", files in " + m_filesDir + ", uploads in " + m_uploadsDir);

            while (true)
            {
                var ctx = listener.GetContext();
                try
                {
                    Handle(ctx);
                }
                catch (Exception exp)
                {
                    Console.WriteLine(exp);
                    Reply(ctx, 500, exp.Message);
                }
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            string method = ctx.Request.HttpMethod;
            string path = ctx.Request.Url.AbsolutePath;
            Console.WriteLine(method + " " + path);

            if (method == "GET" && path == "/net-state.json")
            {
                Reply(ctx, 200, JsonConvert.SerializeObject(new
                {
                    demoKey = ConfigurationManager.AppSettings["DemoKey"],
                    runnerVersion = Installers("Runner-").FirstOrDefault(),
                    agentVersions = Installers("Agent-")
                }));
            }
            else if (method == "GET" && path.StartsWith("/files/"))
            {
                string filePath = Path.Combine(m_filesDir, Path.GetFileName(Uri.UnescapeDataString(path.Substring(7))));
                if (File.Exists(filePath))
                    Reply(ctx, 200, File.ReadAllBytes(filePath));
                else
                    Reply(ctx, 404, "Not found");
            }
            else if (method == "POST" && path == "/upload-logs")
            {
                RequestUpload(ctx);
            }
            else if (method == "PUT" && path.StartsWith("/uploads/"))
            {
                TakeUpload(ctx, path.Substring(9));
            }
            else
            {
                Reply(ctx, 404, "Not found");
            }
        }

        /// <summary>
        /// The installers named kind + version + ".msi", newest version first.
        /// </summary>
        static List<object> Installers(string kind)
        {
            return Directory.GetFiles(m_filesDir, kind + "*.msi")
                .Select(f => Path.GetFileName(f))
                .Select(name => new { name, version = name.Substring(kind.Length, name.Length - kind.Length - 4) })
                .OrderByDescending(i => System.Version.TryParse(i.version, out var v) ? v : new System.Version())
                .Select(i => (object)new
                {
                    version = i.version,
                    url = m_prefix + "files/" + Uri.EscapeDataString(i.name),
                    md5 = Md5(File.ReadAllBytes(Path.Combine(m_filesDir, i.name)))
                })
                .ToList();
        }

        static void RequestUpload(HttpListenerContext ctx)
        {
            string body;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();

            var request = JObject.Parse(body);
            string signature = Hex(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(body + (string)request["keycode"])));
            if (ctx.Request.Headers["X-API-Signature"] != signature)
            {
                Reply(ctx, 403, "Signature does not match the request");
                return;
            }

            string id = Guid.NewGuid().ToString("N");
            m_pendingUploads[id] = request;
            Reply(ctx, 200, JsonConvert.SerializeObject(new { fileUploadLink = m_prefix + "uploads/" + id }));
        }

        static void TakeUpload(HttpListenerContext ctx, string id)
        {
            if (!m_pendingUploads.TryGetValue(id, out var request))
            {
                Reply(ctx, 404, "No upload requested for this link");
                return;
            }

            byte[] data;
            using (var buffer = new MemoryStream())
            {
                ctx.Request.InputStream.CopyTo(buffer);
                data = buffer.ToArray();
            }

            if (data.Length != (long)request["filesize"] || Md5(data) != (string)request["filemd5"])
            {
                Reply(ctx, 400, "Upload does not match its size and MD5 in the request");
                return;
            }

            m_pendingUploads.Remove(id);
            File.WriteAllBytes(Path.Combine(m_uploadsDir, Path.GetFileName((string)request["filename"])), data);
            Reply(ctx, 200, "OK");
        }

        static string Md5(byte[] data) => Hex(MD5.Create().ComputeHash(data));

        static string Hex(byte[] hash) => string.Concat(hash.Select(x => x.ToString("x2")));

        static void Reply(HttpListenerContext ctx, int status, string text) => Reply(ctx, status, Encoding.UTF8.GetBytes(text));

        static void Reply(HttpListenerContext ctx, int status, byte[] data)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }
    }
}
