/*
 * Buy confirmation mediator. Close and Cancel just close the view. Buy reads the
 * TableTemplateItemBuy passed as show parameter 0 and checks the player's currency through the
 * model. If the player has too little, it shows a prompt and opens VideoForItem; otherwise it
 * deducts the price, opens GetItem with the purchased items and asks the shop to refresh.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class ShopBuyConfirmUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public ShopBuyConfirmUIView View { get; set; }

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
                    View.BtnCancel , () =>
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                },
                {
                    View.BtnBuy, () =>
                        {
                            var config = View.ShowParams.GetParam<TableTemplateItemBuy>(0);
                            if (!View.Model.IsEnough(config.CurrencyType,config.Price))
                            {
                                // The type sent to VideoForItem is 0 for gold and 1 for any other
                                // currency. The prompt text follows the same split.
                                int type = 1;
                                var errorId = TextDictType.NotEnoughSilverCoin;
                                if (config.CurrencyType == (int)ItemType.GOLD)
                                {
                                    errorId = TextDictType.GoldNoEnough;
                                    type = 0;
                                }
                                UISignalManager.ShowPromptSignal.Dispatch(ManagerMediator.DataManager.TextDict.GetString(errorId));
                                // On a shortfall, this view closes before VideoForItem opens, and
                                // nothing is deducted.
                                UISignalManager.CloseUISignal.Dispatch(View.UIName);
                                UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.VideoForItem, ShowParams = new object[] { type } });

                                return;
                            }
                            // Negating the absolute value always deducts: a Price of 50 or -50
                            // both add -50.
                            View.Model.AddItem(config.CurrencyType, -Math.Abs(config.Price));
                            var itemIds = config.ItemIds;
                            var itemNums =config.ItemNums;
                            // GetItem receives a leading 0 followed by id and float count pairs.
                            // ItemIds [3, 7] with ItemNums [2, 1] give {0, 3, 2f, 7, 1f}. ItemNums
                            // must be at least as long as ItemIds.
                            List<object> args = new List<object> { 0 };
                            for (int i = 0; i < itemIds.Length; i++)
                            {
                                args.Add(itemIds[i]);
                                args.Add((float)itemNums[i]);
                            }
                            UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.GetItem, ShowParams = args.ToArray() });
                            // The shop is told to refresh after payment, then this view closes.
                            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomRefreshShopSignal.Dispatch();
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
