using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// The screen that gives a red packet of coins (UIDefine.Name.GetRedCoin); ShowParams are its
    /// amount and its kind: 2 a free red packet, paid at once, 3 one paid after a video.
    /// </summary>
    public class GetRedCoinUIView : UIView
    {
        [AutoUIInject("Panel/Money")]
        public Text Money;
        [AutoUIInject("Panel/Get")]
        public EventTriggerListener Get;
        [AutoUIInject("Panel/Close")]
        public EventTriggerListener Close;

        [Inject]
        public NewerRedCoinModel Model { get; set; }

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            Money.text = ShowParams.GetParam<int>(0).ToString();
        }

        public void GetEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            if (ShowParams.GetParam<int>(1) == 3)
            {
                IdiomSDKManager.showVideo(Reward, () => { });
            }
            else
            {
                Reward();
            }
        }

        /// <summary>Adds the amount to the red coins held, saves, shows the new balance and closes.</summary>
        private void Reward()
        {
            Model.playerInfo.longData.redPackCoin += ShowParams.GetParam<int>(0);
            Model.SaveBaseInfo();
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.TowerMainRedPacketMoneySignal.Dispatch(Model.playerInfo.longData.redPackCoin);
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
        }
    }
}
