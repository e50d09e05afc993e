// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking): real HTTP over HttpClient; UNITY_HOST_MAP maps the app's hosts to this machine; file:// reads files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) => webRequest = request;

        public UnityWebRequest webRequest { get; }
    }

    public class DownloadHandler
    {
        internal byte[] bytes = new byte[0];

        public byte[] data => bytes;
        public string text => new StreamReader(new MemoryStream(bytes)).ReadToEnd();

        internal async Task Receive(Stream body)
        {
            var m = new MemoryStream();
            await body.CopyToAsync(m);
            bytes = m.ToArray();
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler;

    public class UploadHandlerRaw
    {
        public UploadHandlerRaw(byte[] data) => this.data = data;

        public byte[] data { get; }
        public string contentType { get; set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        /// <summary>
        /// Every request here gives up after ten minutes, unlike Unity, where the default timeout
        /// of zero means a request never times out.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromMinutes(10) };
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method = "GET", DownloadHandler downloadHandler = null, UploadHandlerRaw uploadHandler = null)
        {
            uri = Uri.TryCreate(url, UriKind.Absolute, out var u) ? u : new Uri(Path.GetFullPath(url));
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public Uri uri { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandlerRaw uploadHandler { get; set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer());

        public static UnityWebRequest Post(string uri, string postData, string contentType) =>
            new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(),
                new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = contentType });

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent.");
            }
            operation = new UnityWebRequestAsyncOperation(this);
            Task.Run(Run);
            return operation;
        }

        private async Task Run()
        {
            var handler = downloadHandler ?? new DownloadHandler();
            try
            {
                var target = Map(uri);
                if (target.IsFile)
                {
                    await using var file = File.OpenRead(target.LocalPath);
                    await handler.Receive(file);
                    Finish(Result.Success, 200, null);
                    return;
                }
                using var request = new HttpRequestMessage(new HttpMethod(method), target);
                if (uploadHandler?.data != null)
                {
                    request.Content = new ByteArrayContent(uploadHandler.data);
                    if (uploadHandler.contentType != null)
                    {
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                    }
                }
                foreach (var h in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
                    {
                        request.Content ??= new ByteArrayContent(new byte[0]);
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using var response = await client.SendAsync(request);
                var code = (long)response.StatusCode;
                await handler.Receive(await response.Content.ReadAsStreamAsync());
                Finish(response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError, code,
                    response.IsSuccessStatusCode ? null : "HTTP/1.1 " + code + " " + response.ReasonPhrase);
            }
            catch (IOException e) when (uri.IsFile)
            {
                Finish(Result.ConnectionError, 0, "Cannot open file: " + e.Message);
            }
            catch (Exception e)
            {
                Finish(Result.ConnectionError, 0, "Cannot connect to destination host: " + e.Message);
            }
        }

        private void Finish(Result r, long code, string err)
        {
            responseCode = code;
            error = err;
            result = r;
            operation.Complete();
        }

        internal static Uri Map(Uri uri)
        {
            var map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP");
            if (string.IsNullOrEmpty(map) || uri.IsFile)
            {
                return uri;
            }
            foreach (var entry in map.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = entry.IndexOf('=');
                if (eq > 0 && string.Equals(entry.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                {
                    var target = new Uri(entry.Substring(eq + 1).Trim());
                    return new UriBuilder(uri) { Scheme = target.Scheme, Host = target.Host, Port = target.Port }.Uri;
                }
            }
            return uri;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Dispose frees the request's native
        /// resources and aborts a request still in flight; here a sent request always runs to its
        /// end.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
