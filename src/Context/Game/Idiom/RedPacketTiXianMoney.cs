/*
 * Shows one amount option on the TiXian screen. Refresh toggles its Select marker and text colour.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class RedPacketTiXianMoney : UIElementView
    {

        [AutoUIInject("Select")]
        public GameObject Select;
        [AutoUIInject("TiXianJinE")]
        public Text TiXianJinE;
        public RedPacketTiXianMoney(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
        : base(elementViewTransform, onClickDelegate) { }

        public void Refresh(bool isSelect)
        {
            GameObjectHelper.SetActiveSilent(Select, isSelect);
            // A selected option gets white text. Any other option gets StringUtils.ColorOrange.
            TiXianJinE.color = isSelect ? Color.white : StringUtils.ColorOrange;
        }
    }
}
