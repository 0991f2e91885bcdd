/*
 * This dialog lets the player watch a video to refill energy to MaxEnergy. Refresh sets the title,
 * hint and button text, and whether the button takes taps, from the current energy. It also
 * reloads the SDK's native content if that is showing. GetTiLiEvent runs the video. On success it
 * sets TiLi and fills energy, signals the main and fill-in-the-blank screens to refresh, then
 * closes the dialog. Hiding the dialog clears IsNeedShowNative and reloads the native content.
 */
using com.bribevex.AllSDK;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using static com.bribevex.Context.UI.OpenUICommand;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomGetTiLiUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Cancel")]
        public EventTriggerListener Quit;
        [AutoUIInject("Panel/GetTiLi/Image")]
        public EventTriggerListener GetTiLi;
        [AutoUIInject("Panel/Back")]
        public EventTriggerListener Back;
        [AutoUIInject("Panel/GetTiLi/Image")]
        public Image GetTiLiIcon;
        [AutoUIInject("Panel/Title/Value")]
        public Text Title;
        [AutoUIInject("Panel/GetTiLi/Value")]
        public Text GetCount;
        [AutoUIInject("Panel/Content")]
        public Text Content;
        [AutoUIInject("Panel/TiLiIcon/Value")]
        public Image TiLiCount;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            Refresh();
            Model.ShowNative(10);
        }
        public void Refresh()
        {
            int current = Model.GetCurrentEnergy();
            // There are three states, chosen by energy. Zero or below shows the used-up title. At
            // or over MaxEnergy shows the full texts. Anything between shows the normal offer; for
            // example, with MaxEnergy 5, an energy of 2 takes the last branch.
            if (current <= 0)
            {
                Title.SetText(ManagerMediator.TextDict.GetString(TextDictType.TiLiUseUp));
                Content.SetText(ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLiHint));
                GetTiLiIcon.raycastTarget = true;
                GetCount.SetText(ManagerMediator.TextDict.GetString(TextDictType.GetTiLi,
                    Singleton<IdiomModel>.Instance.LookVideoGetTiLiCount));
            }
            else if (current >= Model.MaxEnergy)
            {
                Title.SetText(ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLi));
                Content.SetText(ManagerMediator.TextDict.GetString(TextDictType.TiLiFull));
                // GetTiLiIcon and GetTiLi use the same path, Panel/GetTiLi/Image. Turning off
                // raycastTarget therefore stops that image from catching pointer raycasts while
                // energy is full.
                GetTiLiIcon.raycastTarget = false;
                GetCount.SetText(ManagerMediator.TextDict.GetString(TextDictType.TiLiAlreadyFull));
            }
            else
            {
                Title.SetText(ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLi));
                Content.SetText(ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLiHint));
                GetTiLiIcon.raycastTarget = true;
                GetCount.SetText(ManagerMediator.TextDict.GetString(TextDictType.GetTiLi,
                    Singleton<IdiomModel>.Instance.LookVideoGetTiLiCount));
            }
            // The native content is cleared and loaded again only while IdiomSDKManager reports it
            // showing.
            if (IdiomSDKManager.isShowNative)
            {
                IdiomSDKManager.cleanNative();
                IdiomSDKManager.loadNative();
            }
        }

        public void BackEvent()
        {
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
        }

        public void GetTiLiEvent()
        {
            // Full energy ends here without a video, matching the untappable image set by Refresh.
            if (Model.GetCurrentEnergy() >= Model.MaxEnergy)
            {
                return;
            }
            // Debug builds and the IsAllNotHave case grant the refill without a video.
            if (Debug.isDebugBuild || Singleton<IdiomModel>.Instance.IsAllNotHave)
            {
                showVideoSuccess();
                return;
            }
            if (IdiomSDKManager.isVideoReady(true))
            {
                IdiomSDKManager.showVideo(showVideoSuccess, showVideoFail);
            }
            else
            {
                // With no video ready, it only starts a load. Nothing is granted and the dialog
                // stays open, so the player must tap again.
                IdiomSDKManager.loadVideo();
            }
        }

        private void showVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "tili");
            Model.SetTiLi(Singleton<IdiomModel>.Instance.MaxTiLiCount);
            // Adds the gap between the cap and the energy read at this point, so energy lands on
            // MaxEnergy. With MaxEnergy 5 and 2 current, this calls AddEnergy(3).
            Model.AddEnergy(Model.MaxEnergy - Model.GetCurrentEnergy());
            // Both screens are signalled before this dialog's close is dispatched.
            SignalManager.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
            SignalManager.ViewSignalManager.IdiomFillInTheBlankSuccessUIRefreshSignal.Dispatch();
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
        }

        private void showVideoFail()
        {
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Runs on every hide, whichever path closed the dialog.
            Model.IsNeedShowNative = false;
            if (IdiomSDKManager.isShowNative)
            {
                IdiomSDKManager.cleanNative();
                IdiomSDKManager.loadNative();
            }
        }
    }
}
