/*
 * Runs the lucky wheel screen. It fills the slots from the ZhuanPan table, animates the header and
 * the decorative light, spends one daily spin per turn and tracks progress toward an extra gold
 * reward. A tap goes through StartTurntableEvent, then Reward (directly or after a rewarded
 * video), then StartLottery, which spins the roller. The roller callback set in TurntableEvent
 * grants whatever slot the wheel lands on. For red packet spins, _money and _total are stored so
 * the callback can use them, and taps are blocked from the start of a spin until it lands.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    using Common;
    using SDK;
    using SDK.UI;
    using strange.extensions.signal.impl;
    using UI;
    using System;
    using ChannelSDK;
    using SDK.RedPacket;

    public class TurnTableUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Close")]
        public EventTriggerListener Quit;

        [AutoUIInject("Mask")]
        public EventTriggerListener Close;

        [AutoUIInject("Panel/Bg/Light")]
        public GameObject Light;

        [AutoUIInject("Panel/Head/Title")]
        public RectTransform HeadTitle;

        [AutoUIInject("Panel/Head/Title/Text")]
        public RectTransform LuckTitle;

        [AutoUIInject("Panel/LeftStar")]
        public RectTransform LeftStar;

        [AutoUIInject("Panel/RightStar")]
        public RectTransform RightStar;

        [AutoUIInject("Panel/Gold/Value")]
        public Text Gold;

        [AutoUIInject("Panel/Bg/Light/Light1")]
        public GameObject Light2;

        [AutoUIInject("Panel/Rotatable/Matters/MatterIconView?/Icon", 0, 6)]
        public Image[] Icons;

        [AutoUIInject("Panel/Rotatable/Matters/MatterIconView?/Icon/Name", 0, 6)]
        public Text[] Names;

        [AutoUIInject("Panel/Rotatable")]
        public ZhuanPanControl InnerRoller;

        [AutoUIInject("Panel/StartTurn")]
        public EventTriggerListener StartTurn;

        [AutoUIInject("Panel/StartTurn")]
        public Image StartTurnIcon;

        [AutoUIInject("Panel/StartTurn/Free")]
        public GameObject Free;

        [AutoUIInject("Panel/StartTurn/Video")]
        public GameObject Video;

        [AutoUIInject("Panel/LeiJi/Progress/Value")]
        public Image Progress;

        [AutoUIInject("Panel/LeiJi/Progress/Tip")]
        public Text Tip;

        [AutoUIInject("Panel/LeiJi/Button/LingQu")]
        public EventTriggerListener LingQu;

        [AutoUIInject("Panel/LeiJi/Button/UnLingQu")]
        public EventTriggerListener UnLingQu;

        [AutoUIInject("Panel/TurntableRemainTimes")]
        public Text TurntableRemainTimes;

        /// <summary>
        /// Counts from 0 to 5 and sets the light's angle in steps of 15 degrees.
        /// </summary>
        private int isShineRotate = 0;          // 转动光的状态
        private BrickConstantsConfig _config;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            // The config has to be loaded before TurntableEvent runs, because its refresh divides
            // by Extra_Box_Luck_Draw_NUM.
            _config = ManagerMediator.ConfigManager.BrickConstantsConfig;
            TurntableEvent(true);// 转盘页面转盘事件
            LightAni();
            SetGold();
            RefreshTruntableState();

            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateZhuanPan>((tableRow)=>
            {
                // Template ids start at 1, so template 1 fills slot 0. A row whose item is missing
                // leaves its slot untouched.
                int index = tableRow.TemplateId - 1;
                TableTemplateItem itemRow = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(tableRow.ItemId);
                if (itemRow == null)
                {
                    return;
                }

                // Slot 5 always shows a fixed sprite instead of the item's own.
                if (index == 5)
                {
                    RSpriteLoader.SetSprite(Icons[index], SpriteId.img_item4_Small);
                }
                else
                {
                    RSpriteLoader.SetSprite(Icons[index], itemRow.SpriteId);
                }
                // A count of 50 is shown as x50.
                LanguageManager.SetText(Names[index], "x" + tableRow.Count.ToString());
            });

            Sequence sequence = DOTween.Sequence();
            // 飞入
            sequence.Append(HeadTitle.DOAnchorPosY(178, 0.2f).From(true));
            // 横向
            sequence.Append(HeadTitle.DOShakePosition(0.5f, 3));
            sequence.Join(LuckTitle.DOSizeDelta(Vector2.one * 0.5f, 0.3f).From(true));
            // The star tweens are placed at fixed times from the start of the sequence, so they
            // overlap the title shake.
            sequence.Insert(0.3f, LeftStar.DOAnchorPos(Vector2.zero, 0.3f).From(true));
            sequence.Insert(0.3f, LeftStar.DOScale(Vector2.one * 1.3f, 0.2f));
            sequence.Insert(0.5f, LeftStar.DOScale(Vector2.one * 1.3f, 0.3f).From(true));
            sequence.Insert(0.3f, RightStar.DOAnchorPos(Vector2.zero, 0.3f).From(true));
            sequence.Insert(0.3f, RightStar.DOScale(Vector2.one * 1.3f, 0.2f));
            sequence.Insert(0.5f, RightStar.DOScale(Vector2.one * 1.3f, 0.3f).From(true));
        }


        public void SetGold()
        {
            Gold.text = Model.Gold.ToString();
        }

        //通过设置旋转internalRoller的角度和灯光item的旋转角度达到灯光旋转动画
        private void LightAni()
        {
            ManagerMediator.TaskQueueManager.LoopAction(() =>
            {
                // Over six steps the angle cycles 0, 15, 30, 45, 60, 75 and then back to 0.
                RotateLight(isShineRotate * 15);
                isShineRotate++;
                if (isShineRotate >= 6)
                {
                    isShineRotate = 0;
                }
            }, 0.5f, false, "LightAni");
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Stops the loop registered under LightAni; otherwise it would keep rotating the light
            // after the screen hides.
            ManagerMediator.TaskQueueManager.StopGroup("LightAni");
        }

        //通过想转动装饰光的角度来旋转
        private void RotateLight(float angle)
        {
            Light.transform.localEulerAngles = Vector3.forward * angle;
        }

        // 初始化转盘
        public  void TurntableEvent(bool isShow)
        {
            // Both opening and closing are ignored while the wheel turns, so the screen cannot be
            // shut in the middle of a spin.
            if (InnerRoller.Spinning)
            {
                return;
            }
            if (isShow)
            {
                // The callback receives the slot the wheel landed on. Index + 1 is the ZhuanPan
                // table key, which matches how InitAfterShow filled the slots.
                InnerRoller.Init((int index) =>
                {
                    // 奖励物品
                    TableTemplateZhuanPan tableRow = ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(index + 1);
                    if (tableRow == null)
                    {
                        return;
                    }
                    // For a red packet, the money values saved by StartLottery are passed to the
                    // red packet manager. Any other item opens the GetItem screen with the row's
                    // item and count.
                    if (tableRow.ItemId == (int)ItemType.RED_PACK)
                    {
                        RedPacketManager.Instance.SetPlayerMoney(_total);
                        RedPacketManager.Instance.ShowHaveOpen(_money);
                        com.bribevex.Common.Singleton<IdiomSignalManager>.Instance.ViewSignalManager.BrickRedPackGainSignal.Dispatch();
                    }
                    else
                    {
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.GetItem, ShowParams = new object[] { 0, tableRow.ItemId, tableRow.Count } });
                    }
                    // Turns taps back on once the prize has been granted.
                    RefreshTruntableState(true);
                });

                RefreshTruntableState(true);
            }
            else
            {
                // 关闭转盘页面
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
                // Closing the screen also restarts the red package timer in the model.
                Model.RestartCheckRedPackageTime();
            }
        }



        // 转盘开始转动
        public void StartTurntableEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            // With no spins left, only a prompt is shown and no spin is used.
            if (Model.RemainTimesTurntable <= 0)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.TurntablOutOfTimes));
                return;
            }
            // Debug builds and the IsAllNotHave case skip the video and reward at once.
            if (UnityEngine.Debug.isDebugBuild || Singleton<IdiomModel>.Instance.IsAllNotHave)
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
                    // When no video is ready, it is reloaded and no spin happens, so the player
                    // has to tap again.
                    IdiomSDKManager.reloadVideo();
                }
            }
        }

        private void ShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "zhuanpan");
            Reward();
        }

        private void Reward()
        {
            // The spin is counted and saved before the wheel turns, so it stays spent even if the
            // screen closes during the spin.
            Model.RemainTimesTurntable--;
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.TurnTableSignal.Dispatch();
            Model.TurntableTimes++;
            Model.SaveData();
            // On every third spin (TurntableTimes of 3, 6, 9 and so on), play goes to the red
            // packet manager if it has red cash, and the wheel is not started here. StartLottery
            // is also reachable through BallTurnStartLotterySignal in the mediator.
            if (Model.TurntableTimes % 3 == 0 && RedPacketManager.Instance != null && RedPacketManager.Instance.isHaveRedCash)
            {
                Singleton<UIModel>.Instance.IsShowWaitServerResponse = true;
                Model.IsTurnGetRed = true;
                RedPacketManager.Instance.OpenRedPacket();
            }
            else
            {
                StartLottery();
            }
            // Greys out the button if this spin used the last one.
            RefreshTruntableState();
        }

        private void RefreshTruntableState()
        {
            Debug.Log("cishu" + Model.RemainTimesTurntable);
            // This only disables the button; nothing here enables it again when spins come back.
            if (Model.RemainTimesTurntable <= 0)
            {
                StartTurn.GetComponent<Image>().MakeGrey(true);
                StartTurn.GetComponent<Button>().enabled = false;
            }
        }

        private float _money = 0;
        private float _total = 0;

        // 启动圆盘转动
        public void StartLottery(float moeny = 0, float total = 0)
        {
            int circleCount = 3;        // 转动圈数
            int index = 0;

            // A money amount of zero lets the model pick the slot. A red packet of 0.5 or more
            // lands on slot 1 and a smaller one on slot 5, so 0.3 lands on slot 5.
            if (moeny == 0)
                index = Model.GetTurntableIndex();  // 获取转动物品
            else
            {
                // Stored for the landing callback in TurntableEvent.
                _money = moeny;
                _total = total;
                if (moeny >= 0.5f)
                {
                    index = 1;
                }
                else
                {
                    index = 5;
                }
            }

             // 获取物品数量
            int slotCount = ManagerMediator.DataManager.GetTableRowCount<TableTemplateZhuanPan>();
            // Passes 6 turns (twice circleCount), the target slot and the number of table rows.
            InnerRoller.StartTurn(circleCount * 2, index, slotCount);                                    // 开始转动
            // Blocks taps until the landing callback turns them back on.
            RefreshTruntableState(false);
        }

        private void ShowVideoFail()
        {
        }
        private void RefreshTruntableState(bool isCanClick)
        {
            // The free tip is always hidden and the video mark is always shown.
            var isShowFreeTip = false;
            Free.SetActiveSilent(isShowFreeTip);
            Video.SetActiveSilent(!isShowFreeTip);
            StartTurnIcon.raycastTarget = isCanClick;

            // Progress is counted in blocks of Extra_Box_Luck_Draw_NUM spins. With 10 per block,
            // 23 spins and 1 reward claimed, 23 / 10 = 2 is more than 1, so the bar is full and
            // LingQu shows. With 2 claimed, the bar is 3 / 10 = 0.3 and the tip asks for 10 - 3 =
            // 7 more spins.
            var tenTimesValue = Model.TurntableTimes / _config.Extra_Box_Luck_Draw_NUM;
            var isFinishProcess = tenTimesValue > Model.TurntableRewardTimes;
            var remainValue = Model.TurntableTimes % _config.Extra_Box_Luck_Draw_NUM;
            Tip.gameObject.SetActiveSilent(!isFinishProcess);
            if (isFinishProcess)
            {
                Progress.fillAmount = 1;
            }
            else
            {
                Tip.text = ManagerMediator.TextDict.GetString(TextDictType.TurnTip, new object[] { _config.Extra_Box_Luck_Draw_NUM - remainValue });
                Progress.fillAmount = (Model.TurntableTimes % _config.Extra_Box_Luck_Draw_NUM) / (float)_config.Extra_Box_Luck_Draw_NUM;
            }
            // Shows the remaining spins against the daily maximum from the idiom config.
            LanguageManager.SetText(TurntableRemainTimes, ManagerMediator.TextDict.GetString(TextDictType.Percent, new object[] { Model.RemainTimesTurntable, ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxTimesTurntableEveryDay }));
            LingQu.gameObject.SetActiveSilent(isFinishProcess);
            UnLingQu.gameObject.SetActiveSilent(!isFinishProcess);
        }

        public void LingQuEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            // Opens GetItem with item id 1 and the configured extra box gold as a float.
            OpenUICommand.CommandParam param = new OpenUICommand.CommandParam
            {
                UIName = UIDefine.Name.GetItem,
                ShowParams = new object[] { 0, 1, (float)_config.Extra_Box_Reward_Gold },
            };
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(param);
            // Counting the claim moves the target to the next block, which hides LingQu again
            // unless more blocks are already complete.
            Model.TurntableRewardTimes++;
            Model.SaveData();
            RefreshTruntableState(true);
            SetGold();
        }

        /// <summary>
        /// Editor context menu action that punches the start button's position.
        /// </summary>
        [ContextMenu("action")]
        public void Action()
        {
            StartTurn.gameObject.GetComponent<RectTransform>().DOPunchAnchorPos(new Vector2(300, 400), 5);
        }
    }
}
