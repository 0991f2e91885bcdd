using System;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Game.Activity
{
    /// <summary>
    /// The phone-chip activity: the seven-day phone sign, the phone and red-packet chips won, and
    /// today's lottery chances (one for today's sign, one a video watched, one a batch of red
    /// packets opened, up to the daily caps of GameConstantsConfig). The draws themselves are
    /// counted by the game server. The public fields are the role's saved activity data (kept as
    /// JSON in PlayerPrefs); times are milliseconds of the game clock.
    /// </summary>
    [Serializable]
    public class ActivityModel : Singleton<ActivityModel>, IModelSingleton
    {
        private const string SaveKeyPrefix = "ActivityModel_";

        /// <summary>Days of the phone sign done; the first phoneSignDay slots are claimed.</summary>
        public int phoneSignDay;
        /// <summary>When the phone sign was last done.</summary>
        public long phoneSignMs;
        public int PhoneChip;
        public int RedChip;
        /// <summary>Videos watched today for a lottery chance.</summary>
        public int ShowVideoCount;
        /// <summary>Red packets opened today.</summary>
        public int OpenRedPacketCount;
        /// <summary>When a lottery chance was last won or used.</summary>
        public long LastGetChouJiangTime;
        /// <summary>The day that ShowVideoCount and OpenRedPacketCount count.</summary>
        public long DailyCountMs;

        /// <summary>Today's lottery chances (SetChouJiangNums).</summary>
        public int HaveChouJiangTimes { get; private set; }

        private static GameConstantsConfig Config
        {
            get { return ManagerMediator.ConfigManager.GameConstantsConfig; }
        }

        private static string SaveKey
        {
            get { return SaveKeyPrefix + ManagerMediator.GameRecord.RoleId; }
        }

        /// <summary>Whether a video may still be watched today for a lottery chance.</summary>
        public bool IsHaveVideoCount()
        {
            return ShowVideoCount < Config.PHONE_EVERYDAY_VIDEO_CHANCE_NUM_MAX;
        }

        /// <summary>
        /// Adds phone or red-packet chips won and saves; other items are not the activity's.
        /// </summary>
        public void AddItem(ItemType itemType, int count)
        {
            switch (itemType)
            {
                case ItemType.PHONE_CHIP:
                    PhoneChip += count;
                    break;
                case ItemType.RED_PACK_CHIP:
                    RedChip += count;
                    break;
                default:
                    LogManager.LogError("ActivityModel.AddItem: not an activity item: ", itemType);
                    return;
            }
            SaveData();
        }

        /// <summary>Works today's lottery chances out from the saved counts.</summary>
        public void SetChouJiangNums()
        {
            var signChance = ManagerMediator.SystemTimeManager.IsToday(phoneSignMs) ? 1 : 0;
            var redPacketChances = Math.Min(OpenRedPacketCount / Config.PHONE_EVERYDAY_OPEN_RED_PACKET_NUM,
                Config.PHONE_UP_EVERYDAY_GAIN_CHANCE_NUM_MAX);
            HaveChouJiangTimes = signChance + Math.Min(ShowVideoCount, Config.PHONE_EVERYDAY_VIDEO_CHANCE_NUM_MAX) + redPacketChances;
        }

        public void SaveData()
        {
            PlayerPrefs.SetString(SaveKey, JsonUtility.ToJson(this));
            PlayerPrefs.Save();
        }

        private void LoadData()
        {
            JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(SaveKey, ""), this);
        }

        /// <summary>Starts today's counts afresh once the day has changed.</summary>
        private void RefreshDailyCounts()
        {
            if (ManagerMediator.SystemTimeManager.IsToday(DailyCountMs))
            {
                return;
            }
            ShowVideoCount = 0;
            OpenRedPacketCount = 0;
            DailyCountMs = ManagerMediator.SystemTimeManager.ServerTime;
            SaveData();
            SetChouJiangNums();
        }

        public void Init()
        {
            LoadData();
            RefreshDailyCounts();
            SetChouJiangNums();
            ManagerMediator.DailyRefreshTimeManager.AddZeroObserver(RefreshDailyCounts);
        }

        public void Clear()
        {
            phoneSignDay = 0;
            phoneSignMs = 0;
            PhoneChip = 0;
            RedChip = 0;
            ShowVideoCount = 0;
            OpenRedPacketCount = 0;
            LastGetChouJiangTime = 0;
            DailyCountMs = 0;
            HaveChouJiangTimes = 0;
        }

        public void OnLoadData() { }

        public void OnHumanLoginBefore() { }

        public void OnHumanLogin() { }

        public void OnHumanLoginAfter() { }

        public void AfterEnterHallScene() { }

        public void Tick(float deltaTimeInSecond) { }
    }
}
