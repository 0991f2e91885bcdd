namespace com.bribevex.Context.UI
{
    /// <summary>
    /// A message box that confirms a purchase (UIDefine.Name.MessageBoxBuy).
    /// </summary>
    public class MessageBoxBuyUIView : UIView
    {
    }
}
