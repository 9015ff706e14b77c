using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Bentley.Connect.Client.CloudLib.Tests;
using Newtonsoft.Json.Linq;

namespace Bentley.Connect.Client.PrefSyncAPI.Tests
{
    /// <summary>
    /// The sync data service and its blob store on 127.0.0.1: preference records, their files (each with a blob
    /// address on this server) and the blobs; also the agreement service that sign-in asks.
    /// A request whose bearer token is not AcceptedToken is refused (401).
    /// </summary>
    sealed class SyncServer : IDisposable
    {
        const string Repo = "/v2.4/Repositories/BentleyCONNECT--Main/";
        readonly HttpListener listener = new HttpListener();
        public readonly string Url = "http://127.0.0.1:" + LocalServer.FreePort();
        public readonly Dictionary<string, JObject> Prefs = new Dictionary<string, JObject>();
        public readonly Dictionary<string, JObject> Files = new Dictionary<string, JObject>();
        public readonly Dictionary<string, byte[]> Blobs = new Dictionary<string, byte[]>();
        public string AcceptedToken;
        int etag;

        public SyncServer()
        {
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Loop);
        }

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = await listener.GetContextAsync(); } catch { return; }
                try { lock (this) Handle(c.Request, c.Response); }
                catch { c.Response.StatusCode = 500; }
                c.Response.Close();
            }
        }

        static JObject Instance(string id, string className, JObject properties)
        {
            return new JObject { ["instanceId"] = id, ["className"] = className, ["schemaName"] = "Prefs", ["properties"] = properties };
        }

        JObject FileInstance(string id)
        {
            var p = (JObject)Files[id].DeepClone();
            p["AccessUrl"] = Url + "/devstoreaccount1/prefs/" + id + "?sv=2018-03-28&sr=b&sp=rw&sig=test";
            return Instance(id, "File", p);
        }

        void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath, query = Uri.UnescapeDataString(request.Url.Query.Replace('+', ' '));
            byte[] body = new byte[0];
            using (var m = new MemoryStream()) { request.InputStream.CopyTo(m); body = m.ToArray(); }

            if (path == "/rest/Agreements/1/Types/EULA/state") { Reply(response, 200, "{\"accepted\":true}"); return; }
            Match blob = Regex.Match(path, "^/devstoreaccount1/prefs/(.+)$");
            if (blob.Success)
            {
                string id = blob.Groups[1].Value;
                response.AddHeader("ETag", "\"0x" + (request.HttpMethod == "PUT" ? ++etag : etag) + "\"");
                response.AddHeader("Last-Modified", DateTime.UtcNow.ToString("R"));
                response.AddHeader("x-ms-blob-type", "BlockBlob");
                if (request.HttpMethod == "PUT") { Blobs[id] = body; response.StatusCode = 201; return; }
                if (!Blobs.ContainsKey(id)) { response.StatusCode = 404; return; }
                response.ContentLength64 = Blobs[id].Length;
                if (request.HttpMethod == "GET") response.OutputStream.Write(Blobs[id], 0, Blobs[id].Length);
                return;
            }
            if (!path.StartsWith(Repo)) { Reply(response, 404, "{}"); return; }
            if (request.Headers["Authorization"] != "Bearer " + AcceptedToken) { Reply(response, 401, "{\"errorId\":\"InvalidToken\"}"); return; }

            string[] route = path.Substring(Repo.Length).Split('/');
            string cls = route.Length > 1 ? route[1] : null, id2 = route.Length > 2 ? route[2] : null;
            JObject props = body.Length > 0 ? (JObject)JObject.Parse(Encoding.UTF8.GetString(body))["instance"]["properties"] : null;
            if (cls == "File")
            {
                if (request.HttpMethod == "GET" && id2 == null)
                {
                    string prefId = Regex.Match(query, "PrefId eq '(.*)'").Groups[1].Value;
                    Reply(response, 200, new JObject { ["instances"] = new JArray(Files.Where(f => (string)f.Value["PrefId"] == prefId).Select(f => FileInstance(f.Key))) }.ToString());
                }
                else if (request.HttpMethod == "GET") Reply(response, Files.ContainsKey(id2) ? 200 : 404, new JObject { ["instances"] = new JArray(Files.ContainsKey(id2) ? new[] { FileInstance(id2) } : new JObject[0]) }.ToString());
                else if (request.HttpMethod == "POST" && id2 == null)
                {
                    string id = Guid.NewGuid().ToString();
                    Files[id] = new JObject { ["PrefId"] = props["PrefId"], ["FilePath"] = null, ["LogicalFileName"] = null };
                    Reply(response, 201, new JObject { ["changedInstance"] = new JObject { ["change"] = "Created", ["instanceAfterChange"] = FileInstance(id) } }.ToString());
                }
                else if (request.HttpMethod == "POST") { Files[id2].Merge(props); Reply(response, 200, "{}"); }
                else { Files.Remove(id2); Blobs.Remove(id2); Reply(response, 200, "{}"); }
                return;
            }
            if (request.HttpMethod == "GET")
            {
                string projectId = Regex.Match(query, "ProjectId eq '(.*)'").Groups[1].Value;
                var found = Prefs.Where(p => (string)p.Value["class"] == cls && (id2 == null ? (string)p.Value["ProjectId"] == projectId : p.Key == id2));
                Reply(response, 200, new JObject { ["instances"] = new JArray(found.Select(p => Instance(p.Key, cls, Props(p.Value)))) }.ToString());
            }
            else if (request.HttpMethod == "POST" && id2 == null)
            {
                string id = Guid.NewGuid().ToString();
                props["class"] = cls;
                props["LastModified"] = DateTimeOffset.UtcNow.ToString("o");
                Prefs[id] = props;
                Reply(response, 201, new JObject { ["changedInstance"] = new JObject { ["change"] = "Created", ["instanceAfterChange"] = Instance(id, cls, Props(props)) } }.ToString());
            }
            else if (request.HttpMethod == "POST") { Prefs[id2].Merge(props); Reply(response, 200, "{}"); }
            else { Prefs.Remove(id2); Reply(response, 200, "{}"); }
        }

        static JObject Props(JObject stored)
        {
            var p = (JObject)stored.DeepClone();
            p.Remove("class");
            return p;
        }

        static void Reply(HttpListenerResponse response, int status, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = "application/json";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
