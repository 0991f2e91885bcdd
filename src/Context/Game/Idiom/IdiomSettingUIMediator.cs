/*
 * Maps the settings panel's four buttons to view actions. Continue closes the panel, exit starts
 * the return-to-main sequence, and sound and vibration each toggle their saved setting.
 */
using com.bribevex.Common;
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomSettingUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomSettingUIView View { get; set; }
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<SDK.UI.EventTriggerListener, Action>()
            {
                { View.Continue, () => {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                }},
                { View.Exit, () => {
                    // Exit and Continue are taken out of the action map before the exit sequence
                    // starts, so neither button has a mapped action while the screen changes.
                    ViewEventTriggerActions.Remove(View.Exit);
                    ViewEventTriggerActions.Remove(View.Continue);
                    View.ExitEvent();
                }},
                { View.Sound, () => {
                    View.SoundEvent();
                }},
                { View.Vibration, () => {
                    View.VibrationEvent();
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
