namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// The colours IdiomModel.GetRandomMixColor draws from.
    /// </summary>
    public enum MixColor
    {
        white,
        blue,
        green,
        orange,
        pink,
        purple,
        red,
        syan,
        yellow,
    }

    /// <summary>
    /// One ball of an IdiomData board.
    /// </summary>
    public class IdiomBallData
    {
    }
}
