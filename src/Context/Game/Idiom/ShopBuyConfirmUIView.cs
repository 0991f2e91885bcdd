/*
 * Fills the confirmation popup from the TableTemplateItemBuy passed as show parameter 0: title,
 * price line and a comma-joined list of the item names looked up in the data tables.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.SDK.UI;
using System;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.Idiom
{
    public class ShopBuyConfirmUIView : IdiomBaseUIView
    {
        [AutoUIInject("Center/Close")]
        public EventTriggerListener Close;
        [AutoUIInject("Center/Bottom/Confirm")]
        public EventTriggerListener BtnBuy;
        [AutoUIInject("Center/Bottom/Cancel")]
        public EventTriggerListener BtnCancel;
        [AutoUIInject("Center/Title")]
        public LinkImageText TextTitle;
        [AutoUIInject("Center/CenterBg/List/Text2")]
        public LinkImageText TextCost;

        [AutoUIInject("Center/CenterBg/List/Desc")]

        public LinkImageText TextDesc;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            var config = ShowParams.GetParam<TableTemplateItemBuy>(0);
            // A missing config stops the view with an ArgumentException instead of showing empty
            // texts.
            if(config == null)
            {
                throw new ArgumentException();
            }
            TextTitle.text = config.Name;
            // SILVERCOIN gives "银" and any other currency gives "金". A silver price of 100 reads
            // "银币100购买".
            TextCost.text = $"{(config.CurrencyType == (int)ItemType.SILVERCOIN ? "银":"金")}币{config.Price}购买";
            List<string > itemNames= new List<string>();
            for (int i = 0; i < config.ItemIds.Length; i++)
            {
                // Each id must exist in the TableTemplateItem table, because its Name is read with
                // no check.
                var cfgItem = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(config.ItemIds[i]);
                itemNames.Add(cfgItem.Name);
            }
            TextDesc.text = string.Join(",", itemNames.ToArray());
        }
    }
}
