// Stand-in for UnityEngine.Networking.UnityWebRequest (engine, not rebuilt): a real HTTP GET, run off the main thread.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public string url { get; private set; }
        // Seconds; 0 uses the stand-in's short default.
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        public DownloadHandler downloadHandler { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri, downloadHandler = new DownloadHandler() }; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            // The answer arrives on a pool thread; it is applied on the main loop, as Unity does.
            Http.Get(url, timeout).ContinueWith(t => Engine.Post(() =>
            {
                HttpResult r = t.Result;
                responseCode = r.code;
                downloadHandler.data = r.body;
                isNetworkError = r.networkError != null;
                operation.Complete();
            }));
            return operation;
        }

        public void Dispose() { }
    }
}
