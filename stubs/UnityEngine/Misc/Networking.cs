// Stand-in for the Unity engine: WWW, WWWForm and UnityWebRequest doing real HTTP with HttpClient (or reading file:// URLs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    // One HTTP exchange run in the background; the engine side polls isDone from coroutines.
    internal class WebExchange
    {
        /// <summary>
        /// Unity's UnityWebRequest has no timeout by default (timeout 0). Here every exchange is
        /// cut off after 60 seconds and reports networkError "Request timeout".
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        private volatile bool done;

        public bool isDone
        {
            get { return done; }
        }

        public byte[] data { get; private set; }
        public long responseCode { get; private set; }
        public string networkError { get; private set; }
        public string httpError { get; private set; }

        // The exchanges not yet done, that EngineLoop waits for in real time.
        internal static int pending;

        public void Start(string url, string method, byte[] body, string contentType)
        {
            System.Threading.Interlocked.Increment(ref pending);
            Task.Run(() => Run(url, method, body, contentType));
        }

        // GAME_HTTP_HOSTS="host=http://127.0.0.1:8080;other.host=http://localhost:9000" points named hosts at local servers.
        internal static string MapUrl(string url)
        {
            string map = Environment.GetEnvironmentVariable("GAME_HTTP_HOSTS");
            Uri uri;
            if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return url;
            }
            foreach (string entry in map.Split(';'))
            {
                int eq = entry.IndexOf('=');
                if (eq > 0 && string.Equals(entry.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                {
                    return entry.Substring(eq + 1).Trim().TrimEnd('/') + uri.PathAndQuery;
                }
            }
            return url;
        }

        private async Task Run(string url, string method, byte[] body, string contentType)
        {
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    data = File.ReadAllBytes(LocalPath(url));
                    responseCode = 200;
                    return;
                }
                using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), MapUrl(url)))
                {
                    if (body != null)
                    {
                        request.Content = new ByteArrayContent(body);
                        if (!string.IsNullOrEmpty(contentType))
                        {
                            request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                        }
                    }
                    using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                    {
                        data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        responseCode = (long)response.StatusCode;
                        if (!response.IsSuccessStatusCode)
                        {
                            httpError = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                networkError = e is TaskCanceledException ? "Request timeout" : (e.InnerException ?? e).Message;
            }
            finally
            {
                data = data ?? new byte[0];
                done = true;
                System.Threading.Interlocked.Decrement(ref pending);
            }
        }

        private static string LocalPath(string url)
        {
            string path = Uri.UnescapeDataString(url.Substring(5));
            while (path.StartsWith("//"))
            {
                path = path.Substring(1);
            }
            if (path.Length > 2 && path[0] == '/' && path[2] == ':')
            {
                path = path.Substring(1);
            }
            return path;
        }

        // Reads the size of a PNG image; other formats give a small blank texture.
        internal static Texture2D MakeTexture(byte[] bytes)
        {
            int width = 8;
            int height = 8;
            if (bytes != null && bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == (byte)'P')
            {
                // Unity decodes the image; here only the size is taken, from the big-endian width
                // and height in the PNG header, and the pixels stay blank.
                width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            }
            return new Texture2D(width, height, TextureFormat.RGBA32, false);
        }
    }

    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        // Kept with the form for the SDK stand-ins that take one (FB.API); the HTTP body (data) carries the text fields only.
        internal readonly List<KeyValuePair<string, byte[]>> binaryFields = new List<KeyValuePair<string, byte[]>>();

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            binaryFields.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
        }

        public byte[] data
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                foreach (KeyValuePair<string, string> pair in fields)
                {
                    if (builder.Length > 0)
                    {
                        builder.Append('&');
                    }
                    builder.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value));
                }
                return Encoding.UTF8.GetBytes(builder.ToString());
            }
        }
    }

    public class WWW : CustomYieldInstruction
    {
        private readonly WebExchange exchange = new WebExchange();
        private Texture2D loadedTexture;

        public WWW(string url)
        {
            this.url = url;
            exchange.Start(url, "GET", null, null);
        }

        public string url { get; private set; }

        public override bool keepWaiting
        {
            get { return !exchange.isDone; }
        }

        public bool isDone
        {
            get { return exchange.isDone; }
        }

        public string error
        {
            get { return exchange.isDone ? (exchange.networkError ?? exchange.httpError) : null; }
        }

        public byte[] bytes
        {
            get { return exchange.isDone ? exchange.data : new byte[0]; }
        }

        public string text
        {
            get { return exchange.isDone ? Encoding.UTF8.GetString(exchange.data) : ""; }
        }

        public Texture2D texture
        {
            get
            {
                if (loadedTexture == null)
                {
                    loadedTexture = WebExchange.MakeTexture(bytes);
                }
                return loadedTexture;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            Texture2D source = WebExchange.MakeTexture(bytes);
            texture.width = source.width;
            texture.height = source.height;
            texture.SetPixels(source.GetPixels());
        }
    }

    public struct NetworkPlayer
    {
        public string ipAddress
        {
            // Unity reports the machine's address; here it is always 127.0.0.1.
            get { return "127.0.0.1"; }
        }
    }

    public static class Network
    {
        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(); }
        }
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
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandler
    {
        internal byte[] bytes = new byte[0];

        public byte[] data
        {
            get { return bytes; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UnityWebRequestAsyncOperation : CustomYieldInstruction
    {
        private readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            this.request = request;
        }

        public override bool keepWaiting
        {
            get { return !request.isDone; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        private WebExchange exchange;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public static UnityWebRequest Post(string url, string postData)
        {
            UploadHandlerRaw upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? "")));
            upload.contentType = "application/x-www-form-urlencoded";
            return new UnityWebRequest(url, "POST") { uploadHandler = upload, downloadHandler = new DownloadHandlerBuffer() };
        }

        public static UnityWebRequest Post(string url, WWWForm formData)
        {
            UploadHandlerRaw upload = new UploadHandlerRaw(formData.data);
            upload.contentType = "application/x-www-form-urlencoded";
            return new UnityWebRequest(url, "POST") { uploadHandler = upload, downloadHandler = new DownloadHandlerBuffer() };
        }

        public bool isDone
        {
            get
            {
                if (exchange == null || !exchange.isDone)
                {
                    return false;
                }
                if (downloadHandler != null)
                {
                    // Unity's download handler fills as data arrives. Here it gets the bytes only
                    // when isDone is read and found true, so downloadHandler.data stays empty
                    // until isDone, or the yielded operation's keepWaiting, has been checked.
                    downloadHandler.bytes = exchange.data;
                }
                return true;
            }
        }

        public long responseCode
        {
            get { return isDone ? exchange.responseCode : 0; }
        }

        public bool isNetworkError
        {
            get { return isDone && exchange.networkError != null; }
        }

        public bool isHttpError
        {
            get { return isDone && exchange.networkError == null && exchange.httpError != null; }
        }

        public string error
        {
            get { return isDone ? (exchange.networkError ?? (exchange.httpError != null ? "HTTP/1.1 " + exchange.httpError : null)) : null; }
        }

        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (exchange == null)
            {
                exchange = new WebExchange();
                UploadHandler upload = uploadHandler;
                exchange.Start(url, method, upload != null ? upload.data : null, upload != null ? upload.contentType : null);
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>
        /// Unity aborts the request and frees it; here the exchange keeps running to completion.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
