namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// Protection over a cell (ElementConfig.ProtectType). ElementFactory.Create adds a cover only
    /// for values above Undefined, so a map cell that leaves it out (0) and a saved cell without
    /// cover (NotExist) get none.
    /// </summary>
    public enum BubbleType
    {
        NotExist = -1,
        Undefined = 0,
        Bubble = 1,
        Cage = 2,
    }
}
