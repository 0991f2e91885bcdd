using com.bribevex.Common;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// Closes an open screen: the view hides (its hide tweens play) and goes to the cache as its
    /// cache type says; a screen the cache does not take (the scene loading screen) is destroyed
    /// once hidden.
    /// </summary>
    public class CloseUICommand : CommandBase
    {
        [Inject]
        public UIDefine.Name UIName { get; set; }

        public override void Execute()
        {
            var uiName = UIName;
            var state = UIModel.GetActiveUI(uiName);
            if (state == null || state.UIView == null)
            {
                return;
            }
            UIModel.ActiveUIViews.Remove(state);
            var model = UIModel;
            state.UIView.Hide(true, () =>
            {
                if (!model.CachedUIViewDict.ContainsKey(uiName) && model.GetActiveUI(uiName) != state)
                {
                    state.DoDispose();
                }
            });
        }
    }
}
