using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// The withdrawal rules screen (UIDefine.Name.TiXianDes).
    /// </summary>
    public class TiXianDesUIView : UIView
    {
    }
}
