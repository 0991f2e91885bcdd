using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// The new player's red-packet coins: the coins held, the seven-day sign-in, the free and video
    /// red packets waiting on the main screen and the online time of the random work. With no
    /// red-coin server all is kept on the device: the public fields that are not NonSerialized are
    /// the role's saved data (JSON in PlayerPrefs); times are milliseconds of the game clock and
    /// money is in hundredths of a yuan.
    /// </summary>
    [Serializable]
    public class NewerRedCoinModel : Singleton<NewerRedCoinModel>, IModelSingleton
    {
        /// <summary>
        /// The kind of a piggy-bank task.
        /// </summary>
        public enum TaskType
        {
            Default = 0,
        }

        [Serializable]
        public class PlayerInfo
        {
            public IntData intData = new IntData();
            public LongData longData = new LongData();
        }

        [Serializable]
        public class IntData
        {
            /// <summary>Videos watched in all.</summary>
            public int videoCount;
        }

        [Serializable]
        public class LongData
        {
            public long redPackCoin;
        }

        private const string SaveKeyPrefix = "NewerRedCoinModel_";

        /// <summary>Days of the sign-in.</summary>
        public const int SignDays = 7;

        /// <summary>The amounts of the red packets offered go up in steps of this much.</summary>
        public const int RecRedMoneyStep = 100;

        public PlayerInfo playerInfo = new PlayerInfo();
        /// <summary>Set to 1 once today's first visit of the main screen is handled.</summary>
        public int firstLoginState;
        public long firstLoginMs;
        /// <summary>Days signed of the seven, and when last.</summary>
        public int signDay;
        public long lastSignMs;
        public int videoRecRedNum;
        public int freeRecRedNum;
        /// <summary>Seconds of online time counted for the random work.</summary>
        public int onlineTime;
        /// <summary>The address of the player's head picture; none without a server.</summary>
        public string avatar = "";
        /// <summary>1 once the head picture is loaded.</summary>
        public int isNeedInit;

        /// <summary>Seconds on the main screen since the last red packet offered.</summary>
        [NonSerialized] public float curTime;
        /// <summary>Seconds on the main screen not yet counted as online time.</summary>
        [NonSerialized] public float curOnlineTime;
        /// <summary>Whether red packets are offered by themselves on the main screen.</summary>
        [NonSerialized] public bool isShowRedCoinView = true;
        /// <summary>Whether the random work's countdown runs (online time is counted).</summary>
        [NonSerialized] public bool isWorkTimeCountDown;
        /// <summary>The amounts a video red packet and a free red packet may hold.</summary>
        [NonSerialized] public List<int> videoRecRedMoneyList = new List<int>();
        [NonSerialized] public List<int> freeRecRedMoneyList = new List<int>();

        private static NewerRedCoinSignalManager.ViewManager ViewSignals
        {
            get { return Singleton<NewerRedCoinSignalManager>.Instance.ViewSignalManager; }
        }

        private static string SaveKey
        {
            get { return SaveKeyPrefix + ManagerMediator.GameRecord.RoleId; }
        }

        /// <summary>1 once today's first visit of the main screen is handled, else 0.</summary>
        public int GetFirstLoginState()
        {
            return ManagerMediator.SystemTimeManager.IsToday(firstLoginMs) ? firstLoginState : 0;
        }

        public void SetFirstLoginState(int state)
        {
            firstLoginState = state;
            firstLoginMs = ManagerMediator.SystemTimeManager.ServerTime;
            SaveBaseInfo();
        }

        /// <summary>Whether a day of the sign-in is left and today's is not signed.</summary>
        public bool GetSignRedDotState()
        {
            return signDay < SignDays && !ManagerMediator.SystemTimeManager.IsToday(lastSignMs);
        }

        /// <summary>Whether the wallet holds coins.</summary>
        public bool GetWalletRedDotState()
        {
            return playerInfo.longData.redPackCoin > 0;
        }

        /// <summary>
        /// Whether a withdrawal of the list_red_coin table is within reach: the coins held, the
        /// login days and the videos watched are each at least its own.
        /// </summary>
        public bool GetTiXianRedDotState()
        {
            var loginDays = Singleton<IdiomModel>.Instance.LoginDays;
            var reachable = false;
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateListRedCoin>(row =>
            {
                reachable |= playerInfo.longData.redPackCoin >= Mathf.RoundToInt(row.money * 100)
                    && loginDays >= row.loginDays && playerInfo.intData.videoCount >= row.videoCount;
            });
            return reachable;
        }

        /// <summary>Whether the main screen is the screen on top.</summary>
        public bool IsTopUIMain()
        {
            var views = Singleton<UIModel>.Instance.ActiveUIViews;
            return views.Count > 0 && views[views.Count - 1].UIName == UIDefine.Name.IdiomMain;
        }

        public int GetVideoRecRedNum()
        {
            return videoRecRedNum;
        }

        public int GetFreeRecRedNum()
        {
            return freeRecRedNum;
        }

        public void AddVideoRecRedNum(int count)
        {
            videoRecRedNum += count;
            ViewSignals.RefreshVideoRecRedSignal.Dispatch(videoRecRedNum);
            ViewSignals.RefreshVideoRedDotSignal.Dispatch();
        }

        /// <summary>Counts one second of online time for the random work.</summary>
        public void AddOnlineTime()
        {
            onlineTime++;
        }

        public string GetAvater()
        {
            return avatar;
        }

        public string GetPlayerID()
        {
            return ManagerMediator.GameRecord.RoleId.ToString();
        }

        public void SetIsNeedInit(int value)
        {
            isNeedInit = value;
        }

        public void SaveBaseInfo()
        {
            PlayerPrefs.SetString(SaveKey, JsonUtility.ToJson(this));
            PlayerPrefs.Save();
        }

        public void Init()
        {
            JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(SaveKey, ""), this);
        }

        public void Clear()
        {
            playerInfo = new PlayerInfo();
            firstLoginState = 0;
            firstLoginMs = 0;
            signDay = 0;
            lastSignMs = 0;
            videoRecRedNum = 0;
            freeRecRedNum = 0;
            onlineTime = 0;
            avatar = "";
            isNeedInit = 0;
        }

        /// <summary>
        /// The red packets hold, like an achievement's cash reward, an amount between
        /// BrickConstantsConfig's ACH_REDPACK_MIN and ACH_REDPACK_MAX, in steps of RecRedMoneyStep.
        /// </summary>
        public void OnLoadData()
        {
            var config = ManagerMediator.ConfigManager.BrickConstantsConfig;
            videoRecRedMoneyList.Clear();
            for (var money = config.ACH_REDPACK_MIN; money <= config.ACH_REDPACK_MAX; money += RecRedMoneyStep)
            {
                videoRecRedMoneyList.Add(money);
            }
            freeRecRedMoneyList.Clear();
            freeRecRedMoneyList.AddRange(videoRecRedMoneyList);
        }

        public void OnHumanLoginBefore() { }

        public void OnHumanLogin() { }

        public void OnHumanLoginAfter() { }

        public void AfterEnterHallScene() { }

        public void Tick(float deltaTimeInSecond) { }
    }
}
