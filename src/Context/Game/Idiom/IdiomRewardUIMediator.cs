/*
 * Wires the reward panel's two buttons to its view. The close button plays the button sound and
 * grants the plain reward. The OK button goes through the video-gated bubble flow. Listeners are
 * added before base registration and dropped after base removal.
 */
using com.bribevex.Common;
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomRewardUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomRewardUIView View { get; set; }
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<SDK.UI.EventTriggerListener, Action>()
            {
                { View.Quit, () => {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    View.RewardCommon();
                }},
                { View.Ok, () => {
                    View.BubbleEvent();
                }},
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
