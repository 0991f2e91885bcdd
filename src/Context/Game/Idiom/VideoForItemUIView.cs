/*
 * Offers an item in exchange for watching a video and grants it. InitAfterShow picks the item and
 * base amount from the first show parameter and doubles the amount on some weekdays. VideoEvent
 * then calls Reward whether the video is skipped, shown, fails or is not ready. Reward either adds
 * energy directly or opens the GetItem screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    using Common;
    using SDK;
    using SDK.UI;
    using UI;
    using ChannelSDK;
    using System;

    public class VideoForItemUIView : IdiomBaseUIView
    {
        /// <summary>
        /// Multiplier used in Reward; InitAfterShow sets it to 2 on doubling days.
        /// </summary>
        private int rate = 1;
        [AutoUIInject("Panel/Cancel")]
        public EventTriggerListener Cancel;

        [AutoUIInject("Panel/GetTiLi")]
        public EventTriggerListener GetTiLi;

        [AutoUIInject("Panel/TiLiIcon/Value")]
        public Image Icon;


        [AutoUIInject("Panel/TiLiIcon/Num")]
        public Text Num;

        [AutoUIInject("Panel/TiLiIcon/Rate")]
        public Text RateNum;

        [AutoUIInject("Panel/TiLiIcon/Result")]
        public Text Result;

        private int id;
        private float amount;
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            var rateStr = "";
            // Tuesday, Thursday and Saturday, by the local clock, double the reward.
            if (DateTime.Now.DayOfWeek == DayOfWeek.Tuesday || DateTime.Now.DayOfWeek == DayOfWeek.Thursday || DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
            {
                rate = 2;
                rateStr = "x2";
            }

            // Parameter 0 gives 200 gold, 2 gives 15 energy with id 0, and any other value gives
            // 400 silver.
            if (ShowParams.GetParam<int>(0) == 0)
            {
                RSpriteLoader.SetSprite(Icon, SpriteId.Image_GoldDa);
                amount = 200;
                id = (int)ItemType.GOLD;
            }
            else if (ShowParams.GetParam<int>(0) == 2)
            {
                RSpriteLoader.SetSprite(Icon, SpriteId.Image_AiXingDa);
                amount = 15;
                id = 0;
            }
            else
            {
                RSpriteLoader.SetSprite(Icon, SpriteId.Image_YinBiDa);
                amount = 400;
                id = (int)ItemType.SILVERCOIN;
            }
            Num.text = $"{amount}";
            RateNum.text = rateStr;

            // On doubling days the total is shown, so 200 gold is shown as = 400.
            if (rate == 2)
            {
                Result.text = $"= {amount * rate}";
            }
            else
            {
                Result.text = "";
            }
        }

        public void VideoEvent()
        {
            if (UnityEngine.Debug.isDebugBuild || Singleton<IdiomModel>.Instance.IsAllNotHave)
            {
                Reward();
            }
            else 
            { 
                if (IdiomSDKManager.isVideoReady(true)) {
                    IdiomSDKManager.showVideo(ShowVideoSuccess, ShowVideoFail);
                }
                else
                {
                    // Unlike the turntable, an unready video here still grants the reward.
                    IdiomSDKManager.reloadVideo(); 
                    Reward();
                }
            }
        }

        private void ShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "addGold");
            Reward();
        }

        private void ShowVideoFail()
        {
            Reward();
        }

        public void Reward()
        {
            // Id 0 marks energy, which is added straight to the model, so 15 becomes 30 on a
            // doubling day. Other ids go through GetItem with the multiplied amount.
            if (id == 0)
            {
                Singleton<IdiomModel>.Instance.AddEnergy((int)amount * rate);
            }
            else
            {
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.GetItem, ShowParams = new object[] { 0, id, amount * rate } });
            }


            // The main idiom screen is refreshed in both cases.
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
        }
    }
}
