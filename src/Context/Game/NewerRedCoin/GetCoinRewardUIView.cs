using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// The screen that gives the paper coins after a video (UIDefine.Name.GetCoinReward).
    /// </summary>
    public class GetCoinRewardUIView : UIView
    {
    }
}
