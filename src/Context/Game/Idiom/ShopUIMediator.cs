/*
 * Mediator for the shop panel. OnRegister routes view clicks to OnClick and subscribes
 * View.Refresh to the idiom refresh-shop signal, so that signal rebuilds the item list. It also
 * maps the Quit and Close buttons to their actions. OnRemove removes the same listeners after
 * base.OnRemove and clears the action map.
 */
using System;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using com.bribevex.SDK.UI;
using com.bribevex.Context.Event;
using com.bribevex.Context.UI;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Idiom
{
    public class ShopUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public ShopUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomRefreshShopSignal.AddListener(View.Refresh);
            // The action map is assigned before base.OnRegister() runs on the next lines.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                {View.Quit,()=>{
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                }},
                {View.Close,()=>{
                    // Close and Quit both close the shop, but only Close also sends
                    // IdiomMainUIChangeCatSignal with -5.
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    SignalManager.ViewSignalManager.IdiomMainUIChangeCatSignal.Dispatch(-5);
                }},
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomRefreshShopSignal.RemoveListener(View.Refresh);
            ViewEventTriggerActions = null;
        }

    }
}
