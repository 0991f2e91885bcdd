namespace com.bribevex.Context.UI
{
    /// <summary>
    /// A message box with a text field (UIDefine.Name.MessageTextBox).
    /// </summary>
    public class MessageTextBoxUIView : UIView
    {
    }
}
