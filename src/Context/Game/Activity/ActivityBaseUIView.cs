using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Activity
{
    /// <summary>
    /// Base of the activity screens: they read and change the injected model directly.
    /// </summary>
    public abstract class ActivityBaseUIView : UIView
    {
        [Inject]
        public ActivityModel Model { get; set; }
    }
}
