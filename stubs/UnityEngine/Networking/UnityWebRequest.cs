// Stand-in for UnityEngine.Networking.UnityWebRequest, UnityWebRequestAsyncOperation and DownloadHandler:
// a real GET (file:// URLs read the file); the operation is done in a later frame, once the answer is in.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public string url;
        /// <summary>
        /// Never null here; Unity's constructor leaves it null and only Get attaches one.
        /// </summary>
        public DownloadHandler downloadHandler = new DownloadHandler();
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }

        public UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Sending twice fetches again; Unity throws instead.
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
            WebFetch.Start(WebFetch.Fetch(url), r =>
            {
                downloadHandler.data = r.data;
                responseCode = r.code;
                error = r.error;
                isNetworkError = r.networkError;
                isDone = true;
                op.Finish();
            });
            return op;
        }

        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? string.Empty : Encoding.UTF8.GetString(data); } }
    }
}
