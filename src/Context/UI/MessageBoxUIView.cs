namespace com.bribevex.Context.UI
{
    /// <summary>
    /// A message box (UIDefine.Name.MessageBox).
    /// </summary>
    public class MessageBoxUIView : UIView
    {
    }
}
