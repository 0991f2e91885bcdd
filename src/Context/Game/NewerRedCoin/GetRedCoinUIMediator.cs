/*
 * Wires the red-packet screen when its mediator registers. The click listener and the
 * button-to-action map are set up before base registration, and OnRemove undoes them after base
 * removal.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// Wires the red-packet screen's buttons: Get claims the amount through the view, Close closes it.
    /// </summary>
    public class GetRedCoinUIMediator : UIMediator
    {
        [Inject]
        public GetRedCoinUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                {View.Get, () => { View.GetEvent(); }},
                {View.Close, () =>
                    {
                        // Close plays its sound and closes by the view's own UIName. Get leaves
                        // closing to the view once the reward is paid.
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                },
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Removing the listener stops a removed mediator from still handling the view's
            // clicks.
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
