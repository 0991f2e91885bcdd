using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// The wallet screen (UIDefine.Name.Wallet).
    /// </summary>
    public class WalletUIView : UIView
    {
    }
}
