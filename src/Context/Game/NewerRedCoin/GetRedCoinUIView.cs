using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// The screen that gives a red packet of coins (UIDefine.Name.GetRedCoin); ShowParams are its
    /// amount and its kind.
    /// </summary>
    public class GetRedCoinUIView : UIView
    {
    }
}
