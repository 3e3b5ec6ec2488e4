// Stand-in for the Unity engine's web requests (UnityWebRequest, DownloadHandler, CertificateHandler,
// WWW): real HTTP through HttpClient on a background task, and plain file paths or file:// URLs read
// from disk. Completion is taken up on the main thread at the start of a frame, so isDone only
// changes between frames, as in the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>Receives the body of a request.</summary>
    public class DownloadHandler : IDisposable
    {
        internal byte[] m_data;

        public byte[] data { get { return m_data; } }
        public string text { get { return m_data == null ? null : Transport.DecodeText(m_data); } }
        public bool isDone { get; internal set; }

        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    /// <summary>Decides whether a server certificate is accepted (HTTPS only).</summary>
    public class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) { return false; }

        internal bool Validate(byte[] certificateData) { return ValidateCertificate(certificateData); }

        public void Dispose() { }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    /// <summary>A GET request; SendWebRequest starts it and returns an operation a coroutine can yield.</summary>
    public partial class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4,
        }

        static readonly List<UnityWebRequest> s_running = new List<UnityWebRequest>();

        Task<Transport.Response> m_task;
        UnityWebRequestAsyncOperation m_operation;

        public UnityWebRequest() { }

        public UnityWebRequest(string url) { this.url = url; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public Uri uri { get { return new Uri(url); } set { url = value.ToString(); } }
        public string method { get; set; } = "GET";
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public CertificateHandler certificateHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeCertificateHandlerOnDispose { get; set; } = true;
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public Result result { get; private set; }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }
        public float downloadProgress { get { return isDone ? 1f : 0f; } }
        public ulong downloadedBytes { get { return (ulong)(downloadHandler?.m_data?.Length ?? 0); } }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public static UnityWebRequest Get(Uri uri) { return Get(uri.ToString()); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its method cannot be called again");
            m_operation = new UnityWebRequestAsyncOperation { webRequest = this };
            CertificateHandler handler = certificateHandler;
            Func<byte[], bool> validate = handler == null ? null : handler.Validate;
            m_task = Transport.Fetch(url, timeout, validate);
            s_running.Add(this);
            return m_operation;
        }

        /// <summary>Takes up finished requests (on the main thread, at the start of a frame).</summary>
        internal static void PollAll()
        {
            foreach (UnityWebRequest r in s_running.ToArray())
            {
                if (r.m_task.IsCompleted)
                {
                    s_running.Remove(r);
                    r.Complete(r.m_task.Result);
                }
            }
        }

        internal static void ForgetAll() { s_running.Clear(); }

        void Complete(Transport.Response response)
        {
            responseCode = response.status;
            if (response.error != null)
            {
                result = Result.ConnectionError;
                error = response.error;
            }
            else if (response.status >= 400)
            {
                result = Result.ProtocolError;
                error = "HTTP/1.1 " + response.status + " " + response.reason;
            }
            else
            {
                result = Result.Success;
            }
            if (downloadHandler != null)
            {
                downloadHandler.m_data = response.body ?? new byte[0];
                downloadHandler.isDone = true;
            }
            isDone = true;
            m_operation.Complete();
        }

        public void Abort()
        {
            if (isDone || m_operation == null) return;
            s_running.Remove(this);
            Complete(new Transport.Response { error = "Request aborted" });
        }

        public void Dispose()
        {
            s_running.Remove(this);
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeCertificateHandlerOnDispose) certificateHandler?.Dispose();
        }
    }

    /// <summary>HTTP and file reads on background tasks.</summary>
    internal static class Transport
    {
        internal sealed class Response
        {
            public long status;
            public string reason;
            public byte[] body;
            public string error;
        }

        static readonly HttpClient s_client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        internal static string DecodeText(byte[] data)
        {
            return Encoding.UTF8.GetString(data);
        }

        internal static Task<Response> Fetch(string url, int timeoutSeconds, Func<byte[], bool> validateCertificate)
        {
            if (string.IsNullOrEmpty(url))
                return Task.FromResult(new Response { error = "Cannot resolve destination host" });
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                return Task.Run(() => Http(url, timeoutSeconds, validateCertificate));
            return Task.Run(() => ReadFile(url));
        }

        static Response ReadFile(string url)
        {
            string path = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    path = new Uri(url).LocalPath;
                }
                catch (UriFormatException)
                {
                    path = url.Substring("file://".Length);
                }
            }
            try
            {
                return new Response { status = 200, body = File.ReadAllBytes(path) };
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                return new Response { error = "Cannot connect to destination host (" + e.Message + ")" };
            }
        }

        static async Task<Response> Http(string url, int timeoutSeconds, Func<byte[], bool> validateCertificate)
        {
            HttpClient client = s_client;
            HttpClientHandler handler = null;
            if (validateCertificate != null && url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                handler = new HttpClientHandler
                {
                    ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => cert != null && validateCertificate(cert.GetRawCertData()),
                };
                client = new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };
            }
            using CancellationTokenSource cts = timeoutSeconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)) : new CancellationTokenSource();
            try
            {
                using HttpResponseMessage reply = await client.GetAsync(url, cts.Token).ConfigureAwait(false);
                byte[] body = await reply.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false);
                return new Response { status = (long)reply.StatusCode, reason = reply.ReasonPhrase, body = body };
            }
            catch (OperationCanceledException)
            {
                return new Response { error = "Request timeout" };
            }
            catch (HttpRequestException e)
            {
                return new Response { error = "Cannot connect to destination host (" + e.Message + ")" };
            }
            catch (Exception e)
            {
                return new Response { error = e.Message };
            }
            finally
            {
                if (handler != null) client.Dispose();
            }
        }
    }
}

namespace UnityEngine
{
    /// <summary>The older web download: starts at construction; a coroutine yielding it waits until isDone.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly List<WWW> s_running = new List<WWW>();

        readonly System.Threading.Tasks.Task<Networking.Transport.Response> m_task;
        byte[] m_bytes;

        public WWW(string url)
        {
            this.url = url;
            m_task = Networking.Transport.Fetch(url, 0, null);
            s_running.Add(this);
        }

        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get { return m_bytes ?? new byte[0]; } }
        public string text { get { return m_bytes == null ? "" : Networking.Transport.DecodeText(m_bytes); } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public override bool keepWaiting { get { return !isDone; } }

        internal static void PollAll()
        {
            foreach (WWW w in s_running.ToArray())
            {
                if (!w.m_task.IsCompleted) continue;
                s_running.Remove(w);
                Networking.Transport.Response r = w.m_task.Result;
                if (r.error != null) w.error = r.error;
                else if (r.status >= 400) w.error = r.status + " " + r.reason;
                w.m_bytes = r.body;
                w.isDone = true;
            }
        }

        internal static void ForgetAll() { s_running.Clear(); }

        public void Dispose() { s_running.Remove(this); }
    }
}
