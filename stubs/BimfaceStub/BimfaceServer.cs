// Stand-in for the Bimface cloud service, which no machine here can reach. It serves the endpoints
// that EvvaRia.Bimface calls on http://127.0.0.1:PORT/ and holds tokens, files, upload policies and
// translations in memory. As a plain stand-in of the converter, it cannot read real DWG or RVT files:
// it "translates" a file by reading it as a JSON array of elements shaped as Bimface.ComponentProperty.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Script.Serialization;
using EvvaRia.Bimface;

namespace BimfaceStub
{
    /// <summary>
    /// Every answer is HTTP 200 with {code, message, data}, as the service answers.
    /// </summary>
    public class BimfaceServer
    {
        public const int DefaultPort = 18080;
        private const string UploadTargetPath = "/oss/upload";

        private readonly string _appKey;
        private readonly string _appSecret;
        private readonly TextWriter _log;
        private readonly HttpListener _listener = new HttpListener();
        private readonly JavaScriptSerializer _json = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
        private readonly Dictionary<string, DateTime> _tokens = new Dictionary<string, DateTime>();
        private readonly Dictionary<long, StoredFile> _files = new Dictionary<long, StoredFile>();
        private readonly Dictionary<string, UploadFilePolicyResponse> _policies = new Dictionary<string, UploadFilePolicyResponse>();
        private long _lastFileId = 1000000;
        private Thread _thread;

        public BimfaceServer(string appKey, string appSecret, int port, TextWriter log)
        {
            _appKey = appKey;
            _appSecret = appSecret;
            _log = log;
            BaseUrl = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(BaseUrl + "/");
        }

        public string BaseUrl { get; private set; }

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public void Stop()
        {
            _listener.Close();
            _thread.Join();
        }

        private class StoredFile
        {
            public UploadFileResponse Upload;
            public byte[] Content;
            public TranslateFileResponse Translation;
            public List<ComponentProperty> Elements;
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            byte[] body;
            using (var buffer = new MemoryStream())
            {
                request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }

            Dictionary<string, object> reply;
            try
            {
                reply = Route(request.HttpMethod, request.Url.AbsolutePath, request.QueryString, request.Headers["Authorization"], request.ContentType, body);
            }
            catch (Exception e)
            {
                reply = Error("system.error", e.Message);
            }

            string line = string.Format("{0} {1} -> {2}", request.HttpMethod, request.Url.PathAndQuery, reply["code"]);
            if (request.HttpMethod == "PUT" && request.Url.AbsolutePath == "/translate")
                line += " body: " + Encoding.UTF8.GetString(body);
            _log.WriteLine(line);

            byte[] answer = Encoding.UTF8.GetBytes(_json.Serialize(reply));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.KeepAlive = false;
            context.Response.ContentLength64 = answer.Length;
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }

        private Dictionary<string, object> Route(string method, string path, NameValueCollection query, string authorization, string contentType, byte[] body)
        {
            if (method == "POST" && path == "/oauth2/token")
                return SignIn(authorization);
            // The storage that the policy names checks the policy's key and signature instead.
            if (method == "POST" && path == UploadTargetPath)
                return UploadByPolicy(contentType, body);
            if (!Authorized(authorization))
                return Error("authentication.failed", "the access token is missing, unknown or expired");

            switch (method + " " + path)
            {
                case "PUT /upload":
                    return Ok(Store(query["name"], body));
                // Only the source fileId and the priority are read from the body; the config and
                // callback are ignored here, whereas the service shapes its output by the config
                // and notifies the callback URL when the translation ends.
                case "PUT /translate":
                    return Translate(body);
                case "GET /translate":
                    return TranslateStatus(long.Parse(query["fileId"]));
                case "GET /view/token":
                    return ViewToken(query["fileId"], query["integrateId"], query["compareId"]);
                case "DELETE /file":
                    if (!_files.Remove(long.Parse(query["fileId"])))
                        return Error("file.not.found", "no file " + query["fileId"]);
                    return Ok(null);
                case "DELETE /integrate":
                    return Error("integration.not.found", "no integration " + query["integrateId"]);
                case "DELETE /v2/compare":
                    return Error("model.compare.not.found", "no comparison " + query["compareId"]);
            }

            var policyPath = Regex.Match(path, @"^/bdfs/data/v1/projects/([^/]+)/fileItems/policy$");
            if (method == "GET" && policyPath.Success)
                return Ok(IssuePolicy(policyPath.Groups[1].Value, query["parentPath"]));

            var elementsPath = Regex.Match(path, @"^/data/v2/files/(\d+)/(elementIds|elements)$");
            if (elementsPath.Success)
            {
                StoredFile file;
                _files.TryGetValue(long.Parse(elementsPath.Groups[1].Value), out file);
                string state = TranslatedState(file);
                if (state != null)
                    return Error(state, "the file has no translated elements");
                if (method == "GET" && elementsPath.Groups[2].Value == "elementIds")
                    return Ok(file.Elements.Select(x => x.elementId).ToList());
                if (method == "POST" && elementsPath.Groups[2].Value == "elements")
                    return Ok(SelectElements(file, _json.Deserialize<ElementPropertyFilterRequest>(Encoding.UTF8.GetString(body))));
            }
            return Error("system.error", "no endpoint " + method + " " + path);
        }

        private Dictionary<string, object> SignIn(string authorization)
        {
            string expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(_appKey + ":" + _appSecret));
            if (authorization != expected)
                return Error("authentication.failed", "the app key or secret is wrong");

            string token = Guid.NewGuid().ToString("N");
            DateTime expireTime = DateTime.Now.AddHours(24);
            _tokens.Add(token, expireTime);
            return Ok(new Dictionary<string, object>()
            {
                { "token", token },
                { "expireTime", expireTime.ToString("yyyy-MM-dd HH:mm:ss") }
            });
        }

        private bool Authorized(string authorization)
        {
            DateTime expireTime;
            return authorization != null
                && authorization.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase)
                && _tokens.TryGetValue(authorization.Substring("bearer ".Length), out expireTime)
                && expireTime > DateTime.Now;
        }

        private UploadFileResponse Store(string name, byte[] content)
        {
            string etag;
            using (var md5 = MD5.Create())
            {
                etag = BitConverter.ToString(md5.ComputeHash(content)).Replace("-", "").ToLowerInvariant();
            }
            var upload = new UploadFileResponse()
            {
                fileId = ++_lastFileId,
                name = name,
                length = content.Length,
                suffix = Path.GetExtension(name).TrimStart('.'),
                etag = etag,
                createTime = DateTime.Now,
                status = "success"
            };
            _files.Add(upload.fileId.Value, new StoredFile() { Upload = upload, Content = content });
            return upload;
        }

        private UploadFilePolicyResponse IssuePolicy(string projectId, string parentPath)
        {
            string sourceId = Guid.NewGuid().ToString("N");
            long expire = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds();
            string objectKey = string.Format("{0}{1}/{2}", projectId, parentPath, sourceId);
            var policy = new UploadFilePolicyResponse()
            {
                host = BaseUrl + UploadTargetPath,
                objectKey = objectKey,
                policy = Convert.ToBase64String(Encoding.UTF8.GetBytes(objectKey + ";" + expire)),
                accessId = _appKey,
                signature = Guid.NewGuid().ToString("N"),
                callbackBody = "sourceId=" + sourceId,
                expire = expire,
                sourceId = sourceId
            };
            _policies.Add(objectKey, policy);
            return policy;
        }

        private Dictionary<string, object> UploadByPolicy(string contentType, byte[] body)
        {
            var fields = ReadMultipart(contentType, body);
            byte[] key, signature;
            UploadFilePolicyResponse policy;
            if (!fields.TryGetValue("key", out key)
                || !_policies.TryGetValue(Encoding.UTF8.GetString(key), out policy)
                || !fields.TryGetValue("signature", out signature)
                || Encoding.UTF8.GetString(signature) != policy.signature)
                return Error("authentication.failed", "the upload key or signature was not issued here");

            _policies.Remove(policy.objectKey);
            return Ok(Store(Encoding.UTF8.GetString(fields["name"]), fields["file"]));
        }

        /// <summary>
        /// The parts of a multipart/form-data body by their field name.
        /// </summary>
        private static Dictionary<string, byte[]> ReadMultipart(string contentType, byte[] body)
        {
            string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + "boundary=".Length);
            byte[] delimiter = Encoding.ASCII.GetBytes("\r\n" + boundary);
            byte[] headerEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
            var fields = new Dictionary<string, byte[]>();

            // The first boundary opens the body; every later one follows a CRLF.
            int partStart = IndexOf(body, Encoding.ASCII.GetBytes(boundary), 0);
            while (partStart >= 0)
            {
                int headersEnd = IndexOf(body, headerEnd, partStart);
                int partEnd = IndexOf(body, delimiter, partStart + 1);
                if (headersEnd < 0 || partEnd < 0)
                    break;
                string headers = Encoding.UTF8.GetString(body, partStart, headersEnd - partStart);
                string name = Regex.Match(headers, "; name=\"([^\"]*)\"").Groups[1].Value;
                int contentStart = headersEnd + headerEnd.Length;
                var content = new byte[partEnd - contentStart];
                Array.Copy(body, contentStart, content, 0, content.Length);
                fields[name] = content;
                partStart = partEnd + 2;
            }
            return fields;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int start)
        {
            for (int i = start; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                    j++;
                if (j == pattern.Length)
                    return i;
            }
            return -1;
        }

        private Dictionary<string, object> Translate(byte[] body)
        {
            var request = (Dictionary<string, object>)_json.DeserializeObject(Encoding.UTF8.GetString(body));
            var source = request["source"] as Dictionary<string, object>;
            StoredFile file;
            if (source == null || !_files.TryGetValue(Convert.ToInt64(source["fileId"]), out file))
                return Error("file.not.found", "no file to translate");

            file.Translation = new TranslateFileResponse()
            {
                fileId = file.Upload.fileId,
                name = file.Upload.name,
                priority = Convert.ToInt32(request["priority"]),
                createTime = DateTime.Now,
                status = "processing"
            };
            file.Elements = null;
            try
            {
                file.Elements = _json.Deserialize<List<ComponentProperty>>(Encoding.UTF8.GetString(file.Content));
            }
            catch (Exception)
            {
            }
            if (file.Elements == null)
            {
                file.Translation.status = "failed";
                file.Translation.reason = "the stand-in reads a model only as a JSON array of elements";
            }
            return Ok(file.Translation);
        }

        /// <summary>
        /// A translation under way is done by the next status query.
        /// </summary>
        private Dictionary<string, object> TranslateStatus(long fileId)
        {
            StoredFile file;
            if (!_files.TryGetValue(fileId, out file))
                return Error("file.not.found", "no file " + fileId);
            if (file.Translation == null)
                return Error("file.has.not.translated", "the file has not been translated");
            if (file.Translation.status == "processing")
                file.Translation.status = "success";
            return Ok(file.Translation);
        }

        private Dictionary<string, object> ViewToken(string fileId, string integrateId, string compareId)
        {
            if (integrateId != null)
                return Error("integration.not.found", "no integration " + integrateId);
            if (compareId != null)
                return Error("model.compare.not.found", "no comparison " + compareId);

            StoredFile file;
            _files.TryGetValue(long.Parse(fileId), out file);
            string state = TranslatedState(file);
            if (state != null)
                return Error(state, "no view token for file " + fileId);
            return Ok(Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// The error code that keeps a file from being viewed or read, or null when it is translated.
        /// </summary>
        private static string TranslatedState(StoredFile file)
        {
            if (file == null)
                return "file.not.found";
            if (file.Translation == null)
                return "file.has.not.translated";
            if (file.Translation.status == "processing")
                return "file.is.translating";
            if (file.Translation.status == "failed")
                return "file.translate.failed";
            return null;
        }

        /// <summary>
        /// The asked elements in the file's order; a filter keeps only its groups and, in each, its keys.
        /// </summary>
        private static List<ComponentProperty> SelectElements(StoredFile file, ElementPropertyFilterRequest request)
        {
            var elements = file.Elements.Where(x => request.elementIds.Contains(x.elementId));
            if (request.filter == null)
                return elements.ToList();

            return elements.Select(x => new ComponentProperty()
            {
                boundingBox = x.boundingBox,
                elementId = x.elementId,
                familyGuid = x.familyGuid,
                guid = x.guid,
                name = x.name,
                properties = x.properties
                    .Where(g => request.filter.Any(f => f.group == g.group))
                    .Select(g => new CommonPropertyGroup()
                    {
                        group = g.group,
                        items = g.items.Where(i => request.filter.Any(f => f.group == g.group && f.keys.Contains(i.key))).ToList()
                    }).ToList()
            }).ToList();
        }

        private static Dictionary<string, object> Ok(object data)
        {
            return new Dictionary<string, object>() { { "code", "success" }, { "message", "" }, { "data", data } };
        }

        private static Dictionary<string, object> Error(string code, string message)
        {
            return new Dictionary<string, object>() { { "code", code }, { "message", message }, { "data", null } };
        }
    }
}
