/*
 * Drives the phone-fragment activity screen: a daily sign-in row, an 8-slot lottery wheel, video
 * and red-packet tasks that grant extra draws, and progress bars for phone and red-packet
 * fragments. InitAfterShow sizes the scroll content, fills the sign-in and prize slots from
 * tables, sets up the wheel, then refreshes every section. Player actions either send a request
 * through ChipHandleMessage directly or do so after a rewarded video. Debug builds skip every ad
 * gate, and the sign-in and extra-draw actions also skip it when IdiomModel.IsAllNotHave is set.
 * StartLottery takes a GCPhoneDraw result, stores the reward count and spins the wheel. The
 * wheel's completion callback shows the reward, adds fragment items to Model and refreshes the
 * counters.
 */
using System;
using com.bribevex.Common;
using com.bribevex.nativecode;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.Context.Game.Idiom;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.ChannelSDK;

namespace com.bribevex.Context.Game.Activity
{
    /// <summary>
    /// 手机碎片主界面视图
    /// </summary>
    public class ChipMainUIView : ActivityBaseUIView
    {
        /// <summary>
        /// 关闭按钮
        /// </summary>
        [AutoUIInject("Panel/Close")] public EventTriggerListener Quit;
        /// <summary>
        /// 规则按钮
        /// </summary>
        [AutoUIInject("Panel/PhoneChip/GuiZe")] public EventTriggerListener GuiZe;
        /// <summary>
        /// 地址按钮
        /// </summary>
        [AutoUIInject("Panel/PhoneChip/Address")] public EventTriggerListener Address;
        /// <summary>
        /// 兑换按钮
        /// </summary>
        [AutoUIInject("Panel/PhoneChip/DuiHuan")] public EventTriggerListener DuiHuan;
        /// <summary>
        /// 手机碎片进度文字显示
        /// </summary>
        [AutoUIInject("Panel/PhoneChip/Progress/Text")] public Text ProgressText;
        /// <summary>
        /// 手机碎片进度条
        /// </summary>
        [AutoUIInject("Panel/PhoneChip/Progress/ProgressBg/Mask")] public RectTransform Progress;
        /// <summary>
        /// 可滚动内容
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content")] public RectTransform Content;
        /// <summary>
        /// 签到按钮框（可用索引查找）
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/DailySign/Matters/Matter?/Select", 0, 7)]
        public GameObject[] DailySignSelects;
        /// <summary>
        /// 签到图标显示（可用索引查找）
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/DailySign/Matters/Matter?/Icon", 0, 7)]
        public Image[] DailySignIcons;
        /// <summary>
        /// 签到物品名称（可用索引查找）
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/DailySign/Matters/Matter?/Name/Value", 0, 7)]
        public Text[] DailySignNames;
        /// <summary>
        /// 签到触发按钮
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/DailySign/QianDao")] public EventTriggerListener DailySignQianDao;
        /// <summary>
        /// 已签遮罩
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/DailySign/YiQianDao")] public GameObject YiQianDao;
        /// <summary>
        /// 视频文字显示
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/MoreChouJiang/ShiPin/Text")] public Text ShiPinDesc;
        /// <summary>
        /// 视频已完成遮罩
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/MoreChouJiang/ShiPin/YiWanCheng")] public GameObject ShiPinYiWanCheng;
        /// <summary>
        /// 视频按钮
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/MoreChouJiang/ShiPin/Video")] public EventTriggerListener ShiPinVideo;
        /// <summary>
        /// 观看红包文字显示
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/MoreChouJiang/Red/Text")] public Text RedDesc;
        /// <summary>
        /// 观看红包已完成遮罩
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/MoreChouJiang/Red/YiWanCheng")] public GameObject YiWanCheng;
        /// <summary>
        /// 观看红包提示图标
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/MoreChouJiang/Red/WeiWanCheng")] public GameObject WeiWanCheng;
        /// <summary>
        /// 红包碎片面板
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/RedChip")] public RectTransform RedChip;
        /// <summary>
        /// 抽一次按钮
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/Lottery/StartTurn")] public EventTriggerListener StartTurn;
        /// <summary>
        /// 抽奖转圈控制器
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/Lottery/Matters")] public LotteryControl Pointer;
        /// <summary>
        /// 奖励图标显示（可用索引查找）
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/Lottery/Matters/MatterIconView?/Icon", 0, 8)]
        public Image[] Icons;
        /// <summary>
        /// 奖励名称显示（可用索引查找）
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/Lottery/Matters/MatterIconView?/Name/Value", 0, 8)]
        public Text[] Names;
        /// <summary>
        /// 抽奖次数显示
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/Lottery/StartTurn/Value")] public Text TurnNums;
        /// <summary>
        /// 完整红包文字显示
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/RedChip/Progress/Text")] public Text RedChipProgressText;
        /// <summary>
        /// 完整红包进度条遮罩
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/RedChip/Progress/ProgressBg/Mask")] public RectTransform RedChipProgress;
        /// <summary>
        /// 完整红包兑换按钮
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/RedChip/DuiHuan")] public EventTriggerListener RedDuiHuan;

        /// <summary>
        /// 攻略界面
        /// </summary>
        [AutoUIInject("GongLue")] public GameObject GongLue;
        /// <summary>
        /// 攻略界面关闭按钮
        /// </summary>
        [AutoUIInject("GongLue/Panel/Close")] public EventTriggerListener GongLueClose;

        /// <summary>
        /// 游戏常用配置项
        /// </summary>
        private GameConstantsConfig _config;
        /// <summary>
        /// 抽中奖励数量
        /// </summary>
        private int _count = 0;

        //===========================================================================
        // Public Methods
        //===========================================================================
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            _config = ManagerMediator.DataManager.ConfigManager.GameConstantsConfig;
            // The content height is RedChip's height plus the absolute value of its Y offset plus
            // a 20-unit margin. For example, a 300-high panel at y = -1200 gives 1520.
            var viewHeight = RedChip.sizeDelta.y + Math.Abs(RedChip.anchoredPosition.y) + 20;
            Content.sizeDelta = new Vector2(Content.sizeDelta.x, viewHeight);

            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplatePhoneSign>((tableRow) =>
            {
                // Table TemplateIds are 1-based and slots are 0-based, so template 1 fills slot 0.
                // An id beyond the injected slot count throws IndexOutOfRangeException.
                var index = tableRow.TemplateId - 1;
                GameObjectHelper.SetActiveSilent(DailySignSelects[index], false);
                RSpriteLoader.SetSprite(DailySignIcons[index], tableRow.Icon);
                LanguageManager.SetText(DailySignNames[index], tableRow.Desc.ToString());
            });

            // Sets up the wheel with its reward callback and draws the red-packet progress bar.
            // This is done before the prize slots are filled.
            TurntableEvent(true);

            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplatePhoneDrawShow>((tableRow) =>
            {
                var index = tableRow.TemplateId - 1;
                RSpriteLoader.SetSprite(Icons[index], tableRow.Icon);
                LanguageManager.SetText(Names[index], tableRow.Name.ToString());
            });

            // Runs after the table fill, so received days have their names replaced by the
            // received title.
            RefreshDaily();
            GameObjectHelper.SetActiveSilent(GongLue, false);
            RefreshMoreChouJiang();
        }

        /// <summary>
        /// 刷新签到
        /// </summary>
        public void RefreshDaily(int index = -1)
        {
            // phoneSignDay is the number of days already claimed, so every slot with index below
            // it is marked received. For example, 3 marks slots 0, 1 and 2.
            var signDay = Model.phoneSignDay;
            if (index == -1)
            {
                for (var i = 0; i < DailySignIcons.Length; i++)
                {
                    SetDaily(i, signDay);
                }
            }
            else
            {
                SetDaily(index, signDay);
            }
            // If the last sign-in timestamp falls today, the "already signed" mask replaces the
            // sign button.
            var isToday = ManagerMediator.SystemTimeManager.IsToday(Model.phoneSignMs);
            GameObjectHelper.SetActiveSilent(YiQianDao, isToday);
            GameObjectHelper.SetActiveSilent(DailySignQianDao.gameObject, !isToday);
            RefershPhone();
        }

        public void RefershPhone()
        {
            // Shows current and maximum phone fragments. The bar is drawn against the fixed full
            // width in _phoneProgressWidth.
            ProgressText.text = ManagerMediator.TextDict.GetString(TextDictType.PhoneProgressExchangeDes, Model.PhoneChip, _config.PHONE_FRAGMENT_EXCHANGE_MAX_NUM);
            RectTransformHelper.SetProgress(Progress, Model.PhoneChip, _config.PHONE_FRAGMENT_EXCHANGE_MAX_NUM, _phoneProgressWidth);
        }

        float _phoneProgressWidth = 318;//手机碎片进度条的宽
        float _redProgressWidth = 480;//红包进度条的宽

        /// <summary>
        /// 设置签到
        /// </summary>
        /// <param name="index"></param>
        /// <param name="signDay"></param>
        private void SetDaily(int index, int signDay)
        {
            var received = index < signDay;
            // Looks up the sign-in row by its 1-based template id, index + 1.
            var table = ManagerMediator.DataManager.GetTableData<TableTemplatePhoneSign>(index + 1);
            GameObjectHelper.SetActiveSilent(DailySignSelects[index], received);
            ImageHelper.MakeGrey(DailySignIcons[index], received);
            // Received days show the shared received title instead of the row's description.
            DailySignNames[index].text = received ? ManagerMediator.TextDict.GetString(TextDictType.PhoneReceivedTitle) : table.Desc;
        }

        /// <summary>
        /// 转盘事件
        /// </summary>
        /// <param name="isShow"></param>
        public void TurntableEvent(bool isShow)
        {
            // Both setup and close are ignored while the wheel spins, so a spin in progress is
            // never re-initialised or cut off by closing.
            if (Pointer.Spinning)
            {
                return;
            }
            if (isShow)
            {
                // The callback gets the 0-based slot the wheel stopped on and reads prize-table
                // row index + 1. If no row exists, nothing is shown or granted.
                Pointer.Init(8, (index) =>
                {
                    var showTable = ManagerMediator.DataManager.GetTableData<TableTemplatePhoneDrawShow>(index + 1);
                    if (showTable == null)
                    {
                        return;
                    }
                    // _count must already hold the reward amount; StartLottery and Test set it
                    // before spinning.
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(
                        new CommandParam() { UIName = UIDefine.Name.GetItem, ShowParams = new object[] { 0, showTable.ItemType, (float)_count} });

                    // Only red-packet and phone fragments are added to Model here, and only phone
                    // fragments redraw the phone bar. Other item types are only shown.
                    if (showTable.ItemType == ItemType.RED_PACK_CHIP || showTable.ItemType == ItemType.PHONE_CHIP)
                    {
                        Model.AddItem(showTable.ItemType, _count);
                        if (showTable.ItemType == ItemType.PHONE_CHIP)
                        {
                            RefershPhone();
                        }
                    }
                    RefreshTurnNums();
                    RefreshRedChipProgress();
                });
                RefreshRedChipProgress();
            }
            else
            {
                // Passing false closes this screen through the close signal.
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            }
        }

        /// <summary>
        /// 刷新完整红包进度条
        /// </summary>
        private void RefreshRedChipProgress()
        {
            // Text and bar use current and maximum red-packet fragments, with the bar drawn
            // against the 480-unit width.
            RedChipProgressText.text = ManagerMediator.TextDict.GetString(TextDictType.Percent, Model.RedChip, _config.RED_PACKET_FRAGMENT_EXCHANGE_MAX_NUM);
            RectTransformHelper.SetProgress(RedChipProgress, Model.RedChip, _config.RED_PACKET_FRAGMENT_EXCHANGE_MAX_NUM, _redProgressWidth);
        }

        /// <summary>
        /// 抽一次
        /// </summary>
        public void StartTurntableEvent()
        {
            // Clicks during a spin are ignored. Otherwise the order is: spend a free draw if one
            // remains, else offer a video draw, else show the "no chances" prompt.
            if (Pointer.Spinning)
            {
                return;
            }
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            if (Model.HaveChouJiangTimes > 0)
            {
                ChipHandleMessage.SendPhoneDrawMsg(Singleton<IdiomModel>.Instance.Level);
            }
            else if (Model.IsHaveVideoCount())
            {
                // Debug builds skip the ad and grant the video draw directly, with no reward report.
                if (NativeCodeGlobalInterface.IsDebug())
                {
                    // Grants the video draw directly, with no reward report.
                    ShowVideoChouJiangReward();
                }
                else if (IdiomSDKManager.isVideoReady())
                {
                    // Success runs the draw, while failure calls ShowVideoFail, which does
                    // nothing.
                    IdiomSDKManager.showVideo(ShowVideoChouJiang,ShowVideoFail);
                }
                else
                {
                    // With no ad ready, a reload is requested and the click ends there, so the
                    // player has to tap again.
                    IdiomSDKManager.reloadVideo();
                }
            }
            else
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.PhoneNotLuckNumDes));
            }
        }

        public void ShowVideoChouJiang()
        {
            AllSDKManager.RewardReport("rewardSuccess", "choujiang");
            ShowVideoChouJiangReward();
        }

        public void ShowVideoChouJiangReward()
        {
            // Sends the draw request first, then records one more watched video. It stamps the
            // server time, saves the model, recomputes the draw count and redraws the video task.
            ChipHandleMessage.SendPhoneDrawMsg(Singleton<IdiomModel>.Instance.Level);
            Model.ShowVideoCount++;
            Model.LastGetChouJiangTime = ManagerMediator.SystemTimeManager.ServerTime;
            Model.SaveData();
            Model.SetChouJiangNums();
            RefreshShiPin();
        }

        public void Test()
        {
            // Spins from slot 3 to slot 6 with a fixed count of 5 and no server request. The wheel
            // callback then grants 5 of whatever item that slot maps to.
            var startIndex = 3;
            var stopIndex = 6;
            _count = 5;
            Pointer.StartTurn(startIndex, stopIndex);
        }

        public void StartLottery(GCPhoneDraw gcPhoneDraw)
        {
            Model.LastGetChouJiangTime = ManagerMediator.SystemTimeManager.ServerTime;
            Model.SaveData();
            // Every spin starts from slot 3.
            var startIndex = 3;
            // The server's pos is 1-based, so pos 7 stops the wheel on slot 6.
            var stopIndex = gcPhoneDraw.pos - 1;
            // Must be set before StartTurn, because the completion callback reads _count when the
            // wheel stops.
            _count = gcPhoneDraw.rewardNum;
            Debug.Log("shouji" + _count);
            Pointer.StartTurn(startIndex, stopIndex);
        }

        /// <summary>
        /// 视频失败
        /// </summary>
        private void ShowVideoFail()
        {
        }

        /// <summary>
        /// 签到
        /// </summary>
        public void DailySignQianDaoEvent()
        {
            // Sign-in needs no ad in debug builds or when IdiomModel.IsAllNotHave is set.
            // Otherwise a rewarded video must finish first.
            if (NativeCodeGlobalInterface.IsDebug() || Singleton<IdiomModel>.Instance.IsAllNotHave)
            {
                DailySignReward();
            }
            else if (IdiomSDKManager.isVideoReady())
            {
                IdiomSDKManager.showVideo(ShowVideoSuccess, ShowVideoFail);
            }
            else
            {
                IdiomSDKManager.reloadVideo();
            }
        }

        private void ShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "chip_daily");
            DailySignReward();
        }

        private void DailySignReward()
        {
            // Only sends the sign-in request with the current level. This view's sign-in display
            // is not changed here.
            ChipHandleMessage.SendPhoneSignMsg(Singleton<IdiomModel>.Instance.Level);
        }

        /// <summary>
        /// 刷新转圈次数
        /// </summary>
        public void RefreshTurnNums()
        {
            // Negative draw counts are displayed as 0.
            TurnNums.text = ManagerMediator.TextDict.GetString(TextDictType.PhoneResidueDegreeTitle, Math.Max(0, Model.HaveChouJiangTimes));
            if (Model.HaveChouJiangTimes > 0)
            {
                StartTurn.GetComponent<Animation>().Play();
            }
            else if (Model.IsHaveVideoCount())
            {
                // With no free draws but video draws left, the button keeps pulsing and the label
                // switches to the video-draw text.
                StartTurn.GetComponent<Animation>().Play();
                TurnNums.text = ManagerMediator.TextDict.GetString(TextDictType.PhoneVideoLuckTitle);
            }
            else
            {
                StartTurn.GetComponent<Animation>().Stop();
                // Stopping the animation does not restore the transform, so the scale is reset to
                // keep the button from staying mid-pulse.
                StartTurn.transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// 刷新多抽界面
        /// </summary>
        public void RefreshMoreChouJiang()
        {
            RefreshShiPin();
            RefreshOpenRed();
            RefreshTurnNums();
        }

        /// <summary>
        /// 刷新视频抽奖显示
        /// </summary>
        public void RefreshShiPin()
        {
            ShiPinDesc.text = ManagerMediator.TextDict.GetString(TextDictType.PhoneVideoTaskDes, Model.ShowVideoCount, _config.PHONE_EVERYDAY_VIDEO_CHANCE_NUM_MAX);
            // The task counts as finished once the watched count reaches the daily maximum. For
            // example, with a maximum of 3 and 3 watched, the video button is hidden and the
            // completed mask is shown.
            bool isFinish = _config.PHONE_EVERYDAY_VIDEO_CHANCE_NUM_MAX <= Model.ShowVideoCount;
            GameObjectHelper.SetActiveSilent(ShiPinVideo.gameObject, !isFinish);
            GameObjectHelper.SetActiveSilent(ShiPinYiWanCheng.gameObject, isFinish);
        }

        /// <summary>
        /// 刷新开启红包抽奖显示
        /// </summary>
        public void RefreshOpenRed()
        {
            // Earned chances are OpenRedPacketCount divided by packets per chance, using integer
            // division and capped at the daily maximum. For example, 12 opened at 5 per chance
            // with a cap of 3 shows 2 of 3. A per-chance config of 0 throws DivideByZeroException.
            RedDesc.text = ManagerMediator.TextDict.GetString(TextDictType.PhoneOpenRedPacketNumTaskDes,
                _config.PHONE_EVERYDAY_OPEN_RED_PACKET_NUM,
                Math.Min(Model.OpenRedPacketCount / _config.PHONE_EVERYDAY_OPEN_RED_PACKET_NUM, 
                _config.PHONE_UP_EVERYDAY_GAIN_CHANCE_NUM_MAX),
                _config.PHONE_UP_EVERYDAY_GAIN_CHANCE_NUM_MAX);
            // Uses the same integer division as the text. For example, 15 opened at 5 per chance
            // gives 3, which meets a cap of 3 and shows the completed mask.
            var isFinish = Model.OpenRedPacketCount / _config.PHONE_EVERYDAY_OPEN_RED_PACKET_NUM >= _config.PHONE_UP_EVERYDAY_GAIN_CHANCE_NUM_MAX;
            GameObjectHelper.SetActiveSilent(YiWanCheng, isFinish);
            GameObjectHelper.SetActiveSilent(WeiWanCheng, !isFinish);
        }

        /// <summary>
        /// 多抽兑换碎片
        /// </summary>
        public void MoreChouJiangVideoEvent()
        {
            // Same gating as sign-in: no ad in debug builds or when IsAllNotHave is set, otherwise
            // a rewarded video or a reload request.
            if (NativeCodeGlobalInterface.IsDebug() || Singleton<IdiomModel>.Instance.IsAllNotHave)
            {
                MoreChouJiangReward();
            }
            else if (IdiomSDKManager.isVideoReady())
            {
                IdiomSDKManager.showVideo(MoreChouJiangShowVideoSuccess,ShowVideoFail);
            }
            else
            {
                IdiomSDKManager.reloadVideo();
            }
        }

        public void MoreChouJiangShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "choujiang");
            MoreChouJiangReward();
        }

        public void MoreChouJiangReward()
        {
            // Does the same bookkeeping as ShowVideoChouJiangReward but sends no draw request, and
            // it also refreshes the draw-count button.
            Model.ShowVideoCount++;
            Model.LastGetChouJiangTime = ManagerMediator.SystemTimeManager.ServerTime;
            Model.SaveData();
            Model.SetChouJiangNums();
            RefreshShiPin();
            RefreshTurnNums();
        }
    }
}
