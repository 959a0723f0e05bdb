// Stand-in for UnityEngine.WWW (engine, not rebuilt): a real HTTP GET; yielding it waits for the download.
using System;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private HttpResult m_result;

        public WWW(string url)
        {
            Http.Get(url, 0).ContinueWith(t => Engine.Post(() => m_result = t.Result));
        }

        public bool isDone { get { return m_result != null; } }
        public override bool keepWaiting { get { return m_result == null; } }
        public byte[] bytes { get { return isDone ? m_result.body : new byte[0]; } }

        // A new texture sized from the PNG header (IHDR) of the bytes; null when they are not a PNG.
        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                if (b.Length < 24 || b[0] != 0x89 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G' || Encoding.ASCII.GetString(b, 12, 4) != "IHDR") return null;
                return new Texture2D(BigEndian(b, 16), BigEndian(b, 20));
            }
        }

        private static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }

        public void Dispose() { }
    }
}
