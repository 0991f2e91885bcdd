/*
 * Fills a single-item purchase panel from the TableTemplateItemBuy passed as show parameter 0. It
 * shows the entry's name, price and description, the icon of its first granted item, and a coin
 * icon chosen by currency type. Setup runs after the base class's InitAfterShow, and a missing
 * config throws before any field is written.
 */
namespace com.bribevex.Context.Game.Idiom
{
    using System;
    using UnityEngine.UI;
    using SDK.UI;
    using Common;
    using SDK;
    using Context.Event;
    using Context.UI;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.Events;
    using Spine.Unity;

    public class ShopBuyDetailUIView : IdiomBaseUIView
    {
        [AutoUIInject("Center/Close")]
        public EventTriggerListener Close;
        [AutoUIInject("Center/BtnBuy")]
        public EventTriggerListener BtnBuy;
        [AutoUIInject("Center/Title")]
        public LinkImageText  TextTitle;
        [AutoUIInject("Center/BtnBuy/Num")]
        public LinkImageText TextCost;
        [AutoUIInject("Center/CenterBg/Desc")]
        public LinkImageText TextDesc;
        [AutoUIInject("Center/CenterBg/Icon")]
        public Image Icon;
        [AutoUIInject("Center/BtnBuy/Icon")]
        public Image CoinIcon;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            var itemBuyConfig =  ShowParams.GetParam<TableTemplateItemBuy>(0, null);
            if (null == itemBuyConfig)
            {
                throw new ArgumentException();
            }

            TextTitle.text = itemBuyConfig.Name;
            TextCost.text = $"{itemBuyConfig.Price}";
            TextDesc.text = itemBuyConfig.Desc;
            // Only ItemIds[0] is shown, so the config needs at least one item id; an empty array
            // throws here.
            var item =  ManagerMediator.DataManager.GetTableData<TableTemplateItem>(itemBuyConfig.ItemIds[0]);
            RSpriteLoader.SetSprite(Icon, item.SpriteId);
            // Any currency type other than GOLD or SILVERCOIN keeps SpriteId.Atlas as its coin
            // icon.
            var spriteId = SpriteId.Atlas;
            if (itemBuyConfig.CurrencyType == (int)ItemType.GOLD)
            {
                spriteId = SpriteId.Image_JinBiNew;
            }
            else if (itemBuyConfig.CurrencyType == (int)ItemType.SILVERCOIN)
            {
                spriteId = SpriteId.Image_JinBiHui;
            }
            RSpriteLoader.SetSprite(CoinIcon, spriteId);
        }

    }
}
