/*
 * Connects the game-fail view to UI signals: it listens for view clicks and common refresh
 * signals, and maps each view button to an action. Every closing button closes this UI before
 * calling the view's exit or close handling.
 */
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class GameFailUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public GameFailUIView View { set; get; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            SignalManager.ViewSignalManager.IdiomCommonUIRefreshSignal.AddListener(View.RefreshEvent);
            // The map is filled before base.OnRegister runs. Exit and Restart both end in
            // ExitEvent, but Restart also closes the fill-in-the-blank UI; Close and the
            // background close button behave the same.
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<EventTriggerListener , System.Action>() {
                { View.Exit, () =>
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        View.ExitEvent();
                    } }, 
                {View.Restart, () =>
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        UISignalManager.CloseUISignal.Dispatch(UIDefine.Name.IdiomFillInTheBlank);
                        View.ExitEvent();
                    } }, 
                {View.Close, () =>
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        View.CloseEvent();
                    } }, 
                {View.FailBGClose, () =>
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        View.CloseEvent();
                    } },
                { View.Items3_Button[0], () =>View.SelectEvent(0) },
                { View.Items3_Button[1], ()=>View.SelectEvent(1) }, 
                { View.Items3_Button[2], ()=>View.SelectEvent(2) }, 
                { View.FailBGItems3_Button[0], () =>View.SelectEvent(0) },
                { View.FailBGItems3_Button[1], ()=>View.SelectEvent(1) },
                { View.FailBGItems3_Button[2], ()=>View.SelectEvent(2) }, 

            };

            base.OnRegister();
        }
        public override void OnRemove()
        {
            // Unregistration mirrors OnRegister: base runs first, then both listeners are removed
            // and the map is dropped.
            base.OnRemove();
            SignalManager.ViewSignalManager.IdiomCommonUIRefreshSignal.RemoveListener(View.RefreshEvent);
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
