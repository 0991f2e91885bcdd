/*
 * Shows a seven-day sign-in calendar and grants the reward for the current day. Both paths read
 * SignDay and LastSignTime from the IdiomModel singleton. SetDailySign turns them into the look of
 * one tile, plus the shared description and button state, and DailySignInit runs it for all seven
 * tiles once the view is shown. GetDailySignReward refuses a second claim on the same day.
 * Otherwise DelayReward animates the tile, opens the GetItem UI with the rewards, advances and
 * saves the model, and redraws.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class DailySignUIView : IdiomBaseUIView
    {
        [AutoUIInject("Bg")] public EventTriggerListener Quit;
        [AutoUIInject("Panel/Close")] public EventTriggerListener Close;
        [AutoUIInject("Panel/Desc")] public LinkImageText Desc;
        [AutoUIInject("Panel/SignToday")] public EventTriggerListener BtnSign;
        [AutoUIInject("Panel/SignToday")] public GameObject GoBtnSign;
        [AutoUIInject("Panel/Signed")] public GameObject GoBtnSigned;
        [AutoUIInject("Panel/1-6/Day?/Icon", 0, 6)] public Image[] Icons;
        [AutoUIInject("Panel/1-6/Day?/Checked", 0, 6)] public Image[] Checks;
        [AutoUIInject("Panel/1-6/Day?/Shine", 0, 6)] public GameObject[] Shins;
        [AutoUIInject("Panel/1-6/Day?/Checked", 0, 6)] public GameObject[] Checked;
        [AutoUIInject("Panel/1-6/Day?/Got", 0, 6)] public ParticleSystem[] Got;
        [AutoUIInject("Panel/1-6/Day?/Num", 0, 6)] public LinkImageText[] TextNums;
        [AutoUIInject("Panel/1-6/Day?/Title", 0, 6)] public LinkImageText[] TextTitles;
        [AutoUIInject("Panel/7")] public GameObject SevenDay;
        [AutoUIInject("Panel/7/Got")] public ParticleSystem SevenGot;
        [AutoUIInject("Panel/7/Checked")] public GameObject SevenChecked;
        [AutoUIInject("Panel/7/Item?/Icon", 0, 2)] public Image[] SevenIcons;
        [AutoUIInject("Panel/7/Item?/Num", 0, 2)] public LinkImageText[] SevenNums;

        /// <summary>
        /// Set while DelayReward runs, so a second claim started during the one-second wait ends at
        /// once instead of granting the same day twice.
        /// </summary>
        private bool Rewarding = false;
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            DailySignInit();
        }
        void DailySignInit() 
        {
            for (int i = 0; i < 7; i++)
            {
                SetDailySign(i);
            }
        }
        /// <summary>
        /// Draws tile index (0 to 6) from DailySign table row index+1: tiles 0 to 5 show one item
        /// and tile 6 shows two. It only switches greying and check marks on, never off, and every
        /// call also rewrites Desc and the buttons.
        /// </summary>
        void SetDailySign(int index)
        {
            var signDay = Common.Singleton<IdiomModel>.Instance.SignDay;
            var isToday = ManagerMediator.SystemTimeManager.IsToday(Common.Singleton<IdiomModel>.Instance.LastSignTime);
            // True only when a full cycle was finished today, because DelayReward wraps SignDay
            // back to 0 at seven; every tile then shows as claimed.
            var isSign = signDay == 0 && isToday;

            // When today is signed, day is the last claimed index; otherwise it is the next
            // claimable one. Example: SignDay 3 signed today gives day 2, so tiles 0 to 2 are
            // checked; if today is not signed, day is 3, tiles 0 to 2 are checked and tile 3
            // shines.
            int day = isToday ? signDay-1: signDay;
            var item = ManagerMediator.DataManager.GetTableData<TableTemplateDailySign>(index+1);
            if (index < 6)
            {
                // Ordinary tiles show only the first item of their table row.
                var itemTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(item.ItemID[0]);
                RSpriteLoader.SetSprite(Icons[index], itemTemplate.SpriteId);
                TextNums[index].text = "" + item.ItemNum[0];
                TextTitles[index].text = string.Format("第{0}天", index+1);
                if (index < day || (index == day && isToday) || isSign)
                {
                    RectTransformHelper.MakeGrey(Icons[index].transform.parent.GetComponent<RectTransform>(), true);
                    Checked[index].gameObject.SetActive(true);
                    RectTransformHelper.MakeGrey(Checked[index].gameObject.GetComponent<RectTransform>(), false);
                }
                if (index == day && !isToday)
                    GameObjectHelper.SetActiveSilent(Shins[index], true);
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    // The seventh tile shows up to two items, and a missing item template leaves
                    // that slot unchanged.
                    var itemTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(item.ItemID[i]);
                    if (itemTemplate != null)
                    {
                        RSpriteLoader.SetSprite(SevenIcons[i], itemTemplate.SpriteId);
                        SevenNums[i].text = "" + item.ItemNum[i];
                    }
                }
                if (isSign)
                {
                    RectTransformHelper.MakeGrey(SevenDay.GetComponent<RectTransform>(), true);
                    SevenChecked.gameObject.SetActive(true);
                    RectTransformHelper.MakeGrey(SevenChecked.gameObject.GetComponent<RectTransform>(), false);
                }
            }
            // The count reads 7 after a finished cycle, day+1 when today is signed and day
            // otherwise, so SignDay 3 displays 3 in both cases.
            if(signDay == 0 && isToday)
                Desc.text = string.Format("您已经签到{0}天", 7);
            else
                Desc.text = string.Format("您已经签到{0}天", isToday? day+1: day);
            if (isToday)
            {
                GameObjectHelper.SetActiveSilent(GoBtnSign, false);
                GameObjectHelper.SetActiveSilent(GoBtnSigned, true);
            }
        }

        /// <summary>
        /// Starts the claim unless LastSignTime already falls on today, in which case a prompt is
        /// shown instead; the tile claimed is the one at index SignDay.
        /// </summary>
        public void GetDailySignReward()
        {
            var signDay = Common.Singleton<IdiomModel>.Instance.SignDay;
            var isToday = ManagerMediator.SystemTimeManager.IsToday(Common.Singleton<IdiomModel>.Instance.LastSignTime);
            if (isToday)
            {
                Common.Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("今日已签到！");
                return;
            }
            StartCoroutine(DelayReward(signDay));
        }
        IEnumerator DelayReward(int index)
        {
            if (Rewarding)
                yield break;
            Rewarding = true;
            Debug.LogFormat(">>>>>>{0}", index);
            var sign = ManagerMediator.DataManager.GetTableData<TableTemplateDailySign>(index + 1);
            // Index 6 is the seventh tile, whose effect and greying use the Seven fields; other
            // indexes light their own tile and check mark at once.
            if (index == 6)
                SevenGot.gameObject.SetActive(true);
            else
            {
                Got[index].gameObject.SetActive(true);
                Checked[index].SetActive(true);
            }
            ManagerMediator.AudioManager.PlayAudio(AudioId.Sign);
            // The reward window opens and the model changes only after this one-second pause for
            // the effect.
            yield return new WaitForSeconds(1);
            if (index == 6)
                RectTransformHelper.MakeGrey(SevenDay.GetComponent<RectTransform>(), true);
            // ShowParams for GetItem start with 0, followed by ItemID, ItemNum pairs. A row with
            // items 101 x2 and 205 x1 gives {0, 101, 2, 205, 1}.
            List<object> awards = new List<object> { 0 };
            for (int i = 0; i < 3; i++)
            {
                // Item slots are read in order, and the first ID of 0 or below ends the list, so
                // any later slots are ignored.
                if (sign.ItemID[i] <= 0)
                    break;
                awards.Add(sign.ItemID[i]);
                awards.Add(sign.ItemNum[i]);
            }
            Common.Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
            {
                UIName = UIDefine.Name.GetItem,
                ShowParams = awards.ToArray()
            });
            // State is set before the tiles redraw, so SetDailySign reads isToday as true and
            // greys out the tile that was just claimed.
            Singleton<IdiomModel>.Instance.SignDay++;
            Singleton<IdiomModel>.Instance.LastSignTime = ManagerMediator.SystemTimeManager.ServerTime;
            SetDailySign(index);
            Common.Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
            // Reaching day seven wraps the count back to 0, and every tile is redrawn so the
            // finished-cycle state greys them all. The reset comes before SaveData, so the next
            // cycle starts again at day one.
            if (Singleton<IdiomModel>.Instance.SignDay >= 7)
            {
                Singleton<IdiomModel>.Instance.SignDay = 0;
                for (int i = 0; i < 7; i++)
                {
                    SetDailySign(i);
                }
            }
            // Saving comes after the possible wrap, and clearing Rewarding last lets the next
            // claim start.
            Singleton<IdiomModel>.Instance.SaveData();
            Rewarding = false;
        }
    }
}
