namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// An element that reacts to a tap on the board (GameController.Update calls OnTap once the
    /// element can be eliminated).
    /// </summary>
    public interface ITapAble
    {
        void OnTap();
    }
}
