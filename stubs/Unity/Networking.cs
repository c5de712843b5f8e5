// Stand-in for the Unity engine: UnityWebRequest, WWWForm and the download handlers, doing real HTTP through
// HttpClient. The request runs off the main thread; its operation turns done on the frame loop, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public Dictionary<string, string> Headers => headers;
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;
        public WWW(string url) { request = UnityWebRequest.Get(url); request.SendWebRequest(); }
        public override bool keepWaiting => !request.isDone;
        public bool isDone => request.isDone;
        public float progress => request.downloadProgress;
        public string text => request.downloadHandler.text;
        public byte[] bytes => request.downloadHandler.data;
        public string error => request.error;
        /// <summary>
        /// Unity would load the downloaded bundle. This stub always gives null.
        /// </summary>
        public AssetBundle assetBundle => null;
        public void Dispose() => request.Dispose();
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes;
        public byte[] data => bytes;
        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);
        public bool isDone { get; internal set; }
        internal virtual void Received(byte[] data) => bytes = data;
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture() { }
        public DownloadHandlerTexture(bool readable) { }
        public Texture2D texture { get; private set; }

        internal override void Received(byte[] data)
        {
            base.Received(data);
            var t = new Texture2D(2, 2);
            if (t.LoadImage(data)) texture = t;
        }

        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;
        public DownloadHandlerFile(string path) { this.path = path; }
        public bool removeFileOnAbort { get; set; }
        internal override void Received(byte[] data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
        }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] data;
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) => GetTexture(uri);
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        UnityWebRequestAsyncOperation operation;
        HttpContent content;
        long received, expected = -1;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) : this(url, "GET") { }
        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        /// <summary>
        /// Unity applies this value as a timeout in seconds, with 0 meaning none. This stub never
        /// reads it, and every request instead has the shared client's fixed 30-second limit.
        /// </summary>
        public int timeout { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; }
        public bool isDone => operation != null && operation.isDone;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public float downloadProgress => isDone ? 1 : expected > 0 ? (float)received / expected : 0;
        public ulong downloadedBytes => (ulong)received;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            var r = new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer() };
            r.content = new FormUrlEncodedContent(form.fields);
            foreach (var h in form.headers) r.SetRequestHeader(h.Key, h.Value);
            return r;
        }

        public static UnityWebRequest Post(string uri, string postData)
        {
            var r = new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer() };
            r.content = new StringContent(postData, Encoding.UTF8, "application/x-www-form-urlencoded");
            return r;
        }

        public void SetRequestHeader(string name, string value) => headers[name] = value;
        /// <summary>
        /// Unity returns the named header from the response. This stub always returns null, even
        /// after the request completes.
        /// </summary>
        public string GetResponseHeader(string name) => null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            downloadHandler ??= new DownloadHandlerBuffer();
            // Like Unity, a url without a scheme is taken as http.
            var target = url.Contains("://") ? url : "http://" + url.TrimStart('/');
            Engine.IOStarted();
            System.Threading.Tasks.Task.Run(async () =>
            {
                byte[] body = null;
                try
                {
                    var msg = new HttpRequestMessage(new HttpMethod(method), target);
                    if (content != null) msg.Content = content;
                    else if (uploadHandler?.data != null) msg.Content = new ByteArrayContent(uploadHandler.data);
                    foreach (var h in headers) msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (var resp = await client.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                    {
                        responseCode = (long)resp.StatusCode;
                        expected = resp.Content.Headers.ContentLength ?? -1;
                        using (var stream = await resp.Content.ReadAsStreamAsync().ConfigureAwait(false))
                        {
                            var ms = new MemoryStream();
                            var buffer = new byte[16384];
                            int n;
                            while ((n = await stream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
                            {
                                ms.Write(buffer, 0, n);
                                received += n;
                            }
                            body = ms.ToArray();
                        }
                        if (!resp.IsSuccessStatusCode)
                        {
                            result = Result.ProtocolError;
                            error = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    result = Result.ConnectionError;
                    error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
                }
                Engine.Post(() =>
                {
                    if (result == Result.InProgress) result = Result.Success;
                    if (body != null && result != Result.ConnectionError) downloadHandler.Received(body);
                    downloadHandler.isDone = true;
                    operation.Finish();
                });
                Engine.IOEnded();
            });
            return operation;
        }

        /// <summary>
        /// Unity's Abort cancels a running request, and Dispose releases it and, when
        /// disposeDownloadHandlerOnDispose is set, its download handler. Both are empty here, so a
        /// request keeps running and still finishes on the frame loop.
        /// </summary>
        public void Abort() { }
        public void Dispose() { }
    }
}
