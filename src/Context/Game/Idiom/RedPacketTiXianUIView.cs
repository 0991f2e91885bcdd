/*
 * Shows the player's balance and lets them pick one of four fixed amounts. The mediator reads the
 * picked amount back from SelectMoneyNum.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.SDK.UI;
using com.bribevex.SDK.RedPacket;

namespace com.bribevex.Context.Game.Idiom
{
    public class RedPacketTiXianUIView : IdiomBaseUIView
    {
        /// <summary>
        /// Starts equal to _moneys[0] and is overwritten on each selection, including the one made
        /// in InitAfterShow.
        /// </summary>
        public int SelectMoneyNum =150 ;

        private int[] _moneys = new int[] { 150, 200, 300, 500 };
        [AutoUIInject("Panel/Back")]
        public EventTriggerListener Quit;
        [AutoUIInject("Panel/TiXianPanel/TiXianBtn")]
        public EventTriggerListener TiXianBtn;

        [AutoUIInject("Panel/CurMoney/TiXian")]
        public EventTriggerListener TiXianJiLu;

        [AutoUIInject("Panel/CurMoney/Money")]
        public Text Money;

        [AutoUIInject("Panel/TiXianPanel/Moneys/Money?", 0, 4)]
        public RedPacketTiXianMoney[] Moneys;

        [AutoUIInject("Panel/TiXianPanel/Moneys/Money?", 0, 4)]
        public EventTriggerListener[] SelectMoney;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            // Each showing resets the choice to the first amount and reloads the balance from
            // RedPacketManager.
            SelectMoneyEvent(0);
            RefreshMoney(RedPacketManager.Instance.playerMoney);
        }
        public void RefreshMoney(float money)
        {
            Money.text = ManagerMediator.TextDict.GetString(TextDictType.Yuan,money);
        }

        public void SelectMoneyEvent(int index)
        {
            // The index must be 0 to 3, because _moneys has four entries; index 3 gives 500. Every
            // option is then refreshed, so exactly one shows as selected.
            SelectMoneyNum = _moneys[index];

            for (int i = 0; i < Moneys.Length; i++)
            {
                Moneys[i].Refresh(i == index);
            }
        }
    }
}
