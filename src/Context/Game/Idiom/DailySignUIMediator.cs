/*
 * Wires the daily sign-in window. Quit just closes it, while Close closes it and then sends the
 * main window's cat-change signal with -3. The sign button asks the view to claim the sign-in
 * reward. The trigger map is built before base registration and cleared on removal.
 */
using System.Collections.Generic;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class DailySignUIMediator : IdiomBaseUIMediator
    {
        [Inject] public DailySignUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>
            {
                { View.Quit, () => { UISignalManager.CloseUISignal.Dispatch(View.UIName); } },
                { View.Close, () =>
                {
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    SignalManager.ViewSignalManager.IdiomMainUIChangeCatSignal.Dispatch(-3);
                }},
                {View.BtnSign, ()=>{View.GetDailySignReward();}}
            };

            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            View.OnClickSignal.RemoveListener(OnClick);

            ViewEventTriggerActions = null;
        }
    }
}
