using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// The cash record screen (UIDefine.Name.RedPackRecord).
    /// </summary>
    public class RedPackRecordUIView : UIView
    {
    }
}
