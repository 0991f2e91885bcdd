namespace com.bribevex.SDK.Animation
{
    /// <summary>
    /// A tween a view plays forward when it is shown.
    /// </summary>
    public class UIShowTween : Tween
    {
    }

    /// <summary>
    /// A tween a view plays reversed when it is hidden; the view hides once the first one ends.
    /// </summary>
    public class UIHideTween : Tween
    {
    }
}
