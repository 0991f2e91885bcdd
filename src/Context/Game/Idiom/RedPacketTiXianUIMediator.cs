/*
 * Connects the TiXian view to RedPacketManager and sound. Each button plays the click sound, then
 * closes the view, requests the cash record or opens the cash tips with the chosen amount. The
 * four amount buttons are routed by index to the view's selection.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.SDK.UI;
using com.bribevex.SDK.RedPacket;

namespace com.bribevex.Context.Game.Idiom
{
    public class RedPacketTiXianUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public RedPacketTiXianUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // Keeps the displayed balance in step with MoenyRefreshSignal while the view is
            // registered. OnRemove removes the same listener.
            SignalManager.ViewSignalManager.MoenyRefreshSignal.AddListener(View.RefreshMoney);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {   {
                    View.Quit ,()=>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                },
                {
                   View.TiXianJiLu  ,()=>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        RedPacketManager.Instance.RequestCashRecord(true);
                    }
                },
                {
                   View.TiXianBtn  ,()=>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // Passes the amount picked last through SelectMoneyEvent, or 150 if
                        // nothing was picked.
                        RedPacketManager.Instance.OpenCashTips(View.SelectMoneyNum);
                    }
                },

            };
            // The index of the clicked element in View.SelectMoney is passed on, so button 2
            // selects _moneys[2], which is 300.
            ArrayViewEventTriggerActions = new Dictionary<EventTriggerListener[], Action<int>>
            {
                {
                    View.SelectMoney,path=>
                    {
                        View.SelectMoneyEvent( path);
                    }
                }
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            // Both maps are cleared after the base teardown, mirroring the order OnRegister set
            // them up in.
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.MoenyRefreshSignal.RemoveListener(View.RefreshMoney);
            ViewEventTriggerActions = null;
            ArrayViewEventTriggerActions = null;
        }
    }
}
