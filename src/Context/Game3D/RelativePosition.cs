namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// The four orthogonal neighbours of a cell (Element.GetRelativeElement).
    /// </summary>
    public enum RelativePosition
    {
        Left,
        Right,
        Up,
        Down,
    }
}
