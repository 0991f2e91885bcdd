/*
 * Builds the shop's scrolling list from every TableTemplateItemBuy entry. ShopUIView loads two row
 * prefabs, then Refresh empties the content and sorts entries into two kinds: bundles with more
 * than one item become HItemView rows at the top, and single-item entries become GItemView cells
 * under the "Grid" child. Each row is given the view and its config. It shows name, price and
 * icons, and swaps its buy button for the "Cannot" variant when Model.IsEnough reports too little
 * currency. A click opens a purchase panel with the config, or else the VideoForItem panel plus a
 * not-enough prompt.
 */
namespace com.bribevex.Context.Game.Idiom
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine.UI;
    using SDK.UI;
    using Common;
    using SDK;
    using Context.Event;
    using Context.UI;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.Events;

    /// <summary>
    /// Grid cell for a shop entry that grants a single item; it is filled by Refresh and is not a
    /// standalone panel.
    /// </summary>
    public class GItemView : AutoInjectUI
    {
        [AutoUIInject("Title")]
        public LinkImageText TextTitle;

        [AutoUIInject("BtnBuy/Cost")]
        public LinkImageText TextCost;

        [AutoUIInject("BtnBuy/Can")]
        public EventTriggerListener BtnCanBuy;
        [AutoUIInject("BtnBuy/Cannot")]
        public EventTriggerListener BtnCannotBuy;

        [AutoUIInject("Icon")]
        public Image RewardIcon;

    [AutoUIInject("BtnBuy/Icon")]
    public Image CoinIcon;

    /// <summary>
    /// Reads the config once, and its click delegates capture that config, so each Refresh call
    /// replaces both handlers for the new entry.
    /// </summary>
    public void Refresh(IdiomBaseUIView view, TableTemplateItemBuy itemBuyConfig)
    {
        TextTitle.text = itemBuyConfig.Name;
        TextCost.text = string.Format("{0}", itemBuyConfig.Price);
        // Only the first item id supplies the cell's icon, which matches the single-item entries
        // ShopUIView sends here.
        var item =  ManagerMediator.DataManager.GetTableData<TableTemplateItem>(itemBuyConfig.ItemIds[0]);
        RSpriteLoader.SetSprite(RewardIcon, item.SpriteId);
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

        // Buttons are only switched when the player can't pay; when the price is affordable, both
        // buttons keep their prefab states.
        if (!view.Model.IsEnough(itemBuyConfig.CurrencyType, itemBuyConfig.Price))
        {
            GameObjectHelper.SetActiveSilent(BtnCanBuy.gameObject, false);
            GameObjectHelper.SetActiveSilent(BtnCannotBuy.gameObject, true);
        }

        // Opens ShopBuyDetail with the config as show parameter 0, which ShopBuyDetailUIView reads
        // back with GetParam(0).
        BtnCanBuy.OnClickDelegate = (go, data) =>
        {
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
            {
                UIName = UIDefine.Name.ShopBuyDetail,
                ShowParams = new object[] { itemBuyConfig }
            });
        };

        BtnCannotBuy.OnClickDelegate = (go, data) =>
        {
            // Gold prices send type 0 with the GoldNoEnough text; every other currency sends type
            // 1 with the NotEnoughSilverCoin text.
            int type = 1;
            TextDictType textDictType = TextDictType.NotEnoughSilverCoin;
            if (itemBuyConfig.CurrencyType == (int)ItemType.GOLD)
            {
                textDictType = TextDictType.GoldNoEnough;
                type = 0;
            }
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
            {
                UIName = UIDefine.Name.VideoForItem,
                ShowParams = new object[] { type },
            });
            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(ManagerMediator.DataManager.TextDict.GetString(textDictType));
        };
    }

    }


    /// <summary>
    /// Row for a bundle entry, with up to three reward slots, the current price and a higher
    /// crossed-out price.
    /// </summary>
    public class HItemView : AutoInjectUI
    {
        [AutoUIInject("Title")]
        public LinkImageText TextTitle;

        [AutoUIInject("Buy/Icon/Current")]
        public LinkImageText TextCost;

        [AutoUIInject("Buy/Old")]
        public LinkImageText TextOldCost;

        //需要三个
        [AutoUIInject("Middle/Reward?/Num", 0, 3)]
        public LinkImageText[] RewardNums;

        [AutoUIInject("Middle/Reward?", 0, 3)]
        public Image[] RewardIcons;

        [AutoUIInject("Buy/Can")]
        public EventTriggerListener BtnCanBuy;
        [AutoUIInject("Buy/Cannot")]
        public EventTriggerListener BtnCannotBuy;



        public void Refresh(IdiomBaseUIView view, TableTemplateItemBuy itemBuyConfig)
        {
            TextTitle.text = itemBuyConfig.Name;
            TextCost.text = string.Format("{0}", itemBuyConfig.Price);
            // The old price is always three times the real price; for example, Price 60 shows 180.
            TextOldCost.text = string.Format("{0}", itemBuyConfig.Price * 3);

            // Slots at or past ItemNums.Length are hidden through the parent of their number text.
            // For example, two counts fill slots 0 and 1 and hide slot 2. ItemIds is indexed with
            // the same i, so it needs at least as many entries as ItemNums.
            for (int i = 0; i < 3; i++)
            {
                if (itemBuyConfig.ItemNums.Length > i)
                {
                    RewardNums[i].text = "x" + itemBuyConfig.ItemNums[i];
                    var itemId = itemBuyConfig.ItemIds[i];
                    var item =  ManagerMediator.DataManager.GetTableData<TableTemplateItem>(itemId);
                    RSpriteLoader.SetSprite(RewardIcons[i], item.SpriteId);
                }
                else
                {
                    RewardNums[i].transform.parent.gameObject.SetActive(false);
                }
            }

            // As in GItemView, this only turns the buy button off; it never turns it back on.
            if (!view.Model.IsEnough(itemBuyConfig.CurrencyType, itemBuyConfig.Price))
            {
                GameObjectHelper.SetActiveSilent(BtnCanBuy.gameObject, false);
                GameObjectHelper.SetActiveSilent(BtnCannotBuy.gameObject, true);
            }

            BtnCanBuy.OnClickDelegate = (go, data) =>
            {
                var uiName = UIDefine.Name.ShopBuyDetail;
                // A bundle with more than one item id opens ShopBuyConfirm, and a single id opens
                // ShopBuyDetail; both receive the config as parameter 0.
                if (itemBuyConfig.ItemIds.Length > 1)
                {
                    uiName = UIDefine.Name.ShopBuyConfirm;
                }

                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
                {
                    UIName = uiName,
                    ShowParams = new object[] { itemBuyConfig }
                });
            };

            BtnCannotBuy.OnClickDelegate = (go, data) =>
            {
                int type = 1;
                TextDictType textDictType = TextDictType.NotEnoughSilverCoin;
                if (itemBuyConfig.CurrencyType == (int)ItemType.GOLD)
                {
                    textDictType = TextDictType.GoldNoEnough;
                    type = 0;
                }
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                {
                    UIName= UIDefine.Name.VideoForItem,
                    ShowParams= new object[] { type },
                });
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(ManagerMediator.DataManager.TextDict.GetString(textDictType));
            };
        }



    }

    /// <summary>
    /// Shop panel that holds the scroll content and rebuilds it whenever Refresh is called.
    /// </summary>
    public class ShopUIView : IdiomBaseUIView
    {
        [AutoUIInject("Bg")]
        public EventTriggerListener Quit;
        [AutoUIInject("Close")]
        public EventTriggerListener Close;

        [AutoUIInject("ScrollView/Viewport/Content")]
        public GameObject Content;

        /// <summary>
        /// Row templates loaded in DelayInit; Refresh instantiates copies of them, so both must be
        /// set first.
        /// </summary>
        GameObject PrototypHItem;
        GameObject PrototypGItem;

        /// <summary>
        /// Kept as fields but cleared at the start of every Refresh, so they only hold the entries
        /// from the latest build.
        /// </summary>
        List<TableTemplateItemBuy> HItemInfos = new List<TableTemplateItemBuy>();
        List<TableTemplateItemBuy> GItemInfos = new List<TableTemplateItemBuy>();
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            // The list is built in a coroutine, so it appears only after the prefabs are assigned
            // rather than within this call.
            StartCoroutine(DelayInit());
        }

        IEnumerator DelayInit()
        {
            // Both loads ask for LoaderMode.Sync, and each callback stores its prefab in the
            // matching prototype field.
            RAssetFileLoader<GameObject>.Load(PathUtils.CombinePath("Prefabs/UIs", "Shop/HItem"), (bOK, go) =>
            {
                PrototypHItem = (GameObject)go;
            }, false, LoaderMode.Sync);
            RAssetFileLoader<GameObject>.Load(PathUtils.CombinePath("Prefabs/UIs", "Shop/GridItem"), (bOK, go) =>
            {
                PrototypGItem = (GameObject)go;
            }, false, LoaderMode.Sync);


            // Only reaches Refresh after both callbacks have assigned a non-null prefab.
            yield return new WaitUntil(() =>
            {
                return PrototypGItem != null && PrototypHItem != null;
            });
            Refresh();
        }

        public void Refresh()
        {
            // Refresh can also run from the shop refresh signal through the mediator, so old rows
            // must be cleared before new ones are added.
            UnityEngine.Debug.LogFormat("刷新UI>>>>>>>");
            //销毁子物体
            for (int i = 0; i < Content.transform.childCount; i++)
            {
                var go = Content.transform.GetChild(i).gameObject;
                // The "Grid" container is kept and only emptied, because single-item cells are
                // later added under it by name; every other child is a bundle row and is destroyed
                // whole.
                if (go.name.Contains("Grid"))
                {
                    for (int j = 0; j < go.transform.childCount; j++)
                    {
                        GameObjectHelper.Destroy(go.transform.GetChild(j).gameObject);
                    }
                }
                else
                {
                    GameObjectHelper.Destroy(go);
                }
            }

            HItemInfos.Clear();
            GItemInfos.Clear();
            var itemBuys =  ManagerMediator.DataManager.GetTable<TableTemplateItemBuy>();
            UnityEngine.Debug.LogFormat("配置文件数量:{0}", itemBuys.Count);
            foreach (var kv in itemBuys)
            {
                var key = kv.Key;
                var itemBuyConfig = (TableTemplateItemBuy)kv.Value;
                // The split uses ItemInfos.Count, while the rows themselves read ItemIds and
                // ItemNums.
                if (itemBuyConfig.ItemInfos.Count > 1)
                {
                    HItemInfos.Add(itemBuyConfig);
                }
                else
                {
                    GItemInfos.Add(itemBuyConfig);
                }
            }
            // Walks the bundles backwards and moves each one to the front, which keeps table order
            // ahead of the grid. For example, with [A, B], B goes in first, then A is put before
            // it, giving A, B, Grid.
            for (int i = HItemInfos.Count - 1; i >= 0; i--)
            {
                var itemBuy = HItemInfos[i];
                var go = GameObject.Instantiate(PrototypHItem);
                // Setting parent keeps the prefab's world transform, so the local scale is reset
                // to one right after.
                go.transform.parent = Content.transform;
                go.transform.SetAsFirstSibling();
                go.transform.localScale = Vector3.one;
                var view = go.TouchAutoInjectUI<HItemView>();
                view.Refresh(this, itemBuy);
            }

            // Looked up by exact name; single-item cells are added under this transform in table
            // order.
            var gridTrans = Content.transform.Find("Grid");

            for (int i = 0; i < GItemInfos.Count; i++)
            {
                var itemBuy = GItemInfos[i];
                var go = GameObject.Instantiate(PrototypGItem);
                go.transform.parent = gridTrans;
                go.transform.localScale = Vector3.one;
                var view = go.TouchAutoInjectUI<GItemView>();
                view.Refresh(this, itemBuy);
            }
        }

    }
}
