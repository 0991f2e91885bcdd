using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Player
{
    /// <summary>
    /// The privacy agreement screen (UIDefine.Name.PrivateAgreement).
    /// </summary>
    public class PrivateAgreementUIView : UIView
    {
    }
}
