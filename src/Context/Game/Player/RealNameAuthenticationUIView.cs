using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Player
{
    /// <summary>
    /// The real-name check screen (UIDefine.Name.RealNameAuthentication).
    /// </summary>
    public class RealNameAuthenticationUIView : UIView
    {
    }
}
