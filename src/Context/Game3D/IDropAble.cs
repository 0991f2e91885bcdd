namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// Marks an element that falls into the empty cells below it when the board is rebuilt.
    /// </summary>
    public interface IDropAble
    {
    }
}
