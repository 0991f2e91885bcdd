using System;
using System.Collections.Generic;
using com.bribevex.Context.Game.Idiom;

namespace com.bribevex.SDK.Entity
{
    /// <summary>
    /// One player's saved progress. A new role starts at level 1 with the first ball, table and
    /// table icon owned and selected; its energy is filled on first show of the main screen.
    /// Times are milliseconds unless named otherwise.
    /// </summary>
    [Serializable]
    public class RoleSetting
    {
        public int Level = 1;
        public int RandomLevel;
        public bool LastLevelIsPass;
        public int MaxScore;
        public LevelStarSerializableDictionary LevelStarDictionary = new LevelStarSerializableDictionary();

        public int Gold;
        public int SilverCoin;
        /// <summary>Item id to count.</summary>
        public LevelStarSerializableDictionary ItemsDictionary = new LevelStarSerializableDictionary();
        public int ItemRefreshCount;
        public int ItemBombCount;
        public int ItemTimeCount;

        public int Energy;
        /// <summary>Seconds; 0 until energy was first given.</summary>
        public long LastGetEnergyTime;
        /// <summary>Seconds until which energy is not spent.</summary>
        public long EnergyInfinityTime;

        public List<int> HaveBall = new List<int> { 0 };
        public int SelectBall;
        public List<int> HaveTable = new List<int> { 0 };
        public int SelectTable;
        public List<int> HaveTableIcon = new List<int> { 0 };
        public int SelectTableIcon;

        public int StarRewardStarNumber;
        public int StarRewardValue;
        public int LevelRewardValue;

        public int SignDay;
        public long LastSignTime;
        public long LastLoginTime;
        public string LastLoginDate = "";
        public int LoginDays;

        public long LastTimeTurntable;
        public int RemainTimesTurntable = 10;
        public int TurntableTimes;
        public int TurntableRewardTimes;

        /// <summary>Today's counts and claimed flags of the four daily missions.</summary>
        public int PassCount;
        public int UseItemCount;
        public List<bool> DailyMissionData = new List<bool> { false, false, false, false };
        public List<MissionData> Achievements = new List<MissionData>();

        public bool FirstRedPacketIsGet;
        public int PromotePopupId;
        public bool BeginnerGuidFirstAnswer;
    }

    /// <summary>
    /// The device's settings, shared by every role.
    /// </summary>
    [Serializable]
    public class SystemSetting
    {
        public bool IsMusicOn = true;
        public bool IsSoundEffectOn = true;
        public bool IsShakeEffectOn = true;
        public bool IsUploadLogFiles;
    }
}
