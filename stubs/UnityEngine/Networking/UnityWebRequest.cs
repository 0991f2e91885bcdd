// Stand-in for UnityEngine.Networking (plain, for running the game without Unity): there is no network, so every request ends in a network error.
namespace UnityEngine.Networking
{
    public class UnityWebRequest : System.IDisposable
    {
        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public string url { get; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => false;
        public string error { get; private set; }

        /// <summary>Nothing is held, so nothing is released.</summary>
        public void Dispose()
        {
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            isDone = true;
            isNetworkError = true;
            error = "Cannot connect to destination host (no network in the stand-in)";
            return new UnityWebRequestAsyncOperation(this);
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
            isDone = true;
        }

        public UnityWebRequest webRequest { get; }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri);
    }

    public static class DownloadHandlerTexture
    {
        /// <summary>Nothing is ever downloaded.</summary>
        public static Texture2D GetContent(UnityWebRequest www) => null;
    }
}
