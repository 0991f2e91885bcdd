using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Player
{
    /// <summary>
    /// The anti-addiction screen (UIDefine.Name.AntiAddiction).
    /// </summary>
    public class AntiAddictionUIView : UIView
    {
    }
}
