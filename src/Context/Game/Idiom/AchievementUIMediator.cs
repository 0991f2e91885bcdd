/*
 * Wires the achievement window's close trigger and click signal to actions. On register it maps
 * Close to dispatching a close of this UI by name before the base registration runs. On remove it
 * unhooks the click listener and drops the map.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.Idiom
{
    public class AchievementUIMediator : IdiomBaseUIMediator
    {
        [Inject] public AchievementUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            ViewEventTriggerActions = new Dictionary< SDK.UI.EventTriggerListener, System.Action>
            {
                { View.Close, () => { UISignalManager.CloseUISignal.Dispatch(View.UIName); } }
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
