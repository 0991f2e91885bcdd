/*
 * Fills one achievement row from a MissionData and its table config. Refresh sets the name,
 * description and progress text, and picks which action button to show from the claimed flag and
 * the progress. It also fills the reward slots and icon and assigns both click handlers. Claiming
 * raises an achievement reward event and rebuilds the owning list; going on closes that view and
 * opens another window.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using strange.extensions.mediation.impl;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using System;
using com.bribevex.Context.Event;

namespace com.bribevex.Context.Game.Idiom
{
    public class ItemView : AutoInjectUI
    {
        /// <summary>
        /// Receive and GoTo are each bound twice: once as a trigger listener for clicks and once as
        /// a GameObject for showing and hiding.
        /// </summary>
        [AutoUIInject("Bottom/Right/Receive")]
        public EventTriggerListener BtnReceive;

        [AutoUIInject("Bottom/Right/GoTo")]
        public EventTriggerListener BtnGoto;

        [AutoUIInject("Bottom/Right/Receive")]
        public GameObject GoReceive;

        [AutoUIInject("Bottom/Middle/Slider")]
        public Slider Progress;

        [AutoUIInject("Bottom/Right/GoTo")]
        public GameObject GoGoto;

        [AutoUIInject("Top/Name")]
        public LinkImageText Name;

        [AutoUIInject("Top/Reward/Reward?", 0, 2)]
        public GameObject[] Rewards;

        [AutoUIInject("Bottom/Middle/Slider/Progress")]
        public LinkImageText TextProgress;

        [AutoUIInject("Bottom/Middle/Desc")]
        public LinkImageText TextDesc;

        [AutoUIInject("Bottom/Left/Mask/Icon")]
        public Image Icon;

        [AutoUIInject("Background")]
        public Image Background;

        private AchievementUIView _view;

        public void Refresh(AchievementUIView view, MissionData missionData)
        {
            _view = view;
            var achievementConfig = missionData.config;
            Name.text = achievementConfig.Name;
            TextProgress.text = string.Format("{0}/{1}", missionData.CurrentValue, missionData.TotalValue);
            TextDesc.text = achievementConfig.Desc;

            // There are three states: a claimed mission hides both buttons; a finished but
            // unclaimed one shows Receive and swaps in another background sprite; otherwise only
            // GoTo shows.
            if (missionData.Received)
            {
                GoReceive.SetActive(false);
                GoGoto.SetActive(false);
            }
            else if (missionData.CurrentValue >= missionData.TotalValue)
            {
                GoReceive.SetActive(true);
                GoGoto.SetActive(false);
                RSpriteLoader.SetSprite(Background, SpriteId.Image_ChengJiu_XuanZhongKuang, false);
            }
            else
            {
                GoReceive.SetActive(false);
                GoGoto.SetActive(true);
            }


           
            // Slot i shows count i prefixed with x, so a count of 50 reads x50; slots beyond the
            // configured item count keep whatever state the prefab gave them.
            for (var i = 0; i < achievementConfig.Items.Length; i++)
            {
                Rewards[i].SetActive(true);
                Rewards[i].transform.Find("Num").GetComponent<LinkImageText>().text = string.Format("x{0}", achievementConfig.ItemNums[i]);
                var item = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(achievementConfig.Items[i]);
                RSpriteLoader.SetSprite(Rewards[i].GetComponentInChildren<Image>(), item.SpriteId, false);
            }
            RSpriteLoader.SetSprite(this.Icon, achievementConfig.IconName, false);

            // The slider fraction divides by the config's Target, so 3 of 10 gives 0.3.
            var progress = missionData.CurrentValue * 1f / achievementConfig.Target;
            Progress.value = progress;
            // Handlers are assigned rather than added, so each Refresh replaces the previous ones.
            BtnReceive.OnClickDelegate = (go, data) =>
            {
                UnityEngine.Debug.LogFormat("领取奖励");

                // The event carries the mission id in an ArrayList, and the view's Refresh runs
                // right after the trigger returns.
                EventRouterSingle.Instance.Trigger(EventName.ACHIEVEMENT_GETREWARD,new ArrayList() { missionData.ID });
                _view.Refresh();
            };

            BtnGoto.OnClickDelegate = (go, data) =>
            {
                UnityEngine.Debug.LogFormat("前往继续");

                // The achievement window is closed before the next one opens: a battle goal opens
                // the GameFail window with a single 0 parameter, and any other goal opens the
                // shop.
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(view.UIName);

                UnityEngine.Debug.LogFormat("当前:{0}", missionData.config.GoTo);

                if (missionData.config.GoTo == GoToType.GoTo_Battle)
                {
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.GameFail,ShowParams = new object[] { 0 } });
                }
                else
                {
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.Shop });
                }

            };
        }
    }


}
