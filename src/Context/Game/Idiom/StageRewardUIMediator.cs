/*
 * Mediator for the stage-reward panel. It routes view clicks to OnClick and maps the Complete and
 * Reward buttons, each with its own sound. OnRemove undoes the click listener after base.OnRemove
 * and clears the map.
 */
using System;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using com.bribevex.SDK.UI;
using com.bribevex.Context.Event;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class StageRewardUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public StageRewardUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                {View.Complete,()=>{
                    // Pressing Complete before the countdown ends goes through the same
                    // CompleteEvent the countdown calls at zero.
                    ManagerMediator.AudioManager.PlayAudio(Common.AudioId.Close);
                    View.CompleteEvent();
                }},
                {View.Reward,()=>{
                    ManagerMediator.AudioManager.PlayAudio(Common.AudioId.Button);
                    // RewardEvent runs as a coroutine started on this mediator, so its timed steps
                    // belong to the mediator's lifetime rather than the view's.
                    StartCoroutine(View.RewardEvent());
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
