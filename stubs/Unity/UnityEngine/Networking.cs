// Stand-in for UnityEngine.Networking: UnityWebRequest does real HTTP through HttpClient. The
// setting GAME_SERVER replaces the scheme, host and port of every address that the client calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public static class ServerAddress
    {
        /// <summary>The address with GAME_SERVER's scheme, host and port; ws for wss and ws when the setting is http.</summary>
        public static string Map(string url)
        {
            string setting = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(setting)) return url;
            var server = new Uri(setting);
            var u = new UriBuilder(url) { Host = server.Host, Port = server.Port };
            bool socket = u.Scheme == "ws" || u.Scheme == "wss";
            u.Scheme = socket ? (server.Scheme == "https" ? "wss" : "ws") : server.Scheme;
            return u.Uri.ToString();
        }
    }

    public class UploadHandler
    {
        public byte[] data { get; protected set; }
        internal string contentType;
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get { return Texture2D.FromBytes(data, ""); } }
    }

    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }

    public class MultipartFormFileSection : IMultipartFormSection
    {
        public MultipartFormFileSection(string name, byte[] data, string fileName, string contentType)
        {
            sectionName = name;
            sectionData = data;
            this.fileName = fileName;
            this.contentType = contentType;
        }

        public string sectionName { get; }
        public byte[] sectionData { get; }
        public string fileName { get; }
        public string contentType { get; }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public bool isDone { get; private set; }

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            var form = new MultipartFormDataContent();
            foreach (IMultipartFormSection s in multipartFormSections)
            {
                var part = new ByteArrayContent(s.sectionData);
                if (s.contentType != null) part.Headers.ContentType = MediaTypeHeaderValue.Parse(s.contentType);
                if (s.fileName != null) form.Add(part, s.sectionName, s.fileName); else form.Add(part, s.sectionName);
            }
            var upload = new UploadHandlerRaw(form.ReadAsByteArrayAsync().Result);
            upload.contentType = form.Headers.ContentType.ToString();
            return new UnityWebRequest(uri, "POST") { uploadHandler = upload, downloadHandler = new DownloadHandlerBuffer() };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            string address = ServerAddress.Map(url);
            // Run goes to a worker thread and isDone is set there when it ends, not by the engine
            // between frames as in Unity; a second call sends again, where Unity throws
            // InvalidOperationException.
            Task.Run(() => Run(address)).ContinueWith(_ => { isDone = true; op.done = true; });
            return op;
        }

        async Task Run(string address)
        {
            using var cts = new CancellationTokenSource(timeout > 0 ? TimeSpan.FromSeconds(timeout) : Timeout.InfiniteTimeSpan);
            try
            {
                var msg = new HttpRequestMessage(new HttpMethod(method), address);
                if (uploadHandler?.data != null)
                {
                    msg.Content = new ByteArrayContent(uploadHandler.data);
                    string type = headers.FirstOrDefault(h => h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)).Value ?? uploadHandler.contentType;
                    // With no header and no handler type the body goes without Content-Type, where
                    // Unity's UploadHandler falls back to application/octet-stream.
                    if (type != null) msg.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(type);
                }
                foreach (var h in headers.Where(h => !h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)))
                {
                    msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using HttpResponseMessage resp = await client.SendAsync(msg, cts.Token);
                responseCode = (long)resp.StatusCode;
                byte[] body = await resp.Content.ReadAsByteArrayAsync(cts.Token);
                if (downloadHandler != null) downloadHandler.data = body;
                if (responseCode >= 400)
                {
                    isHttpError = true;
                    error = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                // The exception's own message is kept, not Unity's fixed error texts, such as the
                // one for an unreachable host.
                error = e is OperationCanceledException ? "Request timeout" : e.Message;
            }
        }

        /// <summary>
        /// Does nothing, while Unity's Dispose frees the request's native resources.
        /// </summary>
        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
        }
    }
}
