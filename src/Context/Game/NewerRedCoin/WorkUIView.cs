using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// The random task screen (UIDefine.Name.Work).
    /// </summary>
    public class WorkUIView : UIView
    {
    }
}
