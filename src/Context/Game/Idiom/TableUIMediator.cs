/*
 * Mediator for the table panel that maps its buttons to view methods. Left and Right call
 * FastBrowes with false and true, UnLock and UnlockFree both call UnLockEvent, and StartBtn and
 * Back call their own events. OnRemove removes the click listener after base.OnRemove and clears
 * the map.
 */
using System;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using com.bribevex.SDK.UI;
using com.bribevex.Context.Event;

namespace com.bribevex.Context.Game.Idiom
{
    public class TableUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public TableUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            // The map is assigned before base.OnRegister() at the end of this method.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                {View.Left,()=>{
                    ManagerMediator.AudioManager.PlayAudio(Common.AudioId.Button);
                    View.FastBrowes(false);
                }},
                {View.Right,()=>{
                    ManagerMediator.AudioManager.PlayAudio(Common.AudioId.Button);
                    View.FastBrowes(true);
                }},
                {View.UnLock,()=>{
                    ManagerMediator.AudioManager.PlayAudio(Common.AudioId.Button);
                    View.UnLockEvent();
                }},
                {View.UnlockFree,()=>{
                    ManagerMediator.AudioManager.PlayAudio(Common.AudioId.Button);
                    View.UnLockEvent();
                }},
                {View.StartBtn,()=>{
                    View.StartEvent();
                }},
                 {View.Back,()=>{
                     View.BackEvent();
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
