// Stand-in for UnityEngine.Networking and UnityEngine.WWW (the Unity engine's web access): real reads of files and http(s) URLs.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Reads a file path, a file:// URL (at once) or an http(s) URL (in the background).</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly Task<Networking.Fetched> task;
        Networking.Fetched got;

        public WWW(string url)
        {
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                task = Networking.Fetched.Get("GET", url);
                return;
            }
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            got = File.Exists(path) ? new Networking.Fetched { code = 200, body = File.ReadAllBytes(path) } : new Networking.Fetched { failure = "Cannot open " + path };
        }

        public bool isDone
        {
            get
            {
                if (got == null && task.IsCompleted) got = task.Result;
                return got != null;
            }
        }
        public override bool keepWaiting => !isDone;
        public byte[] bytes => isDone && got.error == null ? got.body : null;
    }
}

namespace UnityEngine.Networking
{
    internal class Fetched
    {
        /// <summary>
        /// Any request running past 30 seconds ends as a network error, while a UnityWebRequest has
        /// no timeout unless one is set.
        /// </summary>
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        public long code;
        public byte[] body = new byte[0];
        public string failure, reason;
        public string error => failure ?? (code >= 400 ? "HTTP/1.1 " + code + " " + reason : null);

        public static async Task<Fetched> Get(string method, string url)
        {
            try
            {
                using HttpResponseMessage r = await Client.SendAsync(new HttpRequestMessage(new HttpMethod(method), url));
                return new Fetched { code = (long)r.StatusCode, reason = r.ReasonPhrase, body = await r.Content.ReadAsByteArrayAsync() };
            }
            catch (Exception e)
            {
                return new Fetched { failure = e.InnerException?.Message ?? e.Message };
            }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";

        public string url, method;
        public DownloadHandler downloadHandler;
        internal Fetched result;
        internal UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        /// <summary>Starts the fetch; a coroutine yielding the returned operation waits for the answer.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            operation = new UnityWebRequestAsyncOperation { request = this, task = Fetched.Get(method, url) };
            return operation;
        }

        public bool isDone => operation != null && operation.isDone;
        public long responseCode => result?.code ?? 0;
        public bool isNetworkError => result?.failure != null;
        public bool isHttpError => result != null && result.failure == null && result.code >= 400;
        public string error => result?.error;

        public void Dispose() { downloadHandler = null; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest request;
        internal Task<Fetched> task;

        public UnityWebRequest webRequest => request;

        /// <summary>Once the answer has arrived, hands the body to the download handler (on the game's thread).</summary>
        public override bool isDone
        {
            get
            {
                if (request.result == null && task.IsCompleted)
                {
                    request.result = task.Result;
                    if (request.result.failure == null) request.downloadHandler?.Deliver(request.result.body);
                }
                return request.result != null;
            }
        }
        /// <summary>
        /// Progress jumps from 0 to 1 when the answer arrives, where Unity reports intermediate
        /// values as the download runs.
        /// </summary>
        public override float progress => isDone ? 1 : 0;
    }

    /// <summary>Gets the body through ReceiveData, then CompleteContent; subclasses keep it.</summary>
    public class DownloadHandler
    {
        public bool isDone { get; private set; }

        protected virtual bool ReceiveData(byte[] data, int dataLength) => true;
        protected virtual void CompleteContent() { }

        internal void Deliver(byte[] body)
        {
            if (body.Length > 0) ReceiveData(body, body.Length);
            isDone = true;
            CompleteContent();
        }
    }

    public class DownloadHandlerScript : DownloadHandler
    {
        public DownloadHandlerScript() { }
        /// <summary>
        /// The buffer is ignored, and Deliver hands the whole body to ReceiveData in one call,
        /// whereas Unity delivers it in chunks no larger than this buffer.
        /// </summary>
        public DownloadHandlerScript(byte[] preallocatedBuffer) { }
    }
}
