/*
 * Builds the scrolling achievement list once the window is shown. A coroutine loads the row prefab
 * asynchronously, waits for it, pauses briefly and then calls Refresh. Refresh clears the content,
 * syncs gold-driven missions, sorts all missions and creates one ItemView row per unclaimed
 * mission. ItemView calls Refresh again after a reward click, so the list is rebuilt from scratch
 * each time.
 */
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using System;
using com.bribevex.Context.Event;

namespace com.bribevex.Context.Game.Idiom
{
    public class AchievementUIView : IdiomBaseUIView
    {
        [AutoUIInject("Center/Close")] public EventTriggerListener Close;

        [AutoUIInject("Center/ScrollView/Viewport/Content")] public GameObject Content;

       

        private GameObject missionItemPrototype;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            StartCoroutine(DelayInit());
        }

        IEnumerator DelayInit()
        {
            // The callback only stores the prefab; if the load yields null, the WaitUntil below
            // keeps waiting and Refresh is never reached.
            RAssetFileLoader<GameObject>.Load(PathUtils.CombinePath("Prefabs/UIs", "Achievement/AchievementItemUIView"), (bOK, go) =>
            {
                missionItemPrototype = go as GameObject;
            });
            yield return new WaitUntil(()=> missionItemPrototype!= null);
            yield return new WaitForSeconds(0.15f);
            Refresh();
        }

        public void Refresh()
        {
            // Existing rows are destroyed first so that a repeated Refresh does not stack
            // duplicates.
            for (int i = 0; i < Content.transform.childCount; i++)
            {
                GameObjectHelper.Destroy(Content.transform.GetChild(i).gameObject);
            }

            foreach (var missionData in Model.Achievements.Values.ToList())
            {
                // Missions of type 8 take their current value from the gold held by IdiomModel,
                // clamped to the total; with 1500 gold and a total of 1000 the value becomes 1000.
                if (missionData.config.MissionType == 8)
                {
                    missionData.CurrentValue = Singleton<IdiomModel>.Instance.Gold;
                    missionData.CurrentValue = Math.Min(missionData.CurrentValue, missionData.TotalValue);
                }
             
            }



            int finishedMissionCount = 0;
            foreach (var missionData in SortAchievement(Model.Achievements))
            {
                if (missionData.Received)
                    continue;
                var missionItemObj = GameObject.Instantiate(missionItemPrototype);
                // Setting parent directly keeps world scale, so local scale is reset to one
                // afterwards.
                missionItemObj.transform.parent = Content.transform;
                missionItemObj.transform.localScale = Vector3.one;


                var itemView = missionItemObj.TouchAutoInjectUI<ItemView>();
                itemView.Refresh(this, missionData);
                finishedMissionCount++;
            }
        }

        private List<MissionData> SortAchievement(Dictionary<int, MissionData> achievement)
        {
            var sortedMissions = achievement.Values.ToList<MissionData>();
            sortedMissions.Sort();
            return sortedMissions;
        }

    }
}
