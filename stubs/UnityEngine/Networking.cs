// Stand-in for Unity's web layer (UnityWebRequest, WWW, WWWForm): real requests made with
// System.Net.Http on a background task, file:// URLs read from disk. A web host reaches a local
// server only through UnityStandIn.WebHosts; any other host fails as a network error. System.Net
// requests (HttpWebRequest) take the same map through a proxy that closes every other host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityStandIn
{
    /// <summary>Host name to port on 127.0.0.1: the only web addresses the game can reach.</summary>
    public static class WebHosts
    {
        public static readonly Dictionary<string, int> Ports = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>A mapped host goes to its local port, any other to port 0, which refuses (set at boot).</summary>
        internal sealed class MapProxy : System.Net.IWebProxy
        {
            public System.Net.ICredentials Credentials { get; set; }
            public Uri GetProxy(Uri destination) => new Uri("http://127.0.0.1:" + (Ports.TryGetValue(destination.Host, out int port) ? port : 0));
            public bool IsBypassed(Uri host) => false;
        }

        internal sealed class Reply
        {
            public long Code;
            public byte[] Data = new byte[0];
            public string Error;
            public bool NetworkError;
        }

        /// <summary>The local path a file:// URL names (or the string itself when it is a path).</summary>
        internal static string FilePath(string url)
        {
            if (!url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) return url;
            string path = Uri.UnescapeDataString(url.Substring(5)).TrimStart('/');
            return Path.DirectorySeparatorChar == '\\' && path.Length > 1 && path[1] == ':' ? path : "/" + path;
        }

        internal static Task<Reply> Send(string method, string url, byte[] body, string contentType) =>
            Task.Run(async () =>
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    string path = FilePath(url);
                    return File.Exists(path)
                        ? new Reply { Code = 0, Data = File.ReadAllBytes(path) }
                        : new Reply { Error = "Cannot open file " + path, NetworkError = true };
                }
                if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || !Ports.TryGetValue(uri.Host, out int port))
                {
                    return new Reply { Error = "Cannot resolve destination host", NetworkError = true };
                }
                try
                {
                    var request = new HttpRequestMessage(new HttpMethod(method), "http://127.0.0.1:" + port + uri.PathAndQuery);
                    if (body != null)
                    {
                        request.Content = new ByteArrayContent(body);
                        if (contentType != null) request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    using HttpResponseMessage response = await client.SendAsync(request);
                    var reply = new Reply { Code = (long)response.StatusCode, Data = await response.Content.ReadAsByteArrayAsync() };
                    if (reply.Code >= 400) reply.Error = "HTTP/1.1 " + reply.Code + " " + response.ReasonPhrase;
                    return reply;
                }
                catch (Exception e)
                {
                    return new Reply { Error = e.Message, NetworkError = true };
                }
            });
    }
}

namespace UnityEngine
{
    /// <summary>A form the game fills but never sends (it posts its JSON instead), so it keeps nothing.</summary>
    public class WWWForm
    {
        public void AddField(string fieldName, string value) { }
    }

    /// <summary>A download that a coroutine waits on with `yield return www`.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly Task<UnityStandIn.WebHosts.Reply> task;
        private Texture2D tex;

        public WWW(string url)
        {
            this.url = url;
            task = UnityStandIn.WebHosts.Send("GET", url, null, null);
        }

        public string url { get; }
        public bool isDone => task.IsCompleted;
        public override bool keepWaiting => !isDone;

        private UnityStandIn.WebHosts.Reply Reply => isDone ? task.Result : null;

        public string error => Reply?.Error;
        public byte[] bytes => Reply?.Data ?? new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);

        /// <summary>The downloaded image, sized from its header.</summary>
        public Texture2D texture => tex ??= Texture2D.FromImageBytes(Reply?.Data, Path.GetFileNameWithoutExtension(url));

        /// <summary>Frees the native request, which the stand-in does not hold.</summary>
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>What SendWebRequest returns: waits until the request is done.</summary>
    public class UnityWebRequestAsyncOperation : CustomYieldInstruction
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public UnityWebRequest webRequest { get; }
        public bool isDone => webRequest.isDone;
        public override bool keepWaiting => !isDone;
    }

    public class UnityWebRequest : IDisposable
    {
        private Task<UnityStandIn.WebHosts.Reply> task;
        private UnityStandIn.WebHosts.Reply reply;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
            downloadHandler = new DownloadHandlerBuffer();
        }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");

        /// <summary>Posts the string form-encoded, as Unity does.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            byte[] body = Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? ""));
            return new UnityWebRequest(uri, "POST") { uploadHandler = new UploadHandlerRaw(body) { contentType = "application/x-www-form-urlencoded" } };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task = UnityStandIn.WebHosts.Send(method, url, uploadHandler?.data, uploadHandler?.contentType);
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>True once the answer came; it is then handed to the download handler.</summary>
        public bool isDone
        {
            get
            {
                if (reply == null && task != null && task.IsCompleted)
                {
                    reply = task.Result;
                    if (downloadHandler != null) downloadHandler.data = reply.Data;
                }
                return reply != null;
            }
        }

        public string error => isDone ? reply.Error : null;
        public bool isNetworkError => isDone && reply.NetworkError;
        public bool isHttpError => isDone && !reply.NetworkError && reply.Code >= 400;

        /// <summary>Frees the native request and its handlers, which the stand-in does not hold.</summary>
        public void Dispose() { }
    }
}
