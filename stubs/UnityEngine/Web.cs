// Stand-in for Unity's UnityWebRequest, its handlers, WWW and WWWForm: real HTTP through HttpClient
// and real file reads. A request runs in the background; a coroutine that yields it resumes when the
// answer is in (the frame loop waits for it), so it completes between two frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        public byte[] data;
        public string contentType;
    }
    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; protected set; }
        public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }
        internal virtual void Receive(byte[] bytes) { data = bytes; }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }
    public class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;
        public DownloadHandlerFile(string path) { this.path = path; }
        internal override void Receive(byte[] bytes)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, bytes);
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest;
        public override bool isDone { get { return webRequest.isDone; } set { } }
        internal override bool WaitDone() { webRequest.Wait(); return true; }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient http = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Task task;

        public string url, method;
        /// <summary>Seconds; 0 waits for ever.</summary>
        public int timeout;
        /// <summary>
        /// Never read: the body is always sent whole, unlike Unity, which sends it in chunks when
        /// this is set.
        /// </summary>
        public bool chunkedTransfer;
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        public bool isDone { get { return task != null && task.IsCompleted; } }
        /// <summary>
        /// Jumps from 0 straight to 1 when the request finishes, whereas Unity reports the fraction
        /// downloaded so far.
        /// </summary>
        public float downloadProgress { get { return isDone ? 1 : 0; } }

        public UnityWebRequest(string url) : this(url, "GET") { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }
        public static UnityWebRequest Post(string url, WWWForm form)
        {
            var r = new UnityWebRequest(url, "POST") { downloadHandler = new DownloadHandlerBuffer() };
            form = form ?? new WWWForm();
            r.uploadHandler = new UploadHandlerRaw(form.data) { contentType = form.headers["Content-Type"] };
            return r;
        }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task = Task.Run(Perform);
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }
        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }
        internal void Wait() { task.Wait(); }

        void Perform()
        {
            try
            {
                byte[] body;
                string path = url.StartsWith("file://") ? url.Substring(7) : url.Contains("://") ? null : url;
                if (path != null)
                {
                    body = File.ReadAllBytes(path);
                    responseCode = 200;
                }
                else
                {
                    var req = new HttpRequestMessage(new HttpMethod(method), url);
                    if (uploadHandler != null && uploadHandler.data != null)
                    {
                        req.Content = new ByteArrayContent(uploadHandler.data);
                        if (uploadHandler.contentType != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                    }
                    foreach (var h in headers.Where(h => h.Value != null))
                    {
                        if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            req.Content.Headers.Remove(h.Key);
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    using (var cts = timeout > 0 ? new CancellationTokenSource(timeout * 1000) : new CancellationTokenSource())
                    using (var resp = http.Send(req, cts.Token))
                    {
                        responseCode = (long)resp.StatusCode;
                        body = resp.Content.ReadAsByteArrayAsync(cts.Token).Result;
                        if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase;
                    }
                }
                if (downloadHandler != null) downloadHandler.Receive(body);
            }
            catch (Exception e) when (e is OperationCanceledException || e.InnerException is OperationCanceledException)
            {
                isNetworkError = true;
                error = "Request timeout";
            }
            catch (Exception)
            {
                isNetworkError = true;
                error = "Cannot connect to destination host";
            }
        }

        /// <summary>
        /// Does nothing here, unlike Unity, where Dispose releases the request's resources and its
        /// handlers.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();
        const string Boundary = "----UnityFormBoundary7d2b";

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            files.Add(Tuple.Create(fieldName, contents ?? new byte[0], fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
        }
        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string> { { "Content-Type", files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=" + Boundary } };
            }
        }
        public byte[] data
        {
            get
            {
                if (files.Count == 0) return new byte[0];
                var ms = new MemoryStream();
                Action<string> write = s => { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); };
                foreach (var f in files)
                {
                    write("--" + Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
                    ms.Write(f.Item2, 0, f.Item2.Length);
                    write("\r\n");
                }
                write("--" + Boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    /// <summary>The old download class: starts at once; yielding it waits for the answer.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Networking.UnityWebRequest request;
        public WWW(string url)
        {
            request = Networking.UnityWebRequest.Get(url);
            request.SendWebRequest();
        }
        /// <summary>
        /// Blocks the calling thread until the answer is in and then reports false. Unity instead
        /// polls this each frame without blocking.
        /// </summary>
        public override bool keepWaiting { get { request.Wait(); return false; } }
        public bool isDone { get { return request.isDone; } }
        /// <summary>
        /// These getters block until the request finishes, whereas Unity's WWW throws when they are
        /// read before it is done.
        /// </summary>
        public string error { get { request.Wait(); return request.error; } }
        public byte[] bytes { get { request.Wait(); return request.downloadHandler.data ?? new byte[0]; } }
        public string text { get { request.Wait(); return request.downloadHandler.text; } }
        public void Dispose() { request.Dispose(); }
        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }
    }
}
