/*
 * Binds one reward box widget: Refresh points the box's click at the given callback, sets its
 * sprite and label, and shows or hides a particle effect, fixing that effect's sorting order only
 * when it is shown.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.FuBen
{
    public class UIBoxProgressElement : AutoInjectUI
    {
        [AutoUIInject]
        public Image Box;

        [AutoUIInject("Box")]
        public EventTriggerListener Click;

        [AutoUIInject]
        public Text Count;

        [AutoUIInject("UIFX_ChouKa_BaoXiang_1")]
        public GameObject ZhaoMuJiFenEffect;

        public void Refresh(SpriteId boxSpriteId, bool isShowEffect, string showText, System.Action clickBox)
        {
            // Assigning the delegate instead of adding to it means each Refresh replaces the
            // earlier click callback, so a reused element calls only the latest one.
            Click.OnClickDelegate = (go, data) =>
            {
                clickBox();
            };

            RSpriteLoader.SetSprite(Box, boxSpriteId);
            Count.text = showText;
            GameObjectHelper.SetActiveSilent(ZhaoMuJiFenEffect, isShowEffect);
            if (isShowEffect)
            {
                ZhaoMuJiFenEffect.GetComponent<SetOrderInLayerComponent>().AutoSet();
            }
        }
    }
}
