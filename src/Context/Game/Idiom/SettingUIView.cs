/*
 * Settings popup with two panels. BG holds the sound and vibration toggles plus Continue and Exit.
 * Exit switches to BG1, whose Exit1 leaves the game screen. Toggles flip flags in
 * GameRecord.System, save them and update their sprites. Leaving shows an interstitial at some
 * levels, then moves from IdiomFillInTheBlank to IdiomMain through IdiomLoading.
 */
using com.bribevex.Common;
using com.bribevex.Context.Event;
using com.bribevex.Context.Game.Idiom;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Context.Game;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.SDK.Audio;
using com.bribevex.ChannelSDK;
using com.bribevex.SDK.RedPacket;

namespace com.bribevex.Context.Game.Idiom
{
    public class SettingUIView : IdiomBaseUIView
    {
        [AutoUIInject("BG")]
        public GameObject BG;
        [AutoUIInject("BG/Exit")]
        public EventTriggerListener Exit;
        [AutoUIInject("BG/Continue")]
        public EventTriggerListener Continue;
        [AutoUIInject("BG/Sound")]
        public EventTriggerListener Sound;
        [AutoUIInject("BG/Sound")]
        public Image img_Sound;
        [AutoUIInject("BG/Vibration")]
        public EventTriggerListener Vibration;
        [AutoUIInject("BG/Vibration")]
        public Image img_Vibration;
        [AutoUIInject("BG1")]
        public GameObject BG1;
        [AutoUIInject("BG1/Exit")]
        public EventTriggerListener Exit1;
        [AutoUIInject("BG1/Close")]
        public EventTriggerListener Close;

        /// <summary>
        /// Each showing resets to the BG panel, so a view hidden while BG1 was up reopens on BG.
        /// </summary>
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            BG.SetActive(true);
            BG1.SetActive(false);
            SettingInit();
        }

        /// <summary>
        /// Sprites follow the saved flags. Each toggle method repeats the same choice after
        /// flipping its flag.
        /// </summary>
        public void SettingInit()
        {
            RSpriteLoader.SetSprite(img_Sound, ManagerMediator.GameRecord.System.IsSoundEffectOn ? SpriteId.Img_audio : SpriteId.Img_audio2);
            RSpriteLoader.SetSprite(img_Vibration, ManagerMediator.GameRecord.System.IsShakeEffectOn ? SpriteId.Img_shake : SpriteId.Img_shake2);
        }

        public void CloseEvent()
        {

        }

        /// <summary>
        /// Swaps panels without closing the view.
        /// </summary>
        public void ExitEvent()
        {
            BG.SetActive(false);
            BG1.SetActive(true);
        }

        /// <summary>
        /// Reports the fullscreen event and triggers Game3D_Quit_Game. It then runs a task queue
        /// named after this view. The first step opens IdiomLoading. The second closes
        /// IdiomFillInTheBlank and opens IdiomMain with true as its show parameter. The callback
        /// given to Start closes IdiomLoading. The two steps carry 3 and 1 second values.
        /// </summary>
        private void ShowExtVideoSuccess()
        {
            AllSDKManager.FullScreenReport("show", "clickContinue");
            Context.Event.EventRouterSingle.Instance.Trigger(EventName.Game3D_Quit_Game);
            ManagerMediator.TaskQueueManager.Create(this.ToString())
            .AddTaskQueue(() =>
            {
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.IdiomLoading });
            }, 3f)
             .AddTaskQueue(() =>
             {
                 Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.IdiomFillInTheBlank);
                 Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.IdiomMain, ShowParams = new object[] { true } });
             }, 1f)
             .Start(() =>
             {
                 Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.IdiomLoading);
             });
        }

        public void Exit1Event()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            // The interstitial is tried only above level 100 on every fourth level: 104 qualifies,
            // while 100 and 102 do not. Either branch ends in ShowExtVideoSuccess; with an ad it
            // runs as the ad's callback.
            if (Model.Level > 100 && Model.Level % 4 == 0 && IdiomSDKManager.readyInterstitialAd())
            {
                IdiomSDKManager.showInterstitialAd(ShowExtVideoSuccess);
            }
            else
            {
                LogManager.Log("====dont have interstitialAd====");
                // With no ad shown, a new interstitial load is requested before continuing.
                IdiomSDKManager.loadInterstitialAd();
                ShowExtVideoSuccess();
            }
        }

        public void SoundEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            // The flag is flipped and saved before audio is stopped or restarted.
            ManagerMediator.GameRecord.System.IsSoundEffectOn = !ManagerMediator.GameRecord.System.IsSoundEffectOn;
            ManagerMediator.GameRecord.SaveSystem();
            if (!ManagerMediator.GameRecord.System.IsSoundEffectOn)
            {
                // Turning sound off stops both short effects and music. Turning it on restarts
                // only Bgm.
                ManagerMediator.AudioManager.StopAudio(AudioManager.AudioSetType.Short);
                ManagerMediator.AudioManager.StopAudio(AudioManager.AudioSetType.Music);
            }
            else
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Bgm, false);
            }
            RSpriteLoader.SetSprite(img_Sound, ManagerMediator.GameRecord.System.IsSoundEffectOn ? SpriteId.Img_audio : SpriteId.Img_audio2);
        }

        public void VibrationEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            ManagerMediator.GameRecord.System.IsShakeEffectOn = !ManagerMediator.GameRecord.System.IsShakeEffectOn;
            ManagerMediator.GameRecord.SaveSystem();
            RSpriteLoader.SetSprite(img_Vibration, ManagerMediator.GameRecord.System.IsShakeEffectOn ? SpriteId.Img_shake : SpriteId.Img_shake2);
        }

        /// <summary>
        /// On hide, the red package check timer restarts and IsNeedShowNative is cleared. A native
        /// ad that is showing is cleaned and loaded again.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            Model.RestartCheckRedPackageTime();

            Model.IsNeedShowNative = false;
            //更新下个界面的native
            if (IdiomSDKManager.isShowNative)
            {
                IdiomSDKManager.cleanNative();
                IdiomSDKManager.loadNative();
            }
        }
    }
}
