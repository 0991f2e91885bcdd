namespace com.bribevex.Context.UI
{
    /// <summary>
    /// A message box of the third kind (UIDefine.Name.MessageBox2).
    /// </summary>
    public class MessageBox2UIView : UIView
    {
    }
}
