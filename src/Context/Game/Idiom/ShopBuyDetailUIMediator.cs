/*
 * Item detail mediator. Close closes the view. Buy forwards the view's first show parameter to
 * ShopBuyConfirm, hides this view at once and closes it.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class ShopBuyDetailUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public ShopBuyDetailUIView View { get; set; }

        public override void OnRegister()
        {
            
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {
                    View.Close , () =>
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                },
                {
                    View.BtnBuy, () =>
                    {
                        // The parameter is passed on untouched. ShopBuyConfirm reads it as a
                        // TableTemplateItemBuy, so it must be one.
                        UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.ShopBuyConfirm ,ShowParams=new object[] {View.ShowParams.GetParam<object>(0) }});
                        // Scaling to zero makes the view invisible at once, before the close
                        // signal is handled.
                        View.gameObject.transform.localScale = UnityEngine.Vector3.zero;
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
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
