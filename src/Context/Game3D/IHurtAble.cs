namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// Marks an element that an area skill takes (GameData.FindByWidthHeight).
    /// </summary>
    public interface IHurtAble
    {
    }
}
