using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// A Text whose content may link images in among the words; the views use it as a Text.
    /// </summary>
    public class LinkImageText : Text
    {
    }
}
