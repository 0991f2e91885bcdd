using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Scene
{
    /// <summary>
    /// The scene loading screen (UIDefine.Name.SceneLoading).
    /// </summary>
    public class SceneLoadingUIView : UIView
    {
    }
}
