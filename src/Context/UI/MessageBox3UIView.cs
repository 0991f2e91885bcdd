namespace com.bribevex.Context.UI
{
    /// <summary>
    /// A message box of the fourth kind (UIDefine.Name.MessageBox3).
    /// </summary>
    public class MessageBox3UIView : UIView
    {
    }
}
