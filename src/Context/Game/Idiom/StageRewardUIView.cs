/*
 * Shows a stage-reward chest. On show it loads the cat prefab for Model.SelectBall under Animals,
 * reads three (item id, count) pairs from show parameters 0–5, fills the reward slots and adds
 * each item to the model at once. It also fires an Open_Chest mission update. Reward runs
 * RewardEvent, which reveals the rewards with animation and sounds and then starts a six-second
 * countdown on the Complete button. CompleteEvent, from the button or the countdown, picks a
 * signal from show parameter 6, closes the panel and reopens IdiomMain.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using com.bribevex.SDK;
using com.bribevex.Context.Event;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.Events;
using Spine.Unity;

namespace com.bribevex.Context.Game.Idiom
{
    public class StageRewardUIView : IdiomBaseUIView
    {
        [AutoUIInject("Lower/RewardButton")]
        public EventTriggerListener Reward;
        [AutoUIInject("Bg/Animals")]
        public Transform Animals;
        [AutoUIInject("Lower/CompleteButton")]
        public EventTriggerListener Complete;

        [AutoUIInject("Lower/RewardButton")]
        public GameObject RewardButtonGo;
        [AutoUIInject("Lower/CompleteButton")]
        public GameObject CompleteButtonGo;
        [AutoUIInject("Lower/CompleteButton/Text")]
        public Text CompleteText;
        [AutoUIInject("Upper/Reward")]
        public GameObject RewardGo;
        [AutoUIInject("Upper/Reward/Item?/ItemInfo/ItemNameText", 0, 3)]
        public Text[] ItemNameText;
        [AutoUIInject("Upper/Reward/Item?/ItemInfo/ItemNumberText", 0, 3)]
        public Text[] ItemNumberText;
        [AutoUIInject("Upper/Reward/Item?/ItemInfo/ItemIcon", 0, 3)]
        public Image[] ItemIcon;

        /// <summary>
        /// Set only when the cat prefab load succeeds; until then it stays null.
        /// </summary>
        private GameObject kcDog;

        /// <summary>
        /// Set to true in Init when a reward's NameId matches the checked values, and passed to
        /// IdiomMain as its second and third show parameters.
        /// </summary>
        private bool haveGold;
        private bool haveSilverCoin;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            Init();
        }
        public void Init()
        {
            RewardGo.SetActive(false);
            RewardButtonGo.SetActive(true);
            CompleteButtonGo.SetActive(false);
            // The prefab path is built from Model.SelectBall, and SetSortingOrder(1) is applied
            // only on a successful load.
            RInstancePrefabLoader.Load("Prefabs/Game3D/Cat" + Model.SelectBall + ".prefab", true, Animals, (ok, go1) =>
            {
                if (ok)
                {
                    kcDog = (GameObject)go1;
                    kcDog.GetComponent<RendererSortingLayerSetting>().SetSortingOrder(1);
                }
            }, false);
            for (int i = 0; i < 3; i++)
            {
                // Slot i reads its id from parameter 2i and its count from 2i+1; for example, slot
                // 1 uses parameters 2 and 3. Missing parameters default to -1.
                var itemId = ShowParams.GetParam<int>(i * 2, -1);
                var itemNum = ShowParams.GetParam<int>(i * 2 + 1, -1);
                var item = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(itemId);
                RSpriteLoader.SetSprite(ItemIcon[i], item.SpriteId);

                ItemNameText[i].text = item.Name;
                if (item.NameId == 10200001)
                {
                    haveGold = true;
                }
                if (item.NameId == 10200019)
                {
                    haveSilverCoin = true;
                }
                // ENERGY_FULL_2HOUR counts get an "h" suffix, so a count of 2 shows "x2h".
                if (itemId == (int)ItemType.ENERGY_FULL_2HOUR)
                    ItemNumberText[i].text = "x" + itemNum + "h";
                else
                    ItemNumberText[i].text = "x" + itemNum;
                // Rewards are credited when the panel opens, not when Reward is pressed.
                this.Model.AddItem(itemId, itemNum, -1);
            }
            Common.Singleton<EventRouterSingle>.Instance.Trigger(EventName.UpdateMission, new System.Collections.ArrayList() { MissionType.Open_Chest });
        }


        public void SetReward()
        {
        }

        /// <summary>
        /// Counted from the start, the three card sounds play at 0.36 s, 0.90 s and 1.44 s, and
        /// Complete appears at 2.24 s.
        /// </summary>
        public IEnumerator RewardEvent()
        {
            RewardButtonGo.SetActive(false);
            RewardGo.SetActive(true);
            // The chest model loads on show; before it is there (or when its load failed) only its
            // animation is left out.
            if (kcDog != null)
                kcDog.transform.GetChild(0).GetComponent<SkeletonAnimation>().state.SetAnimation(0, "texiao", false);
            yield return new WaitForSeconds(0.36f);
            ManagerMediator.AudioManager.PlayAudio(AudioId.OpenCard);
            yield return new WaitForSeconds(0.54f);
            ManagerMediator.AudioManager.PlayAudio(AudioId.OpenCard);
            yield return new WaitForSeconds(0.54f);
            ManagerMediator.AudioManager.PlayAudio(AudioId.OpenCard);
            yield return new WaitForSeconds(0.8f);
            CompleteButtonGo.SetActive(true);
            // The button grows from 0.4 to full size over 0.2 s; OutBack makes it overshoot
            // slightly before settling.
            CompleteButtonGo.transform.localScale = Vector3.one * 0.4f;
            CompleteButtonGo.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
            // The callback receives the remaining seconds, writes them into the label and calls
            // CompleteEvent once they reach zero or less.
            Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc("StageRewardClose", 6.0f, (int pTime) =>
            {
                CompleteText.text = $@"完成({pTime})";
                if (pTime <= 0)
                {
                    CompleteEvent();
                }
            });
        }

        /// <summary>
        /// Parameter 6 picks the follow-up: exactly 6 sends IdiomGuideDescSignal(1), another
        /// positive value sends IdiomMainUIChangeCatSignal(-6), and a negative value sends -7. That
        /// includes the default -1 when the parameter is missing. Zero sends neither.
        /// </summary>
        public void CompleteEvent()
        {
            UnityEngine.Debug.LogError(ShowParams.GetParam<int>(6, -1));
            if (ShowParams.GetParam<int>(6, -1) == 6)
            {
                SignalManager.ViewSignalManager.IdiomGuideDescSignal.Dispatch(1);
            }
            else if (ShowParams.GetParam<int>(6, -1) > 0)
            {
                SignalManager.ViewSignalManager.IdiomMainUIChangeCatSignal.Dispatch(-6);
            }
            else if (ShowParams.GetParam<int>(6, -1) < 0)
            {
                SignalManager.ViewSignalManager.IdiomMainUIChangeCatSignal.Dispatch(-7);
            }
            
            // Removing the "StageRewardClose" timer here stops the countdown from calling this
            // method again after a button press.
            Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("StageRewardClose");
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
            {
                UIName = UIDefine.Name.IdiomMain,
                ShowParams = new object[] { false, haveGold, haveSilverCoin}
            });
        }

    }
}
