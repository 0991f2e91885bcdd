/*
 * Connects the turntable view to signals and clicks. The gold and lottery-start signals call
 * straight into the view, and each button is mapped to a view action. OnRemove removes the same
 * listeners, so the two lists must stay in step.
 */
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace com.bribevex.Context.Game.Idiom
{
    using Common;
    using Context.UI;
    using SDK.UI;
    using System.Collections.Generic;
    using UnityEngine;
    using DG.Tweening;
    using SDK.RedPacket;

    public class TurnTableUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public TurnTableUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);//注册点击监听回调

            SignalManager.ViewSignalManager.BallTurnSetGoldSignal.AddListener(View.SetGold);
            // StartLottery can also be driven from here with a money amount, and that amount picks
            // the red packet slot.
            SignalManager.ViewSignalManager.BallTurnStartLotterySignal.AddListener(View.StartLottery);
            // Quit and the mask both close through TurntableEvent(false), which does nothing while
            // the wheel is spinning.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()//event:关联的EventTrigger；Action：EventTrigger关联的回调方法
            {
                {View.Quit, ()=>{
                    View.TurntableEvent(false);
                }},

                {View.Close,()=>{
                    View.TurntableEvent(false);
                }},
            
                {View.StartTurn, ()=>{
                    View.StartTurntableEvent();
                }},

                {View.LingQu, ()=>{
                    // LingQu claims the accumulated progress reward. The view shows this button
                    // only when a block of spins is complete.
                    View.LingQuEvent();
                }}
            };

            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.BallTurnSetGoldSignal.RemoveListener(View.SetGold);
            SignalManager.ViewSignalManager.BallTurnStartLotterySignal.RemoveListener(View.StartLottery);
            ViewEventTriggerActions = null;
        }
    }
}
