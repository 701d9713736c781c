// Stand-in for UnityEngine.Networking's download and upload handlers (Unity engine): the body received and sent.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        private byte[] m_Data;

        public bool isDone { get; private set; }
        public byte[] data => m_Data;
        public string text => m_Data == null ? null : Encoding.UTF8.GetString(m_Data);

        internal virtual void Receive(byte[] body)
        {
            m_Data = body;
            isDone = true;
        }

        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity, where it releases the handler's native
        /// memory.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public abstract class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
