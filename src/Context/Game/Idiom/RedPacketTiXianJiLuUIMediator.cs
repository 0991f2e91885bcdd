/*
 * Closes its TiXianJiLu view when the view's Quit button is clicked. Clicks reach OnClick through
 * the view's OnClickSignal, which looks them up in the button-to-action map built here.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class RedPacketTiXianJiLuUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public RedPacketTiXianJiLuUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                { View.Quit,()=>
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                }
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            // Teardown undoes the listener and map set in OnRegister, so a removed view no longer
            // reacts to clicks.
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
