// Stand-in for UnityEngine.Networking's UnityWebRequest (Unity engine): real HTTP through HttpClient (file:// URLs
// read the local file) on a background task; the request's state (isDone, result, responseCode, the download handler's
// data) changes only when the player loop sees the work finished, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Unity's enum also has DataProcessingError, for a response its download handler could not
        /// process; this stub has no such case.
        /// </summary>
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbDELETE = "DELETE";

        private static readonly HttpClient s_Client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        private CancellationTokenSource m_Cancel;
        private long m_Length = -1, m_Received;
        private UnityWebRequestAsyncOperation m_Operation;

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public float downloadProgress => isDone ? 1f : m_Length > 0 ? (float)Interlocked.Read(ref m_Received) / m_Length : 0f;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, kHttpVerbDELETE);

        public static UnityWebRequest Put(string uri, byte[] bodyData) =>
            new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));

        /// <summary>
        /// Any name and value are stored as given; Unity rejects a null or empty name and the
        /// reserved headers it sets itself.
        /// </summary>
        public void SetRequestHeader(string name, string value) => m_Headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            m_Cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            m_Operation = new UnityWebRequestAsyncOperation(this, Task.Run(() => Run(m_Cancel.Token)));
            return m_Operation;
        }

        /// <summary>
        /// Only the cancellation source is released, and a running request is not stopped; Unity's
        /// Dispose by default also disposes the attached download and upload handlers.
        /// </summary>
        public void Dispose() => m_Cancel?.Dispose();

        internal float OperationProgress => downloadProgress;

        // what the background work found: result, status code, body, error text
        internal void Finish((Result result, long code, byte[] body, string error) outcome)
        {
            if (isDone) return;
            isDone = true;
            result = outcome.result;
            responseCode = outcome.code;
            error = outcome.error;
            downloadHandler?.Receive(outcome.body ?? Array.Empty<byte>());
            m_Operation?.Complete();
        }

        private async Task<(Result, long, byte[], string)> Run(CancellationToken cancel)
        {
            try
            {
                if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) return (Result.ConnectionError, 0, null, "Malformed URL");
                if (uri.IsFile)
                {
                    if (!File.Exists(uri.LocalPath)) return (Result.ConnectionError, 0, null, "Cannot connect to destination host");
                    var bytes = await File.ReadAllBytesAsync(uri.LocalPath, cancel);
                    m_Length = m_Received = bytes.Length;
                    return (Result.Success, 200, bytes, null);
                }

                using var message = new HttpRequestMessage(new HttpMethod(method), uri);
                if (uploadHandler != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data ?? Array.Empty<byte>());
                    if (!string.IsNullOrEmpty(uploadHandler.contentType))
                        message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                }
                foreach (var header in m_Headers)
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                        message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);

                using var response = await s_Client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, cancel);
                m_Length = response.Content.Headers.ContentLength ?? -1;
                var body = new MemoryStream();
                using (var stream = await response.Content.ReadAsStreamAsync(cancel))
                {
                    var buffer = new byte[81920];
                    int read;
                    while ((read = await stream.ReadAsync(buffer, cancel)) > 0)
                    {
                        body.Write(buffer, 0, read);
                        Interlocked.Add(ref m_Received, read);
                    }
                }
                var code = (long)response.StatusCode;
                return code >= 400
                    ? (Result.ProtocolError, code, body.ToArray(), $"HTTP/1.1 {code} {response.ReasonPhrase}")
                    : (Result.Success, code, body.ToArray(), null);
            }
            catch (OperationCanceledException)
            {
                return (Result.ConnectionError, 0, null, "Request timeout");
            }
            catch (Exception e) when (e is HttpRequestException || e is IOException)
            {
                return (Result.ConnectionError, 0, null, "Cannot connect to destination host");
            }
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly Task<(UnityWebRequest.Result, long, byte[], string)> m_Work;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request, Task<(UnityWebRequest.Result, long, byte[], string)> work)
        {
            webRequest = request;
            m_Work = work;
            Track();
        }

        public UnityWebRequest webRequest { get; }

        internal override Task PendingWork => m_Work;

        internal override bool Poll()
        {
            m_Progress = webRequest.OperationProgress;
            if (!m_Work.IsCompleted) return false;
            webRequest.Finish(m_Work.Result);
            return true;
        }
    }
}
