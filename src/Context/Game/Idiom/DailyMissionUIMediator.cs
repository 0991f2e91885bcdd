/*
 * Connects the daily mission window's triggers: Quit and Close both dispatch a close of this UI,
 * and each of the four claim buttons asks the view to claim the reward for its own index.
 */
using System.Collections.Generic;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.Idiom
{
    public class DailyMissionUIMediator : IdiomBaseUIMediator
    {
        [Inject] public DailyMissionUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>()
            {
                { View.Quit, () => { UISignalManager.CloseUISignal.Dispatch(View.UIName); } },
                { View.Close, () => { UISignalManager.CloseUISignal.Dispatch(View.UIName); } }
            };
            for (int i = 0; i < 4; i++)
            {
                // The loop variable is copied so each lambda keeps its own index from 0 to 3
                // instead of the final value of i.
                int index = i;
                ViewEventTriggerActions.Add(View.ButtonListener[index], () =>
                {
                    View.GetDailyMissionReward(index);
                });
            }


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
