using com.bribevex.Common;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// The root of the UI context (started by the game's start command); it lives for the whole
    /// program.
    /// </summary>
    public class UIRoot : ContextRoot<UIRoot, UIContext>
    {
        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }
    }
}
