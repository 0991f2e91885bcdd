using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// The screen that gives paper coins (UIDefine.Name.GetPaperCoin).
    /// </summary>
    public class GetPaperCoinUIView : UIView
    {
    }
}
