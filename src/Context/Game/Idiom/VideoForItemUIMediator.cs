/*
 * Wires the video-for-item popup. Both buttons close the popup and play the click sound, and
 * GetTiLi then asks the view to run its video flow and grant the reward.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.Idiom
{
    using Common;
    using Context.UI;
    using SDK.UI;

    public class VideoForItemUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public VideoForItemUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                {View.Cancel, ()=>{
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                }},

                {View.GetTiLi, ()=>{
                    // The close is dispatched before VideoEvent runs, and the reward then comes
                    // from the id and amount the view stored when it was shown.
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    View.VideoEvent();
                }}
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
