/*
 * Maps the settings view's buttons to actions. Most actions call a view method that does the real
 * work. The mediator plays the click sound only for Continue, Exit and Close, because SoundEvent,
 * VibrationEvent and Exit1Event play it themselves.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class SettingUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public SettingUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {
                    View.Continue, () =>
                       {
                           ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                           // Continue only closes the view.
                           UISignalManager.CloseUISignal.Dispatch(View.UIName);
                       }
                },
                {  View.Exit, () =>
                       {
                           ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                           // Exit does not close anything; the view switches to its BG1 panel.
                           View.ExitEvent();
                       }
                },
                {
                   View.Close ,()=>
                     {
                        // Here the close signal goes out before the sound and CloseEvent.
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        View.CloseEvent();
                     }
                },
                {    View.Exit1,()=>
                     {
                         UISignalManager.CloseUISignal.Dispatch(View.UIName);
                          // The view is closed first. Exit1Event then decides between an
                          // interstitial and going straight on.
                          View.Exit1Event();
                     }
                },  
                 {    View.Sound,()=>
                     {
                           View.SoundEvent();
                     }
                },  
                 {    View.Vibration,()=>
                     {
                            View.VibrationEvent();
                     }
                },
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
