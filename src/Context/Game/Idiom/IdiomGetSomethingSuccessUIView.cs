/*
 * This dialog grants five extra steps (StepLeft += 5) by one of three paths: spending item 11,
 * paying 100 gold or watching a video. InitAfterShow picks which buttons are visible from the item
 * count and the gold. After closing the dialog, the mediator calls OKEvent, BuyEvent or
 * VideoEvent. The video path grants the steps whether the video plays, fails or is not ready.
 * CloseEvent grants nothing and opens the GameFail UI instead.
 */
using com.bribevex.AllSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.ChannelSDK;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomGetSomethingSuccessUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Ok")]
        public EventTriggerListener Ok;
        [AutoUIInject("Panel/Buy")]
        public EventTriggerListener Buy;
        [AutoUIInject("Panel/Vedio")]
        public EventTriggerListener Video;
        [AutoUIInject("Panel/Buy/Num")]
        public Text BuyNum;
        [AutoUIInject("Panel/Close")]
        public EventTriggerListener Close;
        [AutoUIInject("Panel/Icon")]
        public Image Icon;
        [AutoUIInject("Panel/Value")]
        public Text Value;
        [AutoUIInject("Panel/Title/Value")]
        public Text Title;

        public bool IsXunXian = false;
        
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            // With item 11 held, only Ok shows. Without it, gold of 100 or more shows Buy and
            // hides Video; less shows Video and hides Buy. The dialog is kept and shown again, so
            // all three are shown first.
            Ok.gameObject.SetActive(true);
            Buy.gameObject.SetActive(true);
            Video.gameObject.SetActive(true);
            if (Model.GetItemsNumById(11) < 1)
            {
                Ok.gameObject.SetActive(false);
                if (Model.Gold < 100)
                {
                    Buy.gameObject.SetActive(false);
                }
                else
                {
                    Video.gameObject.SetActive(false);
                }
            }
            else
            {
                Buy.gameObject.SetActive(false);
                Video.gameObject.SetActive(false);
            }
        }

        public void VideoEvent()
        {
            // Debug builds and the IsAllNotHave case skip the SDK and grant the steps at once.
            if (Debug.isDebugBuild || Singleton<IdiomModel>.Instance.IsAllNotHave)
            {
                Reward();
                return;
            }
            if (IdiomSDKManager.isVideoReady(true))
            {
                IdiomSDKManager.showVideo(ShowVideoSuccess, ShowVideoFail);
            }
            else
            {
                // With no video ready, it asks the SDK to reload and still grants the steps.
                IdiomSDKManager.reloadVideo();
                Reward();
            }
        }
        /// <summary>
        /// Only a finished video sends the rewardSuccess/addStep report. A failed video grants the
        /// same steps without reporting.
        /// </summary>
        private void ShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "addStep");
            Reward();
        }
        private void ShowVideoFail()
        {
            Reward();
        }
        public void Reward()
        {
            Model.StepLeft += 5;
        }

        public void BuyEvent()
        {
            // This repeats the gold check made in InitAfterShow. With 80 gold, a prompt is shown
            // and neither gold nor steps change. With 130 gold, 100 is taken, leaving 30, and five
            // steps are added.
            if (Model.Gold < 100)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(
                    ManagerMediator.TextDict.GetString(TextDictType.GoldNoEnough));
                return;
            }

            Model.Gold -= 100;
            Model.StepLeft += 5;
        }

        public void OKEvent()
        {
            // Passes item 11 and -1 to SetItemsNum, then adds the same five steps as the other
            // paths.
            Model.SetItemsNum(11, -1);
            Model.StepLeft += 5;
        }

        public void CloseEvent()
        {
            // The mediator has already dispatched this dialog's close before this opens GameFail.
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam()
            {
                UIName = UIDefine.Name.GameFail
            });
        }
    }
}
