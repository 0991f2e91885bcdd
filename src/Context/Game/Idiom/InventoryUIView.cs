/*
 * Builds the inventory panel after show through a coroutine, which loads the cell and tip prefabs
 * before calling Refresh. Refresh rebuilds one cell per item with a positive count and makes a
 * fresh Tips holder. ShowTips is reached through the shared signal and replaces the single open
 * tip. Energy items get a use tip whose button spends one item, applies its energy and rebuilds
 * the grid.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using LoaderMode = com.bribevex.SDK.LoaderMode;
using Object = UnityEngine.Object;
using System.Collections;
using UnityEngine.EventSystems;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class InventoryUIView : IdiomBaseUIView
    {
        [AutoUIInject("Bg")]
        public EventTriggerListener Quit;
        [AutoUIInject("Center/Close")]
        public EventTriggerListener Close;
        [AutoUIInject("Center/ScrollView/Viewport/Content")]
        public Transform Content;
        [AutoUIInject("Center/ScrollView")]
        public EventTriggerListener ContentL;
        [AutoUIInject("Center/ScrollView")]
        public ScrollRect ScrollRect;

        private GameObject PrototypeGridItem;
        private GameObject PrototypeNormalTips;
        private GameObject PrototypeUselTips;
        private GameObject Tips;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            StartCoroutine(DelayInit());
        }

        private IEnumerator DelayInit()
        {
            RAssetFileLoader<GameObject>.Load(PathUtils.CombinePath("Prefabs/UIs", "Inventory/InventoryGridItem"), (bool bOK, Object go) => { PrototypeGridItem = (GameObject)go; }, false, SDK.LoaderMode.Sync);
            // The loader runs in Sync mode, but the wait still holds the coroutine until the grid
            // prototype is set, since Refresh instantiates it.
            yield return new WaitUntil(() => { return PrototypeGridItem != null && PrototypeGridItem != null; });

            RAssetFileLoader<GameObject>.Load(PathUtils.CombinePath("Prefabs/UIs", "Inventory/NormalTips"), (bool bOK, Object go) => { PrototypeNormalTips = (GameObject)go; }, false, SDK.LoaderMode.Sync);
            RAssetFileLoader<GameObject>.Load(PathUtils.CombinePath("Prefabs/UIs", "Inventory/UseTips"), (bool bOK, Object go) => { PrototypeUselTips = (GameObject)go; }, false, SDK.LoaderMode.Sync);

            Refresh();
        }

        private void Refresh()
        {
            // Old cells are destroyed before new ones are added, so repeated refreshes do not
            // stack duplicates.
            for (int index = 0; index < Content.transform.childCount; index++)
            {
                Content.transform.GetChild(index).gameObject.Destroy();
            }

            for (int i = 0; i < Singleton<IdiomModel>.Instance.ItemsData.Count; i++)
            {
                int key = Singleton<IdiomModel>.Instance.ItemsData.Keys[i];
                int value = Singleton<IdiomModel>.Instance.ItemsData.Values[i];
                // Items with a zero or negative count get no cell, so an item used down to 0
                // disappears on the next refresh.
                if (value <= 0)
                {
                    continue;
                }

                GameObject gameObj = Instantiate(PrototypeGridItem);
                gameObj.transform.parent = Content;
                gameObj.transform.localScale = Vector3.one;

                var autoInjectUIView = AutoInjectUI.TouchAutoInjectUI<InventoryGridItemView>(gameObj);
                autoInjectUIView.Refresh(this, ScrollRect, key, value);
            }

            // Each refresh replaces the Tips holder, with any tip in it; ClearTips acts on the newest one.
            if (Tips != null) Destroy(Tips);
            Tips = new GameObject("Tips");
            Tips.transform.parent = transform;
            Tips.transform.localScale = Vector3.one;

            // Drags that start on the scroll view's own area close any tip and pass through to
            // ScrollRect, the same as drags started on a cell.
            ContentL.OnBeginDragDelegate = (GameObject go, PointerEventData data) => {
                ScrollRect.OnBeginDrag(data);
                Singleton<IdiomSignalManager>.Instance.ViewSignalManager.ShowTipsSignal.Dispatch(-1, Vector3.zero);
            };
            ContentL.OnDragDelegate = (GameObject go, PointerEventData data) => { ScrollRect.OnDrag(data); };
            ContentL.OnEndDragDelegate = (GameObject go, PointerEventData data) => { ScrollRect.OnEndDrag(data); };
        }

        private void ClearTips()
        {
            // Only the first child is removed, and ShowTips clears before adding, which keeps one
            // tip at a time. Tips must already exist, which Refresh ensures.
            if (Tips.transform.childCount > 0)
            {
                Tips.transform.GetChild(0).gameObject.Destroy();
            }
        }

        public void ShowTips(int id, Vector3 position)
        {
            ClearTips();
            // An id of -1 only closes the open tip.
            if (id == -1)
            {
                return;
            }
            TableTemplateItem itemConfig = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(id);
            GameObject tips;
            // These five energy item types get the use tip with a button; every other type gets a
            // tip with only its name and description set.
            if (itemConfig.ItemType == ItemType.ENERGY_FULL || itemConfig.ItemType == ItemType.ENERGY_SMALL
                || itemConfig.ItemType == ItemType.ENERGY_BIG || itemConfig.ItemType == ItemType.ENERGY_MIDDLE
                || itemConfig.ItemType == ItemType.ENERGY_FULL_2HOUR)
            {
                tips = Instantiate(PrototypeUselTips);
                tips.GetComponentInChildren<EventTriggerListener>().OnClickDelegate = (GameObject go, PointerEventData data) => {
                    UnityEngine.Debug.Log("使用道具");
                    ClearTips();
                    UnityEngine.Debug.LogFormat("当前体力{0},最大体力{1}", Singleton<IdiomModel>.Instance.Energy, Singleton<IdiomModel>.Instance.MaxEnergy);
                    // At or above MaxEnergy the item is not spent, and the TiLiFull prompt is
                    // shown instead.
                    if (Singleton<IdiomModel>.Instance.GetCurrentEnergy() >= Singleton<IdiomModel>.Instance.MaxEnergy)
                    {
                        Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.TiLiFull));
                        return;
                    }

                    // The item count drops by one before its energy is applied. Refresh then
                    // rebuilds the grid and its Tips holder, dropping the cell if the count
                    // reaches 0.
                    Singleton<IdiomModel>.Instance.AddItem(itemConfig.TemplateId, -1);
                    Singleton<IdiomModel>.Instance.UseItemSetEnergy(itemConfig.ItemType);
                    Refresh();
                };
            }
            else
            {
                tips = Instantiate(PrototypeNormalTips);
            }

            tips.transform.parent = Tips.transform;
            // The tip is placed in world space 0.8 units above the tapped cell's position.
            tips.transform.position = position + Vector3.up * 0.8f;
            tips.transform.localScale = Vector3.one;

            // Both tip prefabs need children named Name and Desc with Text components, or this
            // line throws.
            tips.transform.Find("Name").GetComponent<Text>().text = itemConfig.Name;
            tips.transform.Find("Desc").GetComponent<Text>().text = itemConfig.Desc;
        }
    }
}
