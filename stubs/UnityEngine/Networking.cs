// Stand-in for Unity's web requests (WWW, UnityEngine.Networking.UnityWebRequest and its handlers). Nothing is
// sent or received: every request ends, as one without a network would, with an error, no response code and no
// data.
using System;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url) { }

        public override bool keepWaiting { get { return false; } }
        public string error { get { return Networking.UnityWebRequest.NoNetwork; } }
        public string text { get { return string.Empty; } }
        public Texture2D texture { get { return null; } }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        public string contentType;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { }
    }

    public class DownloadHandler
    {
        public string text { get { return string.Empty; } }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequest
    {
        internal const string NoNetwork = "Cannot connect to destination host: no network";
        public const string kHttpVerbPOST = "POST";
        public string method = "GET";
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;

        public UnityWebRequest(string url) { }

        public long responseCode { get { return 0; } }

        public void SetRequestHeader(string name, string value) { }

        // Ends on the next frame, unanswered.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation(this);
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public readonly UnityWebRequest webRequest;
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) : base(null) { webRequest = request; }
    }
}
