/*
 * Runs the settings panel. On show it sets the sound and vibration icons from the saved system
 * record. Each toggle flips its flag, saves the record and swaps the icon. Exit plays a timed
 * cloud transition from the fill-in-the-blank screen back to the main screen. On hide it restarts
 * the red package timer and reloads any native ad that is showing.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.ChannelSDK;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomSettingUIView : IdiomBaseUIView
    {
        [AutoUIInject("BG/Exit")]
        public EventTriggerListener Exit;
        [AutoUIInject("BG/Continue")]
        public EventTriggerListener Continue;
        [AutoUIInject("BG/Sound")]
        public EventTriggerListener Sound;
        /// <summary>
        /// This uses the same path as Sound, so the listener and this icon image sit on the same
        /// object; img_Vibration shares its path with Vibration the same way.
        /// </summary>
        [AutoUIInject("BG/Sound")]
        public Image img_Sound;
        [AutoUIInject("BG/Vibration")]
        public EventTriggerListener Vibration;
        [AutoUIInject("BG/Vibration")]
        public Image img_Vibration;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            SettingInit();
        }
        public void SettingInit()
        {
            // The icon choices here must match those in SoundEvent and VibrationEvent: Setting2
            // and Setting4 mean on, Setting1 and Setting3 mean off.
            RSpriteLoader.SetSprite(img_Sound, ManagerMediator.GameRecord.System.IsSoundEffectOn ? SpriteId.Idiom_Image_Setting2 : SpriteId.Idiom_Image_Setting1);
            RSpriteLoader.SetSprite(img_Vibration, ManagerMediator.GameRecord.System.IsShakeEffectOn ? SpriteId.Idiom_Image_Setting4 : SpriteId.Idiom_Image_Setting3);
        }
        public void ExitEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            // Two queued steps run with 1 and 1.6 second timings. The first plays the direction
            // sound and opens the cloud effect. The second closes the fill-in-the-blank screen and
            // opens the main screen with true. The completion callback passed to Start destroys
            // the effect.
            var task = ManagerMediator.TaskQueueManager.Create(ToString());
            task.AddTaskQueue(() => {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Direction);
                ManagerMediator.UIDynamicEffectManager.Open(SDK.UI.UIDynamicEffectName.IdiomYunMove).Play(viewGameObject => { });
            }, 1f).AddTaskQueue(() => {
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(Context.UI.UIDefine.Name.IdiomFillInTheBlank);
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam()
                {
                    UIName = UIDefine.Name.IdiomMain,
                    ShowParams = new object[] { true },
                });
            }, 1.6f).Start(() => {
                ManagerMediator.UIDynamicEffectManager.Destroy(SDK.UI.UIDynamicEffectName.IdiomYunMove);
            });
        }
        public void SoundEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            ManagerMediator.GameRecord.System.IsSoundEffectOn = !ManagerMediator.GameRecord.System.IsSoundEffectOn;
            ManagerMediator.GameRecord.SaveSystem();

            // Turning sound off stops both the short-clip and music sets; turning it back on
            // starts the background music again, since it was stopped.
            if (!ManagerMediator.GameRecord.System.IsSoundEffectOn)
            {
                ManagerMediator.AudioManager.StopAudio(SDK.Audio.AudioManager.AudioSetType.Short);
                ManagerMediator.AudioManager.StopAudio(SDK.Audio.AudioManager.AudioSetType.Music);
            }
            else
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Bgm);
            }
            RSpriteLoader.SetSprite(img_Sound, ManagerMediator.GameRecord.System.IsSoundEffectOn ? SpriteId.Idiom_Image_Setting2 : SpriteId.Idiom_Image_Setting1);
        }
        public void VibrationEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            // Vibration only flips and saves the flag and updates the icon; no device call is made
            // here.
            ManagerMediator.GameRecord.System.IsShakeEffectOn = !ManagerMediator.GameRecord.System.IsShakeEffectOn;
            ManagerMediator.GameRecord.SaveSystem();
            RSpriteLoader.SetSprite(img_Vibration, ManagerMediator.GameRecord.System.IsShakeEffectOn ? SpriteId.Idiom_Image_Setting4 : SpriteId.Idiom_Image_Setting3);
        }
        protected override void OnHide()
        {
            base.OnHide();
            Model.RestartCheckRedPackageTime();
            Model.IsNeedShowNative = false;
            if (IdiomSDKManager.isShowNative)
            {
                IdiomSDKManager.cleanNative();
                IdiomSDKManager.loadNative();
            }
        }
    }
}
