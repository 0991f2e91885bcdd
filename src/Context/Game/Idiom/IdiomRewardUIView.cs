/*
 * Shows a bubble reward panel. On show it stamps the bubble time, picks an icon and a random
 * amount for Model.qipaoId, and plays a pickup sound. The mediator calls either RewardCommon,
 * which grants the plain amount, or BubbleEvent, which grants twice the amount after a rewarded
 * video, or at once in debug builds. Both grant paths close this panel, open the item-get panel
 * with the amount and tell the main screen to refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.ChannelSDK;
using static com.bribevex.Context.UI.OpenUICommand;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomRewardUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Close")]
        public EventTriggerListener Quit;
        [AutoUIInject("Panel/Title")]
        public Text Title;
        [AutoUIInject("Panel/Icon/num")]
        public Text NumText;
        [AutoUIInject("Panel/Icon")]
        public Image Icon;
        [AutoUIInject("Panel/Ok")]
        public EventTriggerListener Ok;

        private int _id;
        private int _count;
        //表格数据
        private TableTemplateItem _template;
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            Model.LastBubbleTime = ManagerMediator.SystemTimeManager.ServerTime / 1000;
            Model.ShowNative(10);
            SpriteId sp = SpriteId.home12;
            if (Model.qipaoId==1)
            {
                sp = SpriteId.Image_GoldDa;
            }
            RSpriteLoader.SetSprite(Icon, sp);
            // Integer Random.Range excludes its upper bound, so the default amount is always 1 and
            // qipaoId 1 gets 15 to 29. The number is kept on the model so both reward paths grant
            // the same rolled value.
            Model.qipaoNum = UnityEngine.Random.Range(1, 2);
            if (Model.qipaoId == 1)
            {
                Model.qipaoNum = UnityEngine.Random.Range(15, 30);
            }          
            NumText.text = "x" + Model.qipaoNum;
            ManagerMediator.AudioManager.PlayAudio(AudioId.ItemGet);
        }
        protected override void OnHide()
        {
            base.OnHide();
            // After hiding, a native ad that is showing is cleaned and then loaded again.
            Model.IsNeedShowNative = false;
            if (IdiomSDKManager.isShowNative)
            {
                IdiomSDKManager.cleanNative();
                IdiomSDKManager.loadNative();
            }
        }

        public void BubbleEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            // Debug builds and the IsAllNotHave case skip the video and grant the doubled reward
            // at once.
            if (Debug.isDebugBuild || Singleton<IdiomModel>.Instance.IsAllNotHave)
            {
                Reward();
            }
            else
            {
                if (IdiomSDKManager.isVideoReady(true))
                {
                    IdiomSDKManager.showVideo(ShowVideoSuccess, ShowVideoFail);
                }
                else
                {
                    // With no video ready, a reload is requested and nothing is granted; the panel
                    // stays open so the player can tap again.
                    IdiomSDKManager.reloadVideo();
                    return;
                }                
            }
        }
        private void ShowVideoSuccess()
        {
            ChannelSDK.AllSDKManager.RewardReport("rewardSuccess", "qipaoTili");
            Reward();
        }
        public void ShowVideoFail()
        {
            return;
        }
        private void Reward()
        {
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            // The item-get panel gets the count doubled as a float, so 20 becomes 40f;
            // RewardCommon passes the int unchanged.
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam() { UIName = UIDefine.Name.GetItem, ShowParams = new object[] { 0, Model.qipaoId,Model.qipaoNum*2f } });            
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
        }
        public void RewardCommon()
        {
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam() { UIName = UIDefine.Name.GetItem, ShowParams = new object[] { 0, Model.qipaoId,Model.qipaoNum } });
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
        }
    }
}
