namespace com.bribevex.SDK.Http
{
    /// <summary>
    /// Addresses of the game's web services. This build is offline: it has none.
    /// </summary>
    public static class HttpUrls
    {
        public const string LogUpload = "";
    }
}
