namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// An object whose AutoUIInject members are filled from the children of its transform
    /// (see AutoInjectUI.Inject).
    /// </summary>
    public interface IAutoInjectUI
    {
    }
}
