/*
 * Connects the reward dialog's four buttons to handlers through ViewEventTriggerActions, and hooks
 * the shared OnClick handler to the view's click signal. Each handler closes the dialog by its
 * UIName, plays the button sound, and then runs the view's matching event. So the dialog close is
 * always dispatched before the event changes the model or opens another UI.
 */
using System;
using System.Collections.Generic;
using com.bribevex.AllSDK;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomGetSomethingSuccessUIMediator : IdiomBaseUIMediator
    {
        
        [Inject]
        public IdiomGetSomethingSuccessUIView View { get; set; }
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            // The keys are the listener fields injected on the view, and a null key would make
            // this dictionary initializer throw. The map is filled before base.OnRegister is
            // called, and it is set back to null in OnRemove after base.OnRemove.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {View.Ok, () =>
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        View.OKEvent();
                    }
                }, {View.Buy, () =>
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        View.BuyEvent();
                    }
                }, {View.Video, () =>
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        View.VideoEvent();
                    }
                }, {View.Close, () =>
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        View.CloseEvent();
                    }
                }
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
