/*
 * Wires the gift dialog's single button. Tapping Quit closes this dialog by its UIName, then calls
 * the view's CloseEvt, which requests the GetItem UI.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomGiftUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomGiftUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {View.Quit, () =>
                    {
                        // The close is dispatched before CloseEvt requests the GetItem UI.
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        View.CloseEvt();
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
