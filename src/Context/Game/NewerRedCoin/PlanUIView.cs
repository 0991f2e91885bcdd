using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// The random task plan screen (UIDefine.Name.Plan).
    /// </summary>
    public class PlanUIView : UIView
    {
    }
}
