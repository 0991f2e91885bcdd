/*
 * Binds one inventory cell to an item id and count and routes its pointer events. Drags are passed
 * to the enclosing scroll view, so the list still scrolls when a drag starts on a cell. A tap
 * broadcasts the item id with the cell's position, so the inventory view can show a tip.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace com.bribevex.Context.Game.Idiom
{
    public class InventoryGridItemView : AutoInjectUI
    {
        [AutoUIInject("Title")]
        public LinkImageText TextTitle;
        [AutoUIInject("Bg")]
        public EventTriggerListener BtnBg;
        [AutoUIInject("NumBg/Num")]
        public LinkImageText TextNum;
        [AutoUIInject("Icon")]
        public Image Icon;

        public void Refresh(InventoryUIView view, ScrollRect scrollRect, int id, int num)
        {
            TableTemplateItem itemConfig = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(id);
            TextTitle.text = itemConfig.Name;
            TextNum.text = "x" + num;
            RSpriteLoader.SetSprite(Icon, itemConfig.SpriteId);

            BtnBg.OnBeginDragDelegate = (GameObject go, PointerEventData data) => {
                scrollRect.OnBeginDrag(data);
                // Sending -1 tells the tip listener to close any open tip, so no tip floats over a
                // moving list.
                Singleton<IdiomSignalManager>.Instance.ViewSignalManager.ShowTipsSignal.Dispatch(-1, Vector3.zero);
            };
            BtnBg.OnDragDelegate = (GameObject go, PointerEventData data) => { scrollRect.OnDrag(data); };
            BtnBg.OnEndDragDelegate = (GameObject go, PointerEventData data) => { scrollRect.OnEndDrag(data); };
            BtnBg.OnClickDelegate = (GameObject go, PointerEventData data) => {
                Singleton<IdiomSignalManager>.Instance.ViewSignalManager.ShowTipsSignal.Dispatch(id, transform.position);
            };
        }

    }
}
