/*
 * Links the phone-chip screen's clickable parts to ChipMainUIView handlers. OnRegister subscribes
 * OnClick and fills ViewEventTriggerActions before base.OnRegister runs. OnRemove clears both
 * after the base has finished.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Activity
{
    /// <summary>
    /// Wires the phone-chip screen's buttons to ChipMainUIView: close, sign, draw, the video task
    /// and the guide panel.
    /// </summary>
    public class ChipMainUIMediator : UIMediator
    {
        [Inject]
        public ChipMainUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // Quit calls TurntableEvent(false). GuiZe and GongLueClose show and hide the GongLue
            // panel.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                {View.Quit, () => { View.TurntableEvent(false); }},
                {View.DailySignQianDao, () => { View.DailySignQianDaoEvent(); }},
                {View.StartTurn, () => { View.StartTurntableEvent(); }},
                {View.ShiPinVideo, () => { View.MoreChouJiangVideoEvent(); }},
                {View.GuiZe, () => { GameObjectHelper.SetActiveSilent(View.GongLue, true); }},
                {View.GongLueClose, () => { GameObjectHelper.SetActiveSilent(View.GongLue, false); }},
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
