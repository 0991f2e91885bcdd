/*
 * Maps the energy dialog's three controls. Quit plays the close sound and closes the dialog here.
 * GetTiLi and Back are passed straight to the view, with no sound, and the view does its own
 * closing.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomGetTiLiUIMediator : IdiomBaseUIMediator
    {
        
        [Inject]
        public IdiomGetTiLiUIView View { get; set; }
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {View.Quit, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                }, {View.GetTiLi, () =>
                    {
                        // The dialog is not closed here. The view closes it only after a
                        // successful video, so a failed or unready video leaves it open.
                        View.GetTiLiEvent();
                    }
                }, {View.Back, () =>
                    {
                        View.BackEvent();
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
