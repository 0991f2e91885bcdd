using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// The withdrawal screen (UIDefine.Name.TiXian).
    /// </summary>
    public class TiXianUIView : UIView
    {
    }
}
