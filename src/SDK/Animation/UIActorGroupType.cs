namespace com.bribevex.SDK.Animation
{
    /// <summary>
    /// The bucket a view's TweenGroup belongs to; a view plays one bucket at a time.
    /// </summary>
    public enum UIActorGroupType
    {
        Default,
        Show,
        Hide,
    }
}
