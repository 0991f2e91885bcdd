using com.bribevex.SDK.Http;

namespace com.bribevex.Common
{
    /// <summary>
    /// The game's requests to its web services. With no log server address in this build, an
    /// upload of the log files is only noted in the log.
    /// </summary>
    public class HttpManager
    {
        public void UploadLogFiles()
        {
            if (string.IsNullOrEmpty(HttpUrls.LogUpload))
            {
                LogManager.Log("UploadLogFiles: no log server, nothing sent");
            }
        }
    }
}
