namespace com.bribevex.Context.UI
{
    /// <summary>
    /// A message box of the second kind (UIDefine.Name.MessageBox1).
    /// </summary>
    public class MessageBox1UIView : UIView
    {
    }
}
