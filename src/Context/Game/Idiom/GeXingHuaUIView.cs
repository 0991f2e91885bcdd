/*
 * Shows a ring of six selectable characters, one at a time. It displays each character's owned,
 * locked, free-unlock or price state, and lets the player unlock, select, or leave. _selectIndex
 * is the shared cursor. It indexes _titles, localIds, the title sprite name, and Model's owned and
 * selected records. InitAfterShow must fill _titles before ChangeGeXingHua runs, because
 * ChangeTable reads _titles[_selectIndex]. Every state change ends with IdiomMainUIChangeCatSignal
 * carrying an index. StartEvent and BackEvent also close the screen and send a trailing marker
 * value.
 */
using System.Collections.Generic;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.nativecode;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;


namespace com.bribevex.Context.Game.Idiom
{
    public class GeXingHuaUIView : IdiomBaseUIView
    {
        [AutoUIInject("Bg")]
        public EventTriggerListener Quit;
        [AutoUIInject("Panel/Up/Title")]
        public Text Title;
        [AutoUIInject("Panel/Bg1")]
        public Image TitleImage;
        [AutoUIInject("Panel/Left")]
        public EventTriggerListener Left;
        [AutoUIInject("Panel/Right")]
        public EventTriggerListener Right;
        [AutoUIInject("Panel/UnOpen")]
        public GameObject UnOpen;
        [AutoUIInject("Panel/UnOpen/Title")]
        public Text UnOpenTip;
        [AutoUIInject("Panel/Down/Open")]
        public GameObject Open;
        [AutoUIInject("Panel/Down/Open/UnLock/Text")]
        public Text OpenPrice;
        [AutoUIInject("Panel/Tips")]
        public GameObject Tips;
        [AutoUIInject("Panel/Tips/Title")]
        public Text TipsText;
        [AutoUIInject("Panel/Down/Open/UnLock")]
        public EventTriggerListener UnLock;
        [AutoUIInject("Panel/Down/Opened")]
        public GameObject Opened;
        [AutoUIInject("Panel/Down/Opened/Start")]
        public EventTriggerListener StartBtn;
        [AutoUIInject("Panel/Down/Back")]
        public EventTriggerListener Back;
        [AutoUIInject("Panel/Down/Unlock")]
        public EventTriggerListener UnlockFree;

        /// <summary>
        /// Valid range is 0 to _nums - 1, kept by FastBrowes wrapping around.
        /// </summary>
        private int _selectIndex = 0;

        /// <summary>
        /// Lock-table ids, one per character position. For example, _selectIndex 2 looks up lock
        /// row 5.
        /// </summary>
        private readonly int[] localIds = new int[] {1, 3, 5, 7, 9, 11};
        /// <summary>
        /// Number of browsable characters. It matches localIds.Length, and the RoleName list must
        /// hold at least this many names.
        /// </summary>
        private int _nums = 6;
        
        private List<string> _titles;
        
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            _selectIndex = 0;
            // The names come from a comma-separated text entry. Position i names character i.
            _titles = 
                ContainerUtils.ToList<string>(ManagerMediator.TextDict.GetString(TextDictType.RoleName).Split(','), null);
            // Show param 0 picks the starting character. Without it, the screen opens on the
            // currently selected one.
            _selectIndex = ShowParams.GetParam<int>(0, Model.SelectBall);
            // The tips panel opens only when param 1 is exactly 0. A missing param reads -1 and
            // hides it.
            if (ShowParams.GetParam<int>(1,-1)==0)
            {
                Tips.SetActive(true);
            }
            else
            {
                Tips.SetActive(false);
            }
            // Both start hidden; ChangeTable decides whether to reveal them for the chosen
            // character.
            UnlockFree.gameObject.SetActive(false);
            UnOpen.SetActive(false);
            ChangeGeXingHua();
        }

        /// <summary>
        /// Grants and selects the current character, charging the price of a type 2 lock, then
        /// hides all unlock widgets.
        /// </summary>
        public void CostCoinToBall()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button, false);
            // The row is read again here rather than cached, so the charge matches the character
            // under the cursor at click time.
            var lockTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateLock>(localIds[_selectIndex]);
            // Only Type 2 locks cost gold, added as a negative amount. A Value of 200 adds -200.
            // No balance check is made here, and other types grant for free.
            if (lockTemplate.Type == 2) Model.AddItem((int)ItemType.GOLD, -lockTemplate.Value);
            // Recording ownership and selection makes a later ChangeTable take the owned branch
            // for this index.
            Model.SaveHaveBall(_selectIndex);
            Model.SaveSelectBall(_selectIndex);
            GameObjectHelper.SetActiveSilent(UnOpen, false);
            GameObjectHelper.SetActiveSilent(Open, false);
            GameObjectHelper.SetActiveSilent(UnlockFree.gameObject, false);
            GameObjectHelper.SetActiveSilent(Tips, false);
            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("恭喜获得新的形象-" + _titles[_selectIndex]);
        }

        public void ShowVideoEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button, false);
            // Debug builds, or an IsAllNotHave model, grant the 150 gold directly without a video.
            if (NativeCodeGlobalInterface.IsDebug() || Common.Singleton<IdiomModel>.Instance.IsAllNotHave)
            {
                Model.AddItem((int)ItemType.GOLD, 150f);
                AllSDKManager.RewardReport("rewardSuccess", "coin150");
            }
            else
            {
                if (IdiomSDKManager.isVideoReady(true))
                {
                    IdiomSDKManager.showVideo(ShowVideoSuccess, ShowVideoFail);
                }
                else
                {
                    // With no ready video, this click only reloads one and grants nothing. The
                    // player must click again.
                    IdiomSDKManager.reloadVideo();
                }
            }
        }

        public void ShowVideoSuccess()
        {
            // This is the same grant and report as the direct path in ShowVideoEvent.
            Model.AddItem((int)ItemType.GOLD, 150f);
            AllSDKManager.RewardReport("rewardSuccess", "coin150");
        }

        public void ShowVideoFail()
        {
            
        }

        public void RefreshBall()
        {

        }

        public void RefreshTableIcon()
        {

        }

        /// <summary>
        /// Steps the cursor with wraparound. With _nums 6, next from 5 gives 0 and previous from 0
        /// gives 5.
        /// </summary>
        public void FastBrowes(bool isNext)
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button, false);
            if (isNext)
            {
                if (_selectIndex + 1 < _nums)
                {
                    _selectIndex++;
                }
                else
                {
                    _selectIndex = 0;
                }
            }
            else
            {
                if (_selectIndex - 1 >= 0)
                {
                    _selectIndex--;
                }
                else
                {
                    _selectIndex = _nums - 1;
                }
            }
            ChangeGeXingHua();
        }

        private void ChangeGeXingHua()
        {
            ChangeTable();
        }

        private void ChangeTable()
        {
            Title.text = _titles[_selectIndex];
            // The sprite name is built from the index, for example "SkinTitle_3" for index 3.
            RSpriteLoader.SetSprite(TitleImage, string.Concat("SkinTitle_", _selectIndex));
            string lockTip = "";
            // CheckLock fills lockTip with the text shown on the locked panel.
            var isLock = Common.Singleton<IdiomModel>.Instance.CheckLock(localIds[_selectIndex], ref lockTip);
            var lockTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateLock>(localIds[_selectIndex]);
            // Both are reset first so a previous character's free-unlock state never carries over.
            UnlockFree.gameObject.SetActive(false);
            Tips.SetActive(false);
            // For an owned character all unlock widgets hide. The Start panel shows only if the
            // character is not already the selected one.
            if (Model.HaveBall.Contains(_selectIndex))
            {
                GameObjectHelper.SetActiveSilent(UnOpen, false);
                GameObjectHelper.SetActiveSilent(Open, false);
                GameObjectHelper.SetActiveSilent(Opened, !(Model.SelectBall == _selectIndex));
            }
            else
            {
                // For a character not owned, the locked panel opens first with CheckLock's tip.
                // The branches below may then swap it out.
                GameObjectHelper.SetActiveSilent(UnOpen, true);
                UnOpenTip.text = lockTip;
                if (isLock)
                {
                    // A locked character whose row is not Type 2 gets the free path. The locked
                    // panel is replaced by the tips text and the free unlock button.
                    if (lockTemplate.Type != 2)
                    {
                        GameObjectHelper.SetActiveSilent(UnOpen, false);
                        Tips.SetActive(true);
                        UnlockFree.gameObject.SetActive(true);
                        TipsText.text = "恭喜获得新的形象！点击“免费解锁”领取！";
                    }
                    else
                    {
                        // A Type 2 row shows the paid unlock panel with the row's Value as the
                        // price.
                        GameObjectHelper.SetActiveSilent(Open, true);
                        OpenPrice.text = lockTemplate.Type == 2 ? lockTemplate.Value.ToString() : "";   
                    }
                }
                else
                {
                    // When CheckLock reports no lock but the character is still not owned, only
                    // the locked panel with its tip remains.
                    GameObjectHelper.SetActiveSilent(Open, false);
                }

                GameObjectHelper.SetActiveSilent(Opened, false);
            }
            // The main screen is told which character is now being previewed.
            SignalManager.ViewSignalManager.IdiomMainUIChangeCatSignal.Dispatch(_selectIndex);
        }

        public void UnLockEvent()
        {
            CostCoinToBall();
        }
        public void StartEvent()
        {
            // Start saves the cursor as both owned and selected. Unlike CostCoinToBall, it charges
            // nothing.
            Model.SaveSelectBall(_selectIndex);
            Model.SaveHaveBall(_selectIndex);
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button, false);
            SignalManager.ViewSignalManager.BallSetPanelShowStatusSignal.Dispatch(true);
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            // After the selected index, a trailing -2 is sent. BackEvent sends -1 instead, so the
            // two exits differ in this value.
            SignalManager.ViewSignalManager.IdiomMainUIChangeCatSignal.Dispatch(Model.SelectBall);
            SignalManager.ViewSignalManager.IdiomMainUIChangeCatSignal.Dispatch(-2);
        }
        public void BackEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button, false);
            SignalManager.ViewSignalManager.BallSetPanelShowStatusSignal.Dispatch(true);
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            // Back sends the saved selection, not the cursor, so browsing without starting leaves
            // the main screen on the saved character.
            SignalManager.ViewSignalManager.IdiomMainUIChangeCatSignal.Dispatch(Model.SelectBall);
            SignalManager.ViewSignalManager.IdiomMainUIChangeCatSignal.Dispatch(-1);
        }

        private void CloseUI()
        {
            
        }

		protected override void OnHide()
		{
			base.OnHide();
            // The Quit listener's delegates are cleared on hide.
            Quit.OnUpDelegate = null;
            Quit.OnDownDelegate = null;
		}
	}
}
