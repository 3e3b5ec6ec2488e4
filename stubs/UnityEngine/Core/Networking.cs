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
    /// <summary>Holds the body of a finished request.</summary>
    public class DownloadHandler
    {
        internal byte[] m_data;

        public byte[] data { get { return m_data; } }
        public string text { get { return m_data == null ? null : Encoding.UTF8.GetString(m_data); } }
    }

    /// <summary>Decides whether a server certificate is accepted.</summary>
    public class CertificateHandler
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) { return false; }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    /// <summary>A GET request; SendWebRequest starts it and returns an operation a coroutine can yield.</summary>
    public sealed class UnityWebRequest : IDisposable
    {
        static readonly List<UnityWebRequest> s_running = new List<UnityWebRequest>();

        readonly string m_url;
        Task<Transport.Response> m_task;
        UnityWebRequestAsyncOperation m_operation;

        UnityWebRequest(string url) { m_url = url; }

        public DownloadHandler downloadHandler { get; private set; } = new DownloadHandler();
        public bool isDone { get; private set; }
        public string error { get; private set; }
        /// <summary>The host could not be reached, or the file could not be read.</summary>
        public bool isNetworkError { get; private set; }
        /// <summary>The server answered with a status of 400 or more.</summary>
        public bool isHttpError { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public static UnityWebRequest Get(Uri uri) { return new UnityWebRequest(uri.ToString()); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its method cannot be called again");
            m_operation = new UnityWebRequestAsyncOperation();
            m_task = Transport.Fetch(m_url);
            s_running.Add(this);
            return m_operation;
        }

        /// <summary>Takes up finished requests (on the main thread, at the start of a frame).</summary>
        internal static void PollAll()
        {
            foreach (UnityWebRequest r in s_running.ToArray())
            {
                if (!r.m_task.IsCompleted) continue;
                s_running.Remove(r);
                Transport.Response response = r.m_task.Result;
                if (response.error != null)
                {
                    r.isNetworkError = true;
                    r.error = response.error;
                }
                else if (response.status >= 400)
                {
                    r.isHttpError = true;
                    r.error = "HTTP/1.1 " + response.status + " " + response.reason;
                }
                r.downloadHandler.m_data = response.body ?? new byte[0];
                r.isDone = true;
                r.m_operation.m_isDone = true;
            }
        }

        internal static void ForgetAll() { s_running.Clear(); }

        public void Dispose() { s_running.Remove(this); }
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

        internal static Task<Response> Fetch(string url)
        {
            if (string.IsNullOrEmpty(url))
                return Task.FromResult(new Response { error = "Cannot resolve destination host" });
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                return Task.Run(() => Http(url));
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

        static async Task<Response> Http(string url)
        {
            try
            {
                using HttpResponseMessage reply = await s_client.GetAsync(url).ConfigureAwait(false);
                byte[] body = await reply.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                return new Response { status = (long)reply.StatusCode, reason = reply.ReasonPhrase, body = body };
            }
            catch (HttpRequestException e)
            {
                return new Response { error = "Cannot connect to destination host (" + e.Message + ")" };
            }
            catch (Exception e)
            {
                return new Response { error = e.Message };
            }
        }
    }
}

namespace UnityEngine
{
    /// <summary>The older web download: starts at construction; a coroutine yielding it waits until isDone.</summary>
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly List<WWW> s_running = new List<WWW>();

        readonly System.Threading.Tasks.Task<Networking.Transport.Response> m_task;
        byte[] m_bytes;
        bool m_isDone;

        public WWW(string url)
        {
            m_task = Networking.Transport.Fetch(url);
            s_running.Add(this);
        }

        public string error { get; private set; }
        public byte[] bytes { get { return m_bytes ?? new byte[0]; } }
        public override bool keepWaiting { get { return !m_isDone; } }

        /// <summary>Takes up finished downloads (on the main thread, at the start of a frame).</summary>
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
                w.m_isDone = true;
            }
        }

        internal static void ForgetAll() { s_running.Clear(); }

        /// <summary>Drops a download still running; a finished one keeps nothing else to release.</summary>
        public void Dispose() { s_running.Remove(this); }
    }
}
