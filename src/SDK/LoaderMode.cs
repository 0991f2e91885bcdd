namespace com.bribevex.SDK
{
    /// <summary>
    /// How a loader loads. Resources gives its assets at once, so both modes finish within the
    /// Load call and run the callback there.
    /// </summary>
    public enum LoaderMode
    {
        Async,
        Sync,
    }
}
