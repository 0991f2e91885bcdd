/*
 * Connects the fill-in-the-blank view to the shared view signal bus and maps each of its tap
 * targets to an action. OnRegister subscribes view methods to signals from
 * SignalManager.ViewSignalManager, fills ViewEventTriggerActions, and only then calls the base
 * registration. OnRemove runs the base teardown first, then unsubscribes the same sixteen handlers
 * and drops the action table. Button actions mostly play the button sound and then either call a
 * view method, change Model guide state, or dispatch OpenUISignal with a UI name.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Context.UI;
using UnityEngine;
using DataPacker;
using com.bribevex.SDK.UI;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomFillInTheBlankUIMediator : IdiomBaseUIMediator
    {
        /// <summary>
        /// Injected before OnRegister runs; every subscription and dictionary key below reads from
        /// it, so it must be non-null by then.
        /// </summary>
        [Inject]
        public IdiomFillInTheBlankUIView View { get; set; }

        /// <summary>
        /// Each AddListener here has a matching RemoveListener in OnRemove, sixteen in total; a new
        /// subscription needs both sides or the view keeps receiving signals after removal.
        /// </summary>
        public override void OnRegister()
        {
            // OnClick is inherited, so the view's own click signal goes to the base handler rather
            // than to a local method.
            View.OnClickSignal.AddListener(OnClick);
            // Start, continue, quit and next-level game flow signals go straight to view methods
            // with no mediator logic in between.
            SignalManager.ViewSignalManager.IdiomStartGameSignal.AddListener(View.StartGame);
            SignalManager.ViewSignalManager.IdiomContinueGameSignal.AddListener(View.ContinueGame);
            SignalManager.ViewSignalManager.IdiomQuitGameSignal.AddListener(View.QuitGame);
            SignalManager.ViewSignalManager.IdiomGoNextSignal.AddListener(View.NextLevel);
            SignalManager.ViewSignalManager.IdiomTargetFingerSignal.AddListener(View.SetGuideFingerPos);
            SignalManager.ViewSignalManager.IdiomTargetClearSignal.AddListener(View.TargetClearGame);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankNextLevelSignal.AddListener(View.GuideOver);

            // From here on the signals refresh display state: panel visibility, items, red packet,
            // phone reward, combo and target count.
            SignalManager.ViewSignalManager.BallSetPanelShowStatusSignal.AddListener(View.SetPanelShowStatus);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankUIRefreshSignal.AddListener(View.SetItem);
            // The handler is bound to the RedPacketButtonView instance read now; OnRemove must see
            // the same instance for RemoveListener to match this delegate.
            SignalManager.ViewSignalManager.IdiomFillInTheBlankUIRedPacketRefreshSignal.AddListener(View.RedPacketButtonView.Refresh);
            SignalManager.ViewSignalManager.IdiomMainUIRedPacketRefreshSignal.AddListener(View.RefreshRedPacket);
            SignalManager.ViewSignalManager.PhoneRewardSignal.AddListener(View.RefreshPhone);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankComboSignal.AddListener(View.CubeCombo);
            SignalManager.ViewSignalManager.UpdateTargetIdNum.AddListener(View.UpdateTargetNum);
            SignalManager.ViewSignalManager.IdiomCommonUIRefreshSignal.AddListener(View.RefreshEvent);

            // Collection-initializer entries are added with Dictionary.Add, so a null key or two
            // entries that resolve to the same EventTriggerListener throws during OnRegister.
            // ItemsButton and ItemsGet must each hold at least five elements, since indexes 0 to 4
            // are read here.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                    { View.PassRedPacket, ()=> { View.PassRedPacketEvent(true); } },
                    { View.GetRedPacket, ()=> { UISignalManager.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.DontPassAllLevel)); } },
                    { View.RedPacket,() => {
                         // The sound plays before the dispatch, so it is heard even if opening the
                         // withdrawal UI fails.
                         ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                         UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                         {UIName = UIDefine.Name.RedPacketTiXian});
                    } },
                    { View.PassRedPacketGoToSnswer, () => {View.PassRedPacketEvent(false);}},
                    { View.GotoLevel, ()=> { View.GotoLevelEvent(); } },
                    { View.Pause, () => { View.PauseEvent(); } },
                    { View.SkinAnimal, () => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // The panel is hidden before the skin UI opens; SkinBG below follows the
                        // same order for the table UI.
                        View.SetPanelShowStatus(false);
                        UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                        {UIName = UIDefine.Name.GeXingHua});} },
                    { View.SkinBG, () => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        View.SetPanelShowStatus(false);
                        UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                        {UIName = UIDefine.Name.Table});} },
                    { View.BublleButton, () => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // qipaoId is written before the IdiomReward UI is opened, so the value is
                        // already set when the open signal is dispatched; GoldButton does the same
                        // with 1.
                        Model.qipaoId = 7;
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                        {UIName = UIDefine.Name.IdiomReward});} },
                    { View.GoldButton, () => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        Model.qipaoId = 1;
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                        {UIName = UIDefine.Name.IdiomReward});} },
                    { View.RedButton, () => { View.BubbleEvent(); } },
                    { View.Return, () => {} },
                    {View.Phone, () => {ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                            {UIName = UIDefine.Name.ChipMain});}},
                { View.ItemsButton[0], () => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                                    View.ItemsEvent(0); } },
                { View.ItemsButton[1], () => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                                    View.ItemsEvent(1); } },
                { View.ItemsButton[2], () => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                                    View.ItemsEvent(2); } },
                { View.ItemsButton[3], () => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                                    View.ItemsEvent(3); } },
                { View.ItemsButton[4], () => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                                    View.ItemsEvent(4); } },
                { View.ItemsGet[0], () => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                                    View.ItemsEvent(0); } },
                { View.ItemsGet[1], () => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                                    View.ItemsEvent(1); } },
                { View.ItemsGet[2], () => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                                    View.ItemsEvent(2); } },
                { View.ItemsGet[3], () => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                                    View.ItemsEvent(3); } },
                { View.ItemsGet[4], () => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                                    View.ItemsEvent(4); } },
                { View.GuideOK, () => { View.GuideButton.SetActive(false);
                                        Model.GuideStep++;
                                        Model.CheckGuideStep(0f);
                                        } },
                { View.GuideDescButton, () => { ViewEventTriggerActions.Remove(View.GuideDescButton);
                                                View.GuideDesc.SetActive(false);
                                                Model.GuideStep++;
                                                Model.CheckGuideStep(0f);
                                                } },
                    { View.ContinueBtn, () => { View.ContinueGameOver(); } },
            };

            // Runs after ViewEventTriggerActions is filled, so the base registration sees the
            // complete table.
            base.OnRegister();

        }

        public override void OnRemove()
        {
            // Base teardown runs while ViewEventTriggerActions is still set; it is cleared only at
            // the end of this method.
            base.OnRemove();

            // Unsubscription order differs from OnRegister, which is harmless because each handler
            // is removed independently.
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.IdiomTargetFingerSignal.RemoveListener(View.SetGuideFingerPos);
            SignalManager.ViewSignalManager.IdiomTargetClearSignal.RemoveListener(View.TargetClearGame);

            SignalManager.ViewSignalManager.IdiomStartGameSignal.RemoveListener(View.StartGame);
            SignalManager.ViewSignalManager.IdiomContinueGameSignal.RemoveListener(View.ContinueGame);
            SignalManager.ViewSignalManager.IdiomQuitGameSignal.RemoveListener(View.QuitGame);
            SignalManager.ViewSignalManager.IdiomGoNextSignal.RemoveListener(View.NextLevel);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankNextLevelSignal.RemoveListener(View.GuideOver);

            SignalManager.ViewSignalManager.BallSetPanelShowStatusSignal.RemoveListener(View.SetPanelShowStatus);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankUIRefreshSignal.RemoveListener(View.SetItem);
            // Uses the current RedPacketButtonView; if that property was replaced after
            // registration, this delegate will not equal the registered one.
            SignalManager.ViewSignalManager.IdiomFillInTheBlankUIRedPacketRefreshSignal.RemoveListener(View.RedPacketButtonView.Refresh);
            SignalManager.ViewSignalManager.IdiomMainUIRedPacketRefreshSignal.RemoveListener(View.RefreshRedPacket);
            SignalManager.ViewSignalManager.PhoneRewardSignal.RemoveListener(View.RefreshPhone);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankComboSignal.RemoveListener(View.CubeCombo);
            SignalManager.ViewSignalManager.UpdateTargetIdNum.RemoveListener(View.UpdateTargetNum);
            SignalManager.ViewSignalManager.IdiomCommonUIRefreshSignal.RemoveListener(View.RefreshEvent);


            // Nulling the table after unsubscribing means any later lookup through it finds no
            // table.
            ViewEventTriggerActions = null;
        }
    }
}
