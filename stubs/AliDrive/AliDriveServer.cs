// Stands in for the Aliyun Drive API, which these machines cannot reach: only the calls that the
// upload row makes (create with pre-hash or content hash, part PUTs, complete), on 127.0.0.1.
// The files it holds are the files in its folder.
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace AliDrive
{
    public class AliDriveServer
    {
        class Upload
        {
            public string FileId;
            public string Name;
            public long Size;
            public SortedDictionary<int, byte[]> Parts = new SortedDictionary<int, byte[]>();
        }

        readonly HttpListener listener = new HttpListener();
        readonly string token;
        readonly string driveId;
        readonly string folder;
        readonly TextWriter log;
        readonly Dictionary<string, Upload> uploads = new Dictionary<string, Upload>();
        /// <summary>How long a part's upload URL stays valid from when it is handed out.</summary>
        public TimeSpan UrlLifetime;

        public AliDriveServer(int port, string token, string driveId, string folder, TimeSpan urlLifetime, TextWriter log)
        {
            this.token = token;
            this.driveId = driveId;
            this.folder = folder;
            UrlLifetime = urlLifetime;
            this.log = TextWriter.Synchronized(log);
            Directory.CreateDirectory(folder);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        static void Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.WriteLine("usage: AliDrive.exe PORT TOKEN DRIVE_ID FOLDER [URL_LIFETIME_SECONDS]");
                return;
            }
            var lifetime = TimeSpan.FromSeconds(args.Length > 4 ? double.Parse(args[4]) : 3600);
            new AliDriveServer(int.Parse(args[0]), args[1], args[2], args[3], lifetime, Console.Out).Start();
            Console.WriteLine("listening on http://127.0.0.1:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception) when (!listener.IsListening)
                    {
                        return;
                    }
                    var _ = Task.Run(() => Handle(context));
                }
            });
        }

        public void Stop()
        {
            listener.Close();
        }

        void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            int status;
            string body;
            try
            {
                byte[] data;
                using (var buffer = new MemoryStream())
                {
                    request.InputStream.CopyTo(buffer);
                    data = buffer.ToArray();
                }
                string path = request.Url.AbsolutePath;
                if (request.HttpMethod == "PUT" && path.StartsWith("/upload/"))
                {
                    status = PutPart(request.Url, data, out body);
                }
                else if (request.HttpMethod == "POST" && (path == "/adrive/v2/file/createWithFolders" || path == "/v2/file/complete"))
                {
                    var json = JObject.Parse(Encoding.UTF8.GetString(data));
                    if (request.Headers["Authorization"] != "Bearer " + token)
                    {
                        status = 401;
                        body = Error("AccessTokenInvalid", "AccessTokenExpired");
                    }
                    else if ((string)json["drive_id"] != driveId)
                    {
                        status = 404;
                        body = Error("NotFound.Drive", "The resource drive cannot be found.");
                    }
                    else if (path == "/v2/file/complete")
                    {
                        status = Complete(json, out body);
                    }
                    else
                    {
                        status = Create(json, request.Url, out body);
                    }
                }
                else
                {
                    status = 404;
                    body = Error("NotFound", "No such API.");
                }
            }
            catch (Exception ex)
            {
                status = 400;
                body = Error("InvalidParameter", ex.Message);
            }
            log.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + " " + status);
            var reply = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = body.StartsWith("<") ? "application/xml" : "application/json";
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }

        /// <summary>
        /// createWithFolders: with pre_hash, a held file with the same first 1024 bytes answers a
        /// match; with content_hash, a held file with the same content is copied under the new name
        /// (rapid upload). Otherwise an upload is opened with one URL per requested part.
        /// </summary>
        int Create(JObject json, Uri requestUrl, out string body)
        {
            string name = Path.GetFileName((string)json["name"]);
            long size = (long)json["size"];
            var held = Directory.GetFiles(folder);
            if (json["pre_hash"] != null)
            {
                string preHash = ((string)json["pre_hash"]).ToLower();
                if (held.Any(file => Sha1(ReadStart(file, 1024)) == preHash))
                {
                    body = Error("PreHashMatched", "Pre hash matched.");
                    return 409;
                }
            }
            else
            {
                string contentHash = ((string)json["content_hash"]).ToLower();
                string same = held.FirstOrDefault(file => new FileInfo(file).Length == size && Sha1(File.ReadAllBytes(file)) == contentHash);
                if (same != null)
                {
                    File.Copy(same, Path.Combine(folder, name), true);
                    body = new JObject { ["file_id"] = NewId(), ["file_name"] = name, ["rapid_upload"] = true }.ToString();
                    return 201;
                }
            }

            var upload = new Upload { FileId = NewId(), Name = name, Size = size };
            string uploadId = NewId();
            lock (uploads)
            {
                uploads[uploadId] = upload;
            }
            long expires = DateTimeOffset.UtcNow.Add(UrlLifetime).ToUnixTimeMilliseconds();
            var parts = new JArray();
            foreach (var part in (JArray)json["part_info_list"])
            {
                int number = (int)part["part_number"];
                string url = requestUrl.GetLeftPart(UriPartial.Authority) + "/upload/" + uploadId + "/" + number + "?expires=" + expires;
                parts.Add(new JObject { ["part_number"] = number, ["upload_url"] = url });
            }
            body = new JObject
            {
                ["file_id"] = upload.FileId,
                ["upload_id"] = uploadId,
                ["file_name"] = name,
                ["rapid_upload"] = false,
                ["part_info_list"] = parts,
            }.ToString();
            return 201;
        }

        /// <summary>PUT /upload/UPLOAD_ID/PART_NUMBER?expires=MS: keeps the part's bytes.</summary>
        int PutPart(Uri url, byte[] data, out string body)
        {
            var segments = url.AbsolutePath.Split('/');
            long expires = long.Parse(url.Query.Substring(url.Query.IndexOf('=') + 1));
            Upload upload;
            lock (uploads)
            {
                uploads.TryGetValue(segments[2], out upload);
            }
            if (upload == null)
            {
                body = "<Error><Code>NoSuchUpload</Code><Message>The specified upload does not exist.</Message></Error>";
                return 404;
            }
            if (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() >= expires)
            {
                body = "<Error><Code>AccessDenied</Code><Message>Request has expired.</Message></Error>";
                return 403;
            }
            lock (upload)
            {
                upload.Parts[int.Parse(segments[3])] = data;
            }
            body = "";
            return 200;
        }

        /// <summary>complete: joins the parts in order and stores the file when the size is right.</summary>
        int Complete(JObject json, out string body)
        {
            Upload upload;
            lock (uploads)
            {
                uploads.TryGetValue((string)json["upload_id"] ?? "", out upload);
            }
            if (upload == null || upload.FileId != (string)json["file_id"])
            {
                body = Error("NotFound.UploadId", "The upload cannot be found.");
                return 404;
            }
            byte[] content;
            lock (upload)
            {
                content = upload.Parts.Values.SelectMany(part => part).ToArray();
            }
            if (content.Length != upload.Size)
            {
                body = Error("InvalidParameter.Size", "The parts hold " + content.Length + " bytes, not " + upload.Size + ".");
                return 400;
            }
            File.WriteAllBytes(Path.Combine(folder, upload.Name), content);
            lock (uploads)
            {
                uploads.Remove((string)json["upload_id"]);
            }
            body = new JObject
            {
                ["drive_id"] = driveId,
                ["file_id"] = upload.FileId,
                ["name"] = upload.Name,
                ["type"] = "file",
                ["size"] = upload.Size,
                ["content_hash"] = Sha1(content).ToUpper(),
                ["category"] = "others",
            }.ToString();
            return 200;
        }

        static string Error(string code, string message)
        {
            return new JObject { ["code"] = code, ["message"] = message }.ToString();
        }

        static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        static byte[] ReadStart(string file, int count)
        {
            using (var stream = File.OpenRead(file))
            {
                var start = new byte[Math.Min(count, stream.Length)];
                stream.Read(start, 0, start.Length);
                return start;
            }
        }

        static string Sha1(byte[] data)
        {
            using (var sha1 = SHA1.Create())
            {
                return BitConverter.ToString(sha1.ComputeHash(data)).Replace("-", "").ToLower();
            }
        }
    }
}
