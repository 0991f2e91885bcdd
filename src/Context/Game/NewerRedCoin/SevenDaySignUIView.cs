using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// The seven-day sign-in screen (UIDefine.Name.SevenDaySign).
    /// </summary>
    public class SevenDaySignUIView : UIView
    {
    }
}
