/*
 * Wires the idiom game's main screen to the rest of the app. On registration it subscribes view
 * methods to the idiom signals and to the NewerRedCoin signal manager's money and red-dot signals,
 * then builds a table that maps each clickable view element to an action. An action plays the
 * button sound and opens a named UI through OpenUISignal, calls a method on the view, or toggles
 * and saves the music or sound-effect setting. OnRemove undoes each subscription made in
 * OnRegister and drops the table, so the two methods must be changed together whenever a signal is
 * added or removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Common;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.NewerRedCoin;
namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// Mediator for IdiomMainUIView; Model, SignalManager, ManagerMediator, OnClick and the
    /// ViewEventTriggerActions table are inherited from IdiomBaseUIMediator.
    /// </summary>
    public class IdiomMainUIMediator : IdiomBaseUIMediator
    {
        /// <summary>
        /// StrangeIoC fills this by injection before OnRegister runs, so every handler below can
        /// use it directly.
        /// </summary>
        [Inject]
        public IdiomMainUIView View { get; set; }

        /// <summary>
        /// Subscriptions pass View methods as method groups rather than lambdas, so OnRemove can
        /// detach them by passing the same method groups, which compare equal as delegates.
        /// </summary>
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // Signals from the idiom view signal manager drive the view directly: guide text, cat
            // and table changes, the energy-use effect, player placement and a refresh.
            SignalManager.ViewSignalManager.IdiomGuideDescSignal.AddListener(View.CheckGuideDesc);
            SignalManager.ViewSignalManager.IdiomMainUIChangeCatSignal.AddListener(View.ChangeCat);
            SignalManager.ViewSignalManager.IdiomMainUIChangeBGSignal.AddListener(View.ChangeTable);
            SignalManager.ViewSignalManager.IdiomUseEnergySignal.AddListener(View.EnergyEffect);
            SignalManager.ViewSignalManager.IdiomInitPlayerSignal.AddListener(View.MovePlayer);
            SignalManager.ViewSignalManager.IdiomMainUIRefreshSignal.AddListener(View.Refresh);

            // TurnTableSignal is routed to SetTurnNum on the view.
            SignalManager.ViewSignalManager.TurnTableSignal.AddListener(View.SetTurnNum);

            // These eight signals belong to the NewerRedCoin singleton, not the injected
            // SignalManager, so both here and in OnRemove they are reached through
            // Singleton<NewerRedCoinSignalManager>.Instance.
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.TowerMainRedPacketMoneySignal.AddListener(View.SetNewerRedCoinMoney);
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.RefreshSignRedDotSignal.AddListener(View.RefreshSignRedDot);
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.RefreshWalletRedDotSignal.AddListener(View.RefreshWalletRedDot);
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.RefreshTiXianRedDotSignal.AddListener(View.RefreshTiXianRedDot);
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.RefreshFreeRedDotSignal.AddListener(View.RefreshFreeRedDot);
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.RefreshVideoRedDotSignal.AddListener(View.RefreshVideoRedDot);
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.RefreshFreeRecRedSignal.AddListener(View.RefreshFreeNum);
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.RefreshVideoRecRedSignal.AddListener(View.RefreshVideoNum);

            // Each key is a clickable element on the view and each value is the action run for it.
            // The cash, sign, free, wallet, video and LingHua entries hand off to the view's own
            // event methods and play no button sound here.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {View.CashBtn, () => { View.CashBtnEvent(); }},  //提现按钮事件  
                {View.SignBtn, () => { View.SignBtnEvent(); }}, //签到按钮事件   
                {View.FreeBtn, () => { View.FreeBtnEvent(); }},   //免费红包事件按钮事件
                {View.WalletBtn, () => { View.WalletBtnEvent(); }},   //钱包按钮事件
                {View.VideoBtn, () => { View.VideoBtnEvent(); }},   //视频按钮事件
                {View.LingHuaBtn, () => { View.LingHuaBtnEvent(); }},   //领滑按钮事件
                {View.Music, () =>
                {
                    // The flag is flipped and saved before it is acted on, so the saved setting
                    // and the audio state follow the same value.
                    ManagerMediator.GameRecord.System.IsMusicOn = !ManagerMediator.GameRecord.System.IsMusicOn;
                    ManagerMediator.GameRecord.SaveSystem();
                    if (ManagerMediator.GameRecord.System.IsMusicOn)
                    {
                        // Turning music on starts the normal background track taken from row 1 of
                        // the scene table.
                        ManagerMediator.AudioManager.PlayAudio(ManagerMediator.DataManager.GetTableData<TableTemplateScene>(1).NormalBgmAudioId);
                    }
                    else
                    {
                        ManagerMediator.AudioManager.StopAudio(SDK.Audio.AudioManager.AudioSetType.Music);
                        ManagerMediator.AudioManager.StopAudio(SDK.Audio.AudioManager.AudioSetType.Music);
                    }
                    // The close indicator mirrors the new flag: IsMusicOn false gives
                    // SetActiveSilent(true), so the indicator appears when music is off.
                    View.MusicClose.SetActiveSilent(!ManagerMediator.GameRecord.System.IsMusicOn);
                }},
                {View.SoundEffect, () =>
                {
                    // Only the flag, the saved record and its indicator change here; no audio is
                    // started or stopped.
                    ManagerMediator.GameRecord.System.IsSoundEffectOn = !ManagerMediator.GameRecord.System.IsSoundEffectOn;
                    ManagerMediator.GameRecord.SaveSystem();
                    View.SoundEffectClose.SetActiveSilent(!ManagerMediator.GameRecord.System.IsSoundEffectOn);
                }},
                {View.Turntable, () =>
                {
                    // Most button actions below play AudioId.Button first and then open a UI by
                    // name through OpenUISignal.
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.TurnTable });
                }},//转盘按钮

                {View.Setting, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.IdiomSetting });
                }},//设置按钮
                {View.GotoLevel, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    View.GotoLevelEvent();
                }},
                {View.MapButton, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    View.GotoMap();
                }},
                {View.GetRedPacket, () =>
                {
                    // This element opens nothing; it only shows the DontPassAllLevel prompt text.
                    UISignalManager.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.DontPassAllLevel));
                }},
                {View.PassRedPacketGoToSnswer, () =>
                {
                    // This action calls PassRedPacketEvent with false and plays no button sound.
                    View.PassRedPacketEvent(false);
                }},
                 {View.Help, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.Help });
                }},

                {View.BublleButton, () => {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    // qipaoId is written before the dispatch, so it is already set when the
                    // IdiomReward UI opens. The bubble button uses 7 and the gold button below
                    // uses 1, and both open the same UI.
                    Model.qipaoId = 7;
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.IdiomReward }); }},
                {View.GoldButton, () => {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    Model.qipaoId = 1;
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.IdiomReward }); }},
                {View.RankingList, () =>
                {
                    // This opens the Game Center leaderboard directly and plays no button sound.
                    IOSGameCenterManager.ShowLeaderboard();
                }},

                {View.Energy, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    // OpenVideoForItem takes an index: Energy passes 2, GoldBtn passes 0 and
                    // SilverCoinBtn passes 1.
                    View.OpenVideoForItem(2);
                }},
                {View.BtnAchievement, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.Achievement });
                }},
                {View.BtnShop, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.Shop });
                }},
                {View.BtnBag, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.Inventory });
                }},
                {View.BtnBG, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    View.OpenTable();
                }},
                {View.BtnSkin, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    View.OpenCat();
                }},
                {View.AnimalsEvt, () =>
                {
                    // Tapping the animal calls PlayDog with an empty string and 0, and plays no
                    // button sound.
                    View.PlayDog("",0);
                }},
                {View.LevelReward, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    View.OpenLevelReward();
                }},
                {View.RewardMask, () =>
                {
                    // The mask hides both the level and the star reward info at once, whichever of
                    // the two was showing.
                    View.ShowLevelRewardInfo(false, null);
                    View.ShowStarRewardInfo(false, null);
                }},
                {View.StarReward, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    View.OpenStarReward();
                }},

                {View.GoldBtn, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    View.OpenVideoForItem(0);
                }},
                  {View.SilverCoinBtn, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    View.OpenVideoForItem(1);
                }},

            };

            // The table is filled before base.OnRegister is called; keep that order if the base
            // class reads ViewEventTriggerActions during registration.
            base.OnRegister();
        }

        public override void OnRemove()
        {
            // The base cleanup runs first. Then every listener added in OnRegister is detached,
            // each with the same handler it was added with.
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.IdiomGuideDescSignal.RemoveListener(View.CheckGuideDesc);
            SignalManager.ViewSignalManager.IdiomMainUIChangeCatSignal.RemoveListener(View.ChangeCat);
            SignalManager.ViewSignalManager.IdiomMainUIChangeBGSignal.RemoveListener(View.ChangeTable);
            SignalManager.ViewSignalManager.IdiomUseEnergySignal.RemoveListener(View.EnergyEffect);
            SignalManager.ViewSignalManager.IdiomInitPlayerSignal.RemoveListener(View.MovePlayer);
            SignalManager.ViewSignalManager.IdiomMainUIRefreshSignal.RemoveListener(View.Refresh);
            SignalManager.ViewSignalManager.TurnTableSignal.RemoveListener(View.SetTurnNum);


            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.TowerMainRedPacketMoneySignal.RemoveListener(View.SetNewerRedCoinMoney);
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.RefreshSignRedDotSignal.RemoveListener(View.RefreshSignRedDot);
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.RefreshWalletRedDotSignal.RemoveListener(View.RefreshWalletRedDot);
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.RefreshTiXianRedDotSignal.RemoveListener(View.RefreshTiXianRedDot);
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.RefreshFreeRedDotSignal.RemoveListener(View.RefreshFreeRedDot);
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.RefreshVideoRedDotSignal.RemoveListener(View.RefreshVideoRedDot);
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.RefreshFreeRecRedSignal.RemoveListener(View.RefreshFreeNum);
            Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager.RefreshVideoRecRedSignal.RemoveListener(View.RefreshVideoNum);

            // Clearing the table drops the references that its lambdas hold to View and the
            // managers.
            ViewEventTriggerActions = null;
        }
    }
}
