namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// Shell state of a Mussel; the name is part of its sprite ("Mussel_HalfOpen").
    /// </summary>
    public enum MusselStatus
    {
        Close,
        HalfOpen,
        Open,
    }
}
