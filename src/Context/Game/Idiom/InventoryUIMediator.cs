/*
 * Connects the inventory panel to its view. Both the backdrop and the close button close the
 * panel. The view's ShowTips is subscribed to the shared tips signal that grid cells dispatch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context.Game;
using strange.extensions.mediation.impl;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class InventoryUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public InventoryUIView View { get; set; }
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.ShowTipsSignal.AddListener(View.ShowTips);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                { View.Quit, () => {
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                }},
                { View.Close, () => {
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                }},

            };

            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            // Unsubscribing here stops the shared singleton signal from calling ShowTips on a view
            // that has been removed, since cells can still dispatch on it after this panel is
            // gone.
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.ShowTipsSignal.RemoveListener(View.ShowTips);
            ViewEventTriggerActions = null;
        }
    }
}
