/*
 * Shows four daily missions and handles claiming their rewards. Row index i reads table row i plus
 * one and measures progress from the role record's pass count or item use count, according to the
 * row's type. It then draws the reward, the progress text and the button state.
 * GetDailyMissionReward repeats the check, opens the reward window, updates the model, redraws the
 * row and refreshes the main window.
 */
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.Idiom
{
    public class DailyMissionUIView : IdiomBaseUIView
    {
        [AutoUIInject("Quit")] public EventTriggerListener Quit;
        [AutoUIInject("Close")] public EventTriggerListener Close;

        /// <summary>
        /// The Mission?/Button path is bound three times, to obtain the trigger listener, the
        /// Button component and the Image for the same four rows.
        /// </summary>
        [AutoUIInject("Mission?/Button", 0, 4)]
        public EventTriggerListener[] ButtonListener;

        [AutoUIInject("Mission?/Button", 0, 4)]
        public Button[] Button;

        [AutoUIInject("Mission?/Selected", 0, 4)]
        public Image[] img_Selected;

        [AutoUIInject("Mission?/Button", 0, 4)]
        public Image[] img_Button;

        [AutoUIInject("Mission?/rew/Icon", 0, 4)]
        public Image[] img_Icon;

        [AutoUIInject("Mission?/Text", 0, 4)]
        public Text[] txt_Mission;

        [AutoUIInject("Mission?/rew/Num", 0, 4)]
        public Text[] txt_Number;

        [AutoUIInject("Mission?/Button/Text", 0, 4)]
        public Text[] txt_Button;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            DailyMissionInit();
        }

        private void DailyMissionInit()
        {
            for (int i = 0; i < 4; i++)
            {
                SetDailyMission(i);
            }
        }

        private void SetDailyMission(int index)
        {
            var table = ManagerMediator.DataManager.GetTableData<TableTemplateDailyMission>(index + 1);
            var item = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(table.Item1ID);
            // A row whose reward item is missing from the item table is left undrawn.
            if (item == null)
            {
                return;
            }

            RSpriteLoader.SetSprite(img_Icon[index], item.SpriteId, false);
            txt_Number[index].text = string.Concat(table.Item1Num);
            int passCount = 0;
            // Any other type leaves passCount at 0, so the row counts as done only when its Count
            // is 0 or less.
            switch (table.Type)
            {
                case "PASS_COUNT":
                    passCount = UnitySDKManager.Instance.GameRecord.Role.PassCount;
                    break;
                case "USE_ITEM_COUNT":
                    passCount = UnitySDKManager.Instance.GameRecord.Role.UseItemCount;
                    break;
            }

            // An unfinished row and an already claimed row both get a disabled, greyed button;
            // only the claimed one also changes its label.
            if (passCount < table.Count)
            {
                Button[index].enabled = false;
                img_Button[index].MakeGrey();
            }
            else if (UnitySDKManager.Instance.GameRecord.Role.DailyMissionData[index])
            {
                Button[index].enabled = false;
                img_Button[index].MakeGrey();
                txt_Button[index].text = "已领取";
            }

            // The shown progress is capped at the target, so 7 passes against a Count of 5 reads
            // (5/5).
            txt_Mission[index].text = string.Concat(table.Desc, "(", Mathf.Min(passCount, table.Count), "/",
                table.Count, ")");
        }

        public void GetDailyMissionReward(int index)
        {
            var table = ManagerMediator.DataManager.GetTableData<TableTemplateDailyMission>(index + 1);
            int passCount = 0;
            switch (table.Type)
            {
                case "PASS_COUNT":
                    passCount = UnitySDKManager.Instance.GameRecord.Role.PassCount;
                    break;
                case "USE_ITEM_COUNT":
                    passCount = UnitySDKManager.Instance.GameRecord.Role.UseItemCount;
                    break;
            }

            // Progress is recomputed at click time rather than taken from the drawn row; an
            // unfinished mission only shows a prompt.
            if (passCount < table.Count)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("尚未完成任务");
                return;
            }

            if (passCount >= table.Count &&
                UnitySDKManager.Instance.GameRecord.Role.DailyMissionData[index] == false)
            {
                // The reward window receives 0, followed by both reward item ids and their counts
                // from the table row.
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
                {
                    UIName = UIDefine.Name.GetItem,
                    ShowParams = new object[] { 0, table.Item1ID, table.Item1Num, table.Item2ID, table.Item2Num }
                });
                Model.SetPassCountDailyMissionData(index);
                // The row is redrawn after the model call, so it reads the record as that call
                // left it.
                SetDailyMission(index);
                Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
            }
            else
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("已领取任务奖励");
            }
        }
    }
}
