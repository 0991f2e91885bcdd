namespace com.bribevex.Common
{
    /// <summary>
    /// Which root started the program (ContextEntranceUtils.Entrance).
    /// </summary>
    public enum Entrance
    {
        None,
        Game,
    }
}
