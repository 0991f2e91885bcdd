using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// The login screen (UIDefine.Name.Login).
    /// </summary>
    public class LoginUIView : UIView
    {
    }
}
