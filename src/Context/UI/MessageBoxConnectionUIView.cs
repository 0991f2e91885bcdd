namespace com.bribevex.Context.UI
{
    /// <summary>
    /// A message box that says the connection is lost (UIDefine.Name.MessageBoxConnection).
    /// </summary>
    public class MessageBoxConnectionUIView : UIView
    {
    }
}
