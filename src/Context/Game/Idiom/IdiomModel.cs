/*
 * Holds the shared state of one player's game and the rules that change it: stage targets and
 * score, stars, currencies, items, stamina and energy, turntable counts, achievements, tutorial
 * steps, and a repeating red-packet countdown. Init wires the achievement handlers and event
 * listeners, then copies the persisted role record into fields through LoadData, starts the
 * red-packet SDK and registers a daily reset. Most mutators change a field, copy it onto
 * UnitySDKManager's role record and call Save, then dispatch IdiomSignalManager signals so views
 * refresh. Init must run before MissionHandler is reached, because missionProcessor is empty until
 * then and MissionHandler throws for an unregistered type.
 */
using System.Collections.Generic;
using UnityEngine;
using com.bribevex.Common;
using System;
using System.Linq;
using System.Collections;
using Random = UnityEngine.Random;
using AppInfoConfig = com.bribevex.Common.ConfigManager.AppInfoConfig;
using com.bribevex.SDK.RedPacket;
using com.bribevex.Context.UI;
using com.bribevex.ChannelSDK;
using com.bribevex.SDK;
using com.bribevex.Context.Event;
using com.bribevex.Context.Game3D;
using Spine.Unity;
using Spine;
using com.bribevex.SDK.Entity;

namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// Reached through Singleton&lt;IdiomModel&gt;.Instance by game logic and views alike; fields
    /// are public and can be written from anywhere, but the persisted role record only follows them
    /// when SaveData or one of the Save methods runs.
    /// </summary>
    public class IdiomModel : Singleton<IdiomModel>, IModelSingleton
    {
        #region Utils

        public Dictionary<int, IdiomData> IdiomDatas = new Dictionary<int, IdiomData>();
        /// <summary>
        /// Level is the highest unlocked stage: at least 1 after LoadData, and raised by
        /// SetLevelStarDictionary. CurLevel is the stage being played and starts equal to Level.
        /// RandomLevel replaces CurLevel in DataLevel once CurLevel passes the configured maximum.
        /// </summary>
        public int Level;
        public int CurLevel;
        public int RandomLevel;
        /// <summary>
        /// CurScore grows through CalcScore; CurMaxScore is the divisor CalcScore uses for stars,
        /// so reaching it gives three stars.
        /// </summary>
        public int CurScore;
        public int CurMaxScore;

        /// <summary>
        /// Set by CalcScore to 0, 1, 2 or 3 and read by SetLevelStarDictionary when a stage result
        /// is stored.
        /// </summary>
        public int CurStar;

        //教程内容
        public Transform guideFinger;
        public Vector3 GuidePos;
        /// <summary>
        /// GuideStep indexes GuideInfo.Types in CheckGuideStep; only steps 0 to 3 dispatch, and a
        /// negative value makes CheckGuideStep do nothing at all.
        /// </summary>
        public int GuideStep = 0;
        public int CurGuideId = 101;
        public TableTemplateGuide GuideInfo = null;
        /// <summary>
        /// Holds the delta last passed to CheckGuideStep, and is written only while GuideStep is
        /// not negative.
        /// </summary>
        public float delatWaitGuide = 0;

        /// <summary>
        /// TargetIds and TargetNums are parallel arrays: TargetNums[i] is how many of TargetIds[i]
        /// remain. CheckTarget, AddJellyNum and IsTargetFinished walk TargetIds and index
        /// TargetNums with the same i, so both must be set and of equal length.
        /// </summary>
        public int[] TargetIds;
        public int[] TargetNums;

        /// <summary>
        /// Divisor in CheckTarget that spreads 40 percent of CurLevel * 1000 over all target
        /// pieces.
        /// </summary>
        public int TargetAllCount;

        /// <summary>
        /// Four slots, matching the four effect slots in CollectGo.
        /// </summary>
        public Vector3[] TargetPos = new Vector3[4];
        public Vector3 StepPos;
        /// <summary>
        /// Set true by CheckTarget when the last target is cleared; CalcScore then adds 6 *
        /// CurLevel instead of the default step score.
        /// </summary>
        public bool isSuc;

        public Vector3 UFOPos;

        public int qipaoId;
        public float qipaoNum;
        public float beginTime;
        public int SignDay;
        public long LastSignTime;
        /// <summary>
        /// Backing field for StepLeft; writing it directly skips the UI refresh the property sends.
        /// </summary>
        public int MapStepLeft;

        /// <summary>
        /// Every write stores the value and dispatches the fill-in refresh signal, even when the
        /// value has not changed.
        /// </summary>
        public int StepLeft
        {
            get
            {
                return MapStepLeft;
            }
            set
            {
                MapStepLeft = value;
                Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomFillInTheBlankUIRefreshSignal.Dispatch();
            }
        }

        public void SetFingerPos(Vector3 pos)
        {
            GuidePos = pos;
        }

        /// <summary>
        /// CheckCombo compares Time.time against lastComboTime; lastComboCount starts at 1, meaning
        /// a single hit with no combo.
        /// </summary>
        public float lastComboTime;

        public int lastComboCount = 1;

        /// <summary>
        /// One effect object per target slot, indexed like TargetIds; a slot's object is loaded the
        /// first time that slot collects a piece and then kept.
        /// </summary>
        public GameObject[] CollectGo = new GameObject[4];
        /// <summary>
        /// Ids below 1 are ignored. For each slot whose id matches and still has pieces left, it
        /// takes one off, adds that piece's share of the score, refreshes the UI and, if needed,
        /// loads the slot's effect. If TargetIds lists the same id in two slots that both have
        /// pieces left, both are decremented in one call.
        /// </summary>
        public void CheckTarget(int id)
        {
            if(id<1)
                return;
            // allCleared starts true and is cleared by any slot with pieces left; isContain
            // records whether this call consumed anything.
            bool allCleared=true;
            bool isContain = false;

            for (var i = 0; i < TargetIds.Length; i++)
            {
                if (TargetIds[i] == id && TargetNums[i] > 0)
                {
                    TargetNums[i]--;
                    if (TargetNums[i]< 0)
                    {
                        TargetNums[i] = 0;
                    }
                    isContain = true;

                    // Float maths, then truncated by the int cast. Example: CurLevel 3 and
                    // TargetAllCount 20 give 3 * 1000 * 0.4 / 20 = 60 points per piece.
                    var score = CurLevel * 1000 * 0.4f / TargetAllCount;
                    // Passing true makes CalcScore add this exact amount instead of its own step
                    // score, and stars are recomputed straight away.
                    CalcScore(true, (int)score);
                    Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomFillInTheBlankUIRefreshSignal.Dispatch();
                    // The effect prefab loads asynchronously onto
                    // GameController.Instance.EffectsLayer and is placed at the fly-to position
                    // that Utils gives for this target id.
                    if (CollectGo[i] == null)
                    {
                        // The callback keeps its own copy of the slot index, so a load that
                        // completes after the loop has moved on still writes to its own slot.
                        int slot = i;
                        RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_mofadai_shouji.prefab", true, GameController.Instance.EffectsLayer, (ok, go1) =>
                        {
                            if (ok)
                            {
                                CollectGo[slot] = (GameObject)go1;
                                CollectGo[slot].transform.position = Utils.GetFlyPositionByTargetId(id);
                            }
                        }, false);

                    }

                }
                // This test runs for every slot, matched or not, so allCleared stays true only when no
                // target in the whole array has anything left.
                if (TargetNums[i] > 0)
                {
                    allCleared = false;
                }
            }


            // Both checks are needed so that the clear fires only on the call that took the last
            // piece. Example: ids [5, 7] with counts [0, 1]; collecting 7 leaves [0, 0] with
            // isContain true, so it fires. Collecting 5 afterwards matches nothing, so it stays
            // quiet.
            if (allCleared && isContain)
            {
                // Triggers the event router, then the view signal, then sets isSuc, so listeners
                // of both run before isSuc turns true.
                EventRouterSingle.Instance.Trigger(EventName.Game3D_TargetClearButNeedWait, null);
                Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomTargetClearSignal.Dispatch();
                isSuc = true;
            }
        }

        /// <summary>
        /// Gives one more remaining piece to the first slot whose id equals
        /// Utils.GetTargetIdByTypeAndColor(8, 0); if no slot has that id, nothing changes.
        /// </summary>
        public void AddJellyNum()
        {
            int jellyId = Utils.GetTargetIdByTypeAndColor(8, 0);
            for (int i = 0; i < TargetIds.Length; i++)
            {
                if (TargetIds[i] == jellyId)
                {
                    TargetNums[i]++;
                    return;
                }
            }
        }

        /// <summary>
        /// True when any slot with this id has nothing left. An id that is not a target at all also
        /// returns false, so "not a target" and "not finished" look the same to callers.
        /// </summary>
        public bool IsTargetFinished(int targetId)
        {
            for (int i = 0; i < TargetIds.Length; i++)
            {
                if (targetId == TargetIds[i] && TargetNums[i] <= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks up the lock row for id and, by its Type 0 to 3, compares Level, LoginDays, Gold or
        /// the video count with Value, writing a progress text into desc. A missing row or any
        /// other Type returns false and leaves desc as the caller passed it.
        /// </summary>
        public bool CheckLock(int id, ref string desc)
        {
            var lockInfo = ManagerMediator.DataManager.GetTableData<TableTemplateLock>(id);
            if (lockInfo != null)
            {
                if (lockInfo.Type == 0)
                {
                    desc = "到达第" + lockInfo.Value + "关解锁\n(" + (Level - 1) + "/" + lockInfo.Value + ")";
                    Debug.Log("CheckLock Level = " + Level + desc);
                    return Level >= lockInfo.Value;
                }
                else if (lockInfo.Type == 1)
                {
                    desc = "累计登录" + lockInfo.Value + "天解锁\n(" + LoginDays + "/" + lockInfo.Value + ")";
                    Debug.Log("CheckLock LoginDays = " + LoginDays + desc);
                    return LoginDays >= lockInfo.Value;
                }
                else if (lockInfo.Type == 2)
                {
                    desc = "使用" + lockInfo.Value + "金币购买";
                    Debug.Log("CheckLock Gold = " + Gold + desc);
                    return Gold >= lockInfo.Value;
                }
                else if (lockInfo.Type == 3)
                {
                    // While IsAllNotHave is true (its default) the video count is taken as 1000,
                    // so any type-3 lock with Value up to 1000 passes.
                    var videoCount = IsAllNotHave ? 1000 : Singleton<Game.NewerRedCoin.NewerRedCoinModel>.Instance.playerInfo.intData.videoCount;
                    desc = "累计观看" + lockInfo.Value + "个视频解锁\n(" + videoCount + "/" + lockInfo.Value + ")";
                    Debug.Log("CheckLock videoCount = " + videoCount + desc);
                    return videoCount >= lockInfo.Value;
                }
            }
            Debug.Log("CheckLock lockInfo null");
            return false;
        }

        /// <summary>
        /// Scans the guide table in the order GetTableIds returns and caches the first row whose
        /// MapID equals CurLevel in GuideInfo, or null when none matches; CheckGuideStep reads that
        /// cache.
        /// </summary>
        public TableTemplateGuide GetGuideInfo()
        {
            List<int> allIDs = ManagerMediator.DataManager.GetTableIds<TableTemplateGuide>();
            foreach (var id in allIDs)
            {
                TableTemplateGuide info = ManagerMediator.DataManager.GetTableData<TableTemplateGuide>(id);
                if (info.MapID == CurLevel)
                {
                    GuideInfo = info;
                    return GuideInfo;
                }
            }
            GuideInfo = null;
            return null;
        }
        /// <summary>
        /// Turns the guide entry type at GuideStep into a code on IdiomGoNextSignal: window 1, Tips
        /// 2, Panel 3, Brick 4, Item 5. A step of 4 or more, or a missing guide, ends the guide
        /// instead. A non-empty type outside the five sends nothing and keeps the guide.
        /// </summary>
        public void CheckGuideStep(float delta = 0)
        {
            if (GuideStep >= 0)
            {
                delatWaitGuide = delta;
                if (GuideStep < 4 && GuideInfo != null && GuideInfo.Types[GuideStep] != "")
                {
                    if (GuideInfo.Types[GuideStep] == "window")
                    {

                        Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomGoNextSignal.Dispatch(1);
                    }
                    else if (GuideInfo.Types[GuideStep] == "Tips")
                    {

                        Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomGoNextSignal.Dispatch(2);
                    }
                    else if (GuideInfo.Types[GuideStep] == "Panel")
                    {

                        Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomGoNextSignal.Dispatch(3);
                    }
                    else if (GuideInfo.Types[GuideStep] == "Brick")
                    {

                        Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomGoNextSignal.Dispatch(4);
                    }
                    else if (GuideInfo.Types[GuideStep] == "Item")
                    {

                        Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomGoNextSignal.Dispatch(5);
                    }
                }
                else
                {
                    // Ending the guide clears GuideInfo first, then tells the fill-in view to go
                    // to the next level, then reports the guide check as over with argument -1.
                    GuideInfo = null;
                    Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomFillInTheBlankNextLevelSignal.Dispatch();
                    EventRouterSingle.Instance.Trigger(EventName.Game3D_GuideCheckOver, new ArrayList() { -1 });
                }
            }
        }
        /// <summary>
        /// Adds score in one of three ways, then derives CurStar from CurScore / CurMaxScore.
        /// Example, CurLevel 4: with useMyscore false and isSuc false it adds (int)(10 * 3) = 30;
        /// with isSuc true it adds 24; with useMyscore true it adds score as given.
        /// </summary>
        public void CalcScore(bool useMyscore = false, int score = 0)
        {
            if (useMyscore)
            {
                CurScore += score;
            }
            else if (isSuc)
            {
                CurScore += 6 * CurLevel;
            }
            else
            {
                CurScore += (int)(10 * (1 + 0.5f * CurLevel));
            }

            // The float copy makes the division real, not integer: 750 / 1000 as ints would be 0.
            // With CurMaxScore 0 a positive CurScore gives infinity, which counts as 3 stars, and
            // 0 / 0 gives NaN, which fails every test and leaves 0 stars.
            float maxScore = CurMaxScore;
            float curPassScoreRate = CurScore / maxScore;
            var curStar = 0;
            // Ratio 1 or more gives 3 stars, above 0.7 gives 2, above 0.3 gives 1. Example,
            // CurMaxScore 1000: 750 gives 2 stars, exactly 700 gives 1 because the test is strict,
            // and 300 gives 0.
            if (curPassScoreRate >= 1)
            {
                curStar = 3;
            }
            else if (curPassScoreRate > 0.7f)
            {
                curStar = 2;
            }
            else if (curPassScoreRate > 0.3f)
            {
                curStar = 1;
            }
            CurStar = curStar;
        }

        /// <summary>
        /// A hit within Utils.ComboTime seconds of the previous one extends the combo, otherwise it
        /// restarts at 1. The time is stored on every call, so the window runs from the latest hit.
        /// Example with ComboTime 2, starting from time 0: hits at 10.0, 11.5 and 14.0 give counts
        /// 1, 2 (signal sent) and 1.
        /// </summary>
        public void CheckCombo()
        {
            if (Time.time - lastComboTime < Utils.ComboTime)
            {
                lastComboCount++;
                Debug.Log("combo " + lastComboCount);
            }
            else
            {
                lastComboCount = 1;
            }
            lastComboTime = Time.time;
            if (lastComboCount > 1)
            {
                Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomFillInTheBlankComboSignal.Dispatch();
            }
        }

        /// <summary>
        /// Past the configured MaxLevelCount the stage data comes from RandomLevel, which
        /// GetRandomLevel picks from 100 up to the maximum.
        /// </summary>
        public int DataLevel
        {
            get
            {
                if (CurLevel > ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxLevelCount)
                {
                    return RandomLevel;
                }
                return CurLevel;
            }
        }

        #endregion

        #region LoadData

        /// <summary>
        /// -1 means not yet read; the first read of MaxTiLiCount fills it from AppInfoConfig, and a
        /// negative config value would be read again on every access.
        /// </summary>
        private int tiliCount = -1;
        public int MaxTiLiCount
        {
            get
            {
                if (tiliCount < 0)
                {
                    tiliCount = AppInfoConfig.GetAppMaxTiliCount();
                }
                return tiliCount;
            }
        }

        /// <summary>
        /// Read from config on every access, with no cache.
        /// </summary>
        public int LookVideoGetTiLiCount
        {
            get
            {
                return ManagerMediator.ConfigManager.IdiomConstantsConfig.LookVideoGetTiLiCount;
            }
        }

        public int MaxEnergy = 30;
        private int tiliTime = -1;

        /// <summary>
        /// Seconds per stamina point, since SetTiLi multiplies it by 1000 to add it to ServerTime.
        /// It is cached like tiliCount.
        /// </summary>
        public int EveryoneTiLiRecoverTime
        {
            get
            {
                if (tiliTime < 0)
                {
                    tiliTime = AppInfoConfig.GetAppTiliTime();
                }
                return tiliTime;
            }
        }

        /// <summary>
        /// Time left until RecoverTiLiEndTime as SystemTimeManager measures it, minus 1.
        /// </summary>
        public long RemainRecoverTiLiTime
        {
            get
            {
                return ManagerMediator.SystemTimeManager.GetCurrentTimeToTargerTime(RecoverTiLiEndTime) - 1;
            }
        }

        /// <summary>
        /// Removes the time that belongs to the points after the next one. Example: MaxTiLiCount 5,
        /// TiLi 2, 300 per point and lefttime 800 give 800 - (5 - 2 - 1) * 300 = 200 until the next
        /// point.
        /// </summary>
        public int RemainRecoverOneTiLiTime(int lefttime)
        {
            return lefttime - (MaxTiLiCount - TiLi - 1) * EveryoneTiLiRecoverTime;
        }

        public bool IsMaxTiLi
        {
            get
            {
                return TiLi >= MaxTiLiCount;
            }
        }

        public IdiomModel()
        {
        }


        /// <summary>
        /// Maps each MissionType to its handler; Init fills it with seven entries and
        /// MissionHandler dispatches through it.
        /// </summary>
        private Dictionary<MissionType, Action<ArrayList>> missionProcessor = new Dictionary<MissionType, Action<ArrayList>>();

        /// <summary>
        /// Running achievements keyed by ID, filled by SetAchievements from the role's list; the
        /// values are the same MissionData objects, so progress written through the role list shows
        /// here.
        /// </summary>
        public Dictionary<int, MissionData> Achievements = new Dictionary<int, MissionData>();

        #region Extend Method

        #endregion

        #region Implement Method

        /// <summary>
        /// Registers the mission handlers before listening, so routed mission events find a
        /// handler. Loads saved state before starting the red-packet SDK, then registers the daily
        /// reset. Last, it plays six short clips once while the Short audio type is muted and
        /// unmutes it again.
        /// </summary>
        public void Init()
        {


            missionProcessor[MissionType.Collect_Star] = CollectStar;
            missionProcessor[MissionType.Stage_Clear_Single] = StageClear;
            missionProcessor[MissionType.Use_Item_In_Game] = UseItemInGame;
            missionProcessor[MissionType.CombineBrick] = CombineBrick;
            missionProcessor[MissionType.Use_Item_Before_Game] = UseItemBeforeGame;
            missionProcessor[MissionType.Buy_Energy] = BuyEnergyHandler;
            missionProcessor[MissionType.Open_Chest] = OpenChestHandler;
            EventRouterSingle.Instance.Listen(EventName.Game3D_Mission, MissionHandler);
            EventRouterSingle.Instance.Listen(EventName.Game3D_Mission_Reward, MissionRewardHandler);



            GameCamera = ManagerMediator.SceneCamera;

            LoadData();
            RedPckageInit();
            // At each daily reset the turntable's counts restart for the new day, then all is saved.
            ManagerMediator.DailyRefreshTimeManager.AddZeroObserver(() => {
                InitTurntableTimes();
                SaveData();
            });
            ManagerMediator.AudioManager.SetMute(SDK.Audio.AudioManager.AudioSetType.Short, true);
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button, false);
            ManagerMediator.AudioManager.PlayAudio(AudioId.Close, false);
            ManagerMediator.AudioManager.PlayAudio(AudioId.Balloon, false);
            ManagerMediator.AudioManager.PlayAudio(AudioId.Cursor, false);
            ManagerMediator.AudioManager.PlayAudio(AudioId.Gameover, false);
            ManagerMediator.AudioManager.PlayAudio(AudioId.Lineclear, false);
            ManagerMediator.AudioManager.SetMute(SDK.Audio.AudioManager.AudioSetType.Short, false);
        }

        public void Clear()
        {

        }

        public void OnLoadData()
        {
            // Both constants are comma-separated lists in config and are kept as strings, in
            // config order.
            UnlockBallCostGold = ManagerMediator.ConfigManager.BrickConstantsConfig.UnlockBallCostGold.Split(',').ToList();
            UnlockTable = ManagerMediator.ConfigManager.BrickConstantsConfig.UnlockTableCostGold.Split(',').ToList();

        }

        public void OnHumanLoginBefore()
        {

        }

        public void OnHumanLogin()
        {

        }

        public void OnHumanLoginAfter()
        {

        }

        public void AfterEnterHallScene()
        {

        }

        public void Tick(float deltaTimeInSecond)
        {

        }

        /// <summary>
        /// Copies the saved role into fields. Bubble timers are reset to 0 rather than loaded, and
        /// OldStarRewardStarNumber starts equal to StarRewardStarNumber. After the copy it rebuilds
        /// the achievement map and runs the turntable day check.
        /// </summary>
        public void LoadData()
        {
            var role = UnitySDKManager.Instance.GameRecord.Role;

            LastLoginTime = role.LastLoginTime;
            LastLoginDate = role.LastLoginDate;
            LoginDays = role.LoginDays;
            PassCount = role.PassCount;
            UseItemCount=role.UseItemCount;
            SignDay = role.SignDay;
            LastSignTime = role.LastSignTime;
            MaxScore = role.MaxScore;

            EnergyInfinityTime = role.EnergyInfinityTime;
            Gold = role.Gold;
            SilverCoin = role.SilverCoin;
            HaveBall = role.HaveBall;
            HaveTableIcon = role.HaveTableIcon;
            SelectBall = role.SelectBall;
            SelectTableIcon = role.SelectTableIcon;
            HaveTable = role.HaveTable;
            SelectTable = role.SelectTable;
            ItemRefreshCount = role.ItemRefreshCount;
            ItemBombCount = role.ItemBombCount;
            ItemTimeCount= role.ItemTimeCount;

            // Floors guard against unset saves: a saved Level of 0 loads as 1, and a saved
            // RandomLevel of 0 loads as 2.
            Level = Math.Max(1, role.Level);
            RandomLevel = Math.Max(2, role.RandomLevel);
            // A new session always resumes at the frontier stage.
            CurLevel = Level;
            LastLevelIsPass = role.LastLevelIsPass;
            FirstRedPacketIsGet = role.FirstRedPacketIsGet;
            LastTimeTurntable = role.LastTimeTurntable;
            RemainTimesTurntable = role.RemainTimesTurntable;
            TurntableTimes = role.TurntableTimes;
            TurntableRewardTimes = role.TurntableRewardTimes;
            PromotePopupId = role.PromotePopupId;
            OldStarRewardStarNumber = role.StarRewardStarNumber;
            StarRewardStarNumber = role.StarRewardStarNumber;
            StarRewardValue = role.StarRewardValue;
            LevelRewardValue = role.LevelRewardValue;

            LastBubbleTime = 0;
            LastRedBubbleTime = 0;
            LastRedBubbleLiveTime = 0;
            ItemsData = role.ItemsDictionary;

            SetAchievements();
            InitTurntableTimes();
        }
        /// <summary>
        /// On first run, when the role has no achievements, it seeds one MissionData per table row,
        /// marks rows with StartMission as running, and saves. It then adds each running entry to
        /// Achievements by ID, replacing any existing entry with that ID.
        /// </summary>
        private void SetAchievements()
        {
            var role = UnitySDKManager.Instance.GameRecord.Role;
            if (role.Achievements.Count == 0)
            {
                //初始化
                foreach (var val in ManagerMediator.DataManager.GetTable<TableTemplateAchievement>())
                {
                    TableTemplateAchievement config = (TableTemplateAchievement)val.Value;
                    MissionData data = new MissionData(config);
                    //开启的成就任务
                    if (config.StartMission)
                    {
                        data.Running = true;
                    }
                    role.Achievements.Add(data);
                }
                UnitySDKManager.Instance.GameRecord.SaveRole();
            }

            foreach (var data in role.Achievements)
            {
                if (data.Running)
                {
                    Achievements[data.ID] = data;
                }
            }
        }

        /// <summary>
        /// Copies currencies, items, levels, turntable, sign-in, login and pass fields onto the
        /// role and saves. Owned icons, selections, star and level rewards and the items dictionary
        /// are not copied here; their own Save methods write them.
        /// </summary>
        public void SaveData()
        {
            UnitySDKManager.Instance.GameRecord.Role.Gold = Gold;
            UnitySDKManager.Instance.GameRecord.Role.SilverCoin = SilverCoin;
            UnitySDKManager.Instance.GameRecord.Role.ItemRefreshCount = ItemRefreshCount;
            UnitySDKManager.Instance.GameRecord.Role.ItemBombCount = ItemBombCount;
            UnitySDKManager.Instance.GameRecord.Role.ItemTimeCount= ItemTimeCount;
                UnitySDKManager.Instance.GameRecord.Role.HaveBall = HaveBall;
                UnitySDKManager.Instance.GameRecord.Role.MaxScore = MaxScore;
            UnitySDKManager.Instance.GameRecord.Role.Level = Level;
            UnitySDKManager.Instance.GameRecord.Role.RandomLevel = RandomLevel;
            UnitySDKManager.Instance.GameRecord.Role.LastLevelIsPass = LastLevelIsPass;
            UnitySDKManager.Instance.GameRecord.Role.FirstRedPacketIsGet = FirstRedPacketIsGet;
            // Stamps the current server time rather than the field, so every save marks the
            // turntable as touched today for InitTurntableTimes.
            UnitySDKManager.Instance.GameRecord.Role.LastTimeTurntable = ManagerMediator.SystemTimeManager.ServerTime;
            UnitySDKManager.Instance.GameRecord.Role.RemainTimesTurntable = RemainTimesTurntable;
            UnitySDKManager.Instance.GameRecord.Role.TurntableTimes = TurntableTimes;
            UnitySDKManager.Instance.GameRecord.Role.TurntableRewardTimes = TurntableRewardTimes;
            UnitySDKManager.Instance.GameRecord.Role.PromotePopupId = PromotePopupId;
            UnitySDKManager.Instance.GameRecord.Role.EnergyInfinityTime=EnergyInfinityTime;
            UnitySDKManager.Instance.GameRecord.Role.SignDay = SignDay;
            UnitySDKManager.Instance.GameRecord.Role.LastSignTime = LastSignTime;
            UnitySDKManager.Instance.GameRecord.Role.LoginDays = LoginDays;
            UnitySDKManager.Instance.GameRecord.Role.LastLoginTime = LastLoginTime;
            UnitySDKManager.Instance.GameRecord.Role.LastLoginDate = LastLoginDate;
            UnitySDKManager.Instance.GameRecord.Role.PassCount = PassCount;
            UnitySDKManager.Instance.GameRecord.Role.UseItemCount = UseItemCount;
            UnitySDKManager.Instance.GameRecord.Save();

        }

        /// <summary>
        /// Appends the index to the owned list, puts the list on the role and saves at once,
        /// without waiting for SaveData.
        /// </summary>
        public void SaveHaveBall(int index)
        {
            HaveBall.Add(index);
            UnitySDKManager.Instance.GameRecord.Role.HaveBall = HaveBall;
            UnitySDKManager.Instance.GameRecord.Save();
        }

        public void SaveHaveTableIcon(int index)
        {
            HaveTableIcon.Add(index);
            UnitySDKManager.Instance.GameRecord.Role.HaveTableIcon = HaveTableIcon;
            UnitySDKManager.Instance.GameRecord.Save();
        }

        public void SaveLevelReward(int index) {
            LevelRewardValue = index;
            UnitySDKManager.Instance.GameRecord.Role.LevelRewardValue = index;
            UnitySDKManager.Instance.GameRecord.Save();
        }
        public void SaveStarRewardValue(int index)
        {
            StarRewardValue = index;
            UnitySDKManager.Instance.GameRecord.Role.StarRewardValue = StarRewardValue;
            UnitySDKManager.Instance.GameRecord.Save();
        }
        /// <summary>
        /// A positive add first remembers the old total, then adds. A negative add lowers both
        /// numbers. Example: both at 10; add 3 gives Old 10 and total 13; add -5 then gives Old 5
        /// and total 8.
        /// </summary>
        public void SaveStarRewardNumber(int add)
        {
            if (add < 0)
            {
                OldStarRewardStarNumber += add;
            }
            else
            {
                OldStarRewardStarNumber = StarRewardStarNumber;
            }
            StarRewardStarNumber += add;
            UnitySDKManager.Instance.GameRecord.Role.StarRewardStarNumber = StarRewardStarNumber;
            UnitySDKManager.Instance.GameRecord.Save();
        }

        /// <summary>
        /// Reports the skin choice through AllSDKManager before saving it.
        /// </summary>
        public void SaveSelectBall(int index)
        {
            SelectBall = index;
            AllSDKManager.UseSkinReport(SelectBall.ToString());
            UnitySDKManager.Instance.GameRecord.Role.SelectBall = SelectBall;
            UnitySDKManager.Instance.GameRecord.Save();
        }

        public void SaveSelectTableIcon(int index)
        {
            SelectTableIcon = index;
            UnitySDKManager.Instance.GameRecord.Role.SelectTableIcon = SelectTableIcon;
            UnitySDKManager.Instance.GameRecord.Save();
        }

        /// <summary>
        /// Reports the table choice through AllSDKManager before saving it.
        /// </summary>
        public void SaveSelectTable(int index)
        {
            SelectTable = index;
            AllSDKManager.UseTableReport(SelectTable.ToString());
            UnitySDKManager.Instance.GameRecord.Role.SelectTable = SelectTable;
            UnitySDKManager.Instance.GameRecord.Save();
        }

        public void SaveHaveTable(int index)
        {
            HaveTable.Add(index);
            UnitySDKManager.Instance.GameRecord.Role.HaveTable = HaveTable;
            UnitySDKManager.Instance.GameRecord.Save();
        }

        /// <summary>
        /// On a new day the spin counter and the bonus claims restart at 0 with 10 spins left; on
        /// the same day the spins and the counter come from the saved role. Either way the last visit becomes now.
        /// </summary>
        public void InitTurntableTimes()
        {
            // LastTimeTurntable comes from LoadData and is also set to now by SaveData, so any
            // save earlier today counts as today here.
            if (!ManagerMediator.SystemTimeManager.IsToday(LastTimeTurntable))
            {
                TurntableTimes = 0;
                TurntableRewardTimes = 0;
                RemainTimesTurntable = 10;
            }
            else
            {
                RemainTimesTurntable = UnitySDKManager.Instance.GameRecord.Role.RemainTimesTurntable;
                TurntableTimes = UnitySDKManager.Instance.GameRecord.Role.TurntableTimes;
            }
            LastTimeTurntable = ManagerMediator.SystemTimeManager.ServerTime;
        }

        /// <summary>
        /// Reads Energy from the role record, not the Energy field: 5 returns true and 6 returns
        /// false.
        /// </summary>
        public bool CheckEnergyLack()
        {
            if (UnitySDKManager.Instance.GameRecord.Role.Energy < 6)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ServerTime is divided by 1000, so LastGetEnergyTime is stored in seconds while
        /// ServerTime counts milliseconds.
        /// </summary>
        public void AddEnergy(int value)
        {
            UnitySDKManager.Instance.GameRecord.Role.Energy += value;
            UnitySDKManager.Instance.GameRecord.Role.LastGetEnergyTime = ManagerMediator.SystemTimeManager.ServerTime / 1000;
            UnitySDKManager.Instance.GameRecord.Save();
        }
        public int LevelRewardValue;
        public int StarRewardValue;
        public int StarRewardStarNumber;
        public int OldStarRewardStarNumber;

        public long LastLoginTime;
        public string LastLoginDate;
        public int LoginDays;
        public int PassCount;
        public int UseItemCount;//技能的使用数量(用于任务成就)
        public BarrierData BData;
        public int MaxScore;
        public int Gold;//金币
        public int SilverCoin;//银币

        public List<int> HaveBall;
        public List<int> HaveTableIcon;
        public int SelectBall;
        public int SelectTableIcon;
        public List<int> HaveTable;
        public int SelectTable;

        /// <summary>
        /// Default true; while true CheckLock treats the video count as 1000.
        /// </summary>
        public bool IsAllNotHave = true;

        public int ItemRefreshCount;//道具 刷新
        public int ItemBombCount;//道具 爆炸
        public int ItemTimeCount;//道具 时间
        public int TurntableCouont;//命运转盘

        public List<string> UnlockBallCostGold = new List<string>();

        public List<string> UnlockTable = new List<string>();

        public bool LastLevelIsPass;
        public bool FirstRedPacketIsGet;
        public long LastTimeTurntable;
        public int RemainTimesTurntable;
        public int RemainTimesTurntable1;
        public int TurntableTimes;
        public int TurntableRewardTimes;
        public long LastBubbleTime;
        public int LastRedBubbleTime;
        public int LastRedBubbleLiveTime;
        public Vector3 LevelPosition;//点击移动光标动画位置
        public Vector3 PlayerPosition;

        public IdiomData CurrentIdiomData;

        #region Red Packet
        //玩家成语挑战成功时间 用于判断是否出红包
        public long LastGetRedPacketTime;

        //是否开启新手引导
        public bool IsOpenBeginner;
        public int PromotePopupId;

        /// <summary>
        /// LastOperationTime is the ServerTime at which the red-packet countdown was last started;
        /// LastRedRemainTime is that countdown in seconds, multiplied by 1000 in
        /// CheckRedPackageByTime and overwritten each tick by the timer callback.
        /// </summary>
        public long LastOperationTime;//最后一次操作时间
        public long LastRedRemainTime;//最后一次检测红包剩余时间
        public bool IsPopupBigRedPacket;//是否弹出大红包

        /// <summary>
        /// Counts red-packet closes; AddCloseOpenTime resets it to 0 at 2.
        /// </summary>
        public int CloseRedPacketTimes;
        public long LastClickRedOpenTime;
        /// <summary>
        /// Checked again inside the native-ad load callback, so clearing it before the load
        /// finishes stops the late show.
        /// </summary>
        public bool IsNeedShowNative;
        public bool IsTurnGetRed;
        public bool IsLevelUpGetRed;

        #endregion

        #region Energy
        public const int XianYouItemId = 6;
        /// <summary>
        /// 体力恢复剩余时间
        /// </summary>
        public long RecoverTiLiEndTime;
        public int LastTiLi;
        /// <summary>
        /// 体力
        /// </summary>
        public int TiLi;
        /// <summary>
        /// 能量 
        /// </summary>
        public int Energy;
        /// <summary>
        /// In seconds: AddItem and UseItemSetEnergy set it to ServerTime / 1000 + 3600.
        /// </summary>
        public long EnergyInfinityTime = 0; //能量无限时间

        #endregion

        public bool CurrentLevelIsUsedReadyRedPacket;//关卡是否使用即时红包

        public int CurrentLevelRedPacketCount;
        /// <summary>
        /// 玩家总的答对成语数量
        /// </summary>
        public int TotalRightIdiomCount;
        public const int EveryLevelMaxRedPacketCount = 2;//每关最大红包数

        /// <summary>
        /// 主场景预加载
        /// </summary>
        public bool IsMainPre;
        /// <summary>
        /// While true, CheckRedPackageByTime returns at once without scheduling, so the red-packet
        /// countdown pauses until a restart method is called out of game.
        /// </summary>
        public bool IsInGame {
            get {
                return bInGame;
            }
            set { bInGame = value; }
        }
        private bool bInGame = false;

        //道具
        //道具成就
        public void SetItemsNum(int id, int num)
        {
            LevelStarSerializableDictionary itemsDictionary = UnitySDKManager.Instance.GameRecord.Role.ItemsDictionary;
            if (!(itemsDictionary.ContainsKey(id)))
            {
                itemsDictionary.Add(id, num);
            }
            else
            {
                itemsDictionary[id] += num;
            }
            if (num < 0)
            {
                ArrayList missionArgs = new ArrayList();
                missionArgs.Add(MissionType.Use_Item_In_Game);
                missionArgs.Add(id);

                MissionHandler(missionArgs);
            }


            if (num > 0 && (id == (int)ItemType.ENERGY_SMALL || id == (int)ItemType.ENERGY_MIDDLE || id == (int)ItemType.ENERGY_BIG))
            {
                ArrayList missionArgs = new ArrayList();
                missionArgs.Add(MissionType.Buy_Energy);
                MissionHandler(missionArgs);
            }
            UnitySDKManager.Instance.GameRecord.Role.ItemsDictionary = itemsDictionary;
            UnitySDKManager.Instance.GameRecord.Save();
        }
        /// <summary>
        /// An id that was never stored reads as 0.
        /// </summary>
        public int GetItemsNumById(int id)
        {
            LevelStarSerializableDictionary itemsDictionary = UnitySDKManager.Instance.GameRecord.Role.ItemsDictionary;
            if (!(itemsDictionary.ContainsKey(id)))
            {
                return 0;
            }
            return itemsDictionary[id];
        }
        public SerializableDictionary<int, int> ItemsData;

        /// <summary>
        /// 设置关卡-星级
        /// </summary>
        /// <param name="level"></param>
        public void SetLevelStarDictionary(int level)
        {
            int starNum = CurStar;
            SaveStarRewardNumber(CurStar);
            LevelStarSerializableDictionary dictionary = UnitySDKManager.Instance.GameRecord.Role.LevelStarDictionary;
            if (!(dictionary.ContainsKey(level)))
            {
                dictionary.Add(level, starNum);
            }
            else
            {
                if (starNum > dictionary[level])
                {
                    dictionary[level] = starNum;
                }
            }

            if (level == Level)
            {
                Level++;
            }
            UnitySDKManager.Instance.GameRecord.Role.Level = Level;
            UnitySDKManager.Instance.GameRecord.Role.LevelStarDictionary = dictionary;
            UnitySDKManager.Instance.GameRecord.Save();
        }

        public void SetPassCount()
        {
            // Pre-increment, so the field and the role both hold the new count.
            UnitySDKManager.Instance.GameRecord.Role.PassCount = ++PassCount;
            UnitySDKManager.Instance.GameRecord.Save();
        }
        public void SetPassCountDailyMissionData(int index)
        {
            // Index must lie within the role's DailyMissionData.
            UnitySDKManager.Instance.GameRecord.Role.DailyMissionData[index] = true;
            UnitySDKManager.Instance.GameRecord.Save();
        }
        public void SetUseItemCount()
        {
            UnitySDKManager.Instance.GameRecord.Role.UseItemCount = ++UseItemCount;
            UnitySDKManager.Instance.GameRecord.Save();
        }




        public void PreloadIdiomData(int level)
        {
        }

        public void SetIdiomDataByLevel(int level, Action action)
        {
        }



        /// <summary>
        /// Weighted draw over turntable rows with positive weight, returning TemplateId - 1. A
        /// random value in [0, WeightTotle) is compared with running weight sums, and the first row
        /// whose sum passes it wins. The loop repeats while no row is chosen, for example when
        /// WeightTotle exceeds the real sum, or when the chosen row has no weight.
        /// </summary>
        public int GetTurntableIndex()
        {
            int index = -1;
            while (index == -1 || ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(index + 1).Weight <= 0)
            {
                int random = UnityEngine.Random.Range(0, TableTemplateZhuanPan.WeightTotle);

                int wight = 0;
                bool isDone = false;

                // The callback cannot break the iteration, so isDone stops later rows from
                // overwriting the pick. Example: weights 10, 0, 30 and random 25 give sums 10 and
                // then 40, and 40 > 25 picks the third row, index 2.
                ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateZhuanPan>((tableRow) =>
                {
                    if (tableRow.Weight <= 0)
                    {
                        return;
                    }
                    wight += tableRow.Weight;
                    if (!isDone && wight > random)
                    {
                        index = tableRow.TemplateId - 1;
                        isDone = true;
                    }

                }, null);
            }

            return index;
        }

        /// <summary>
        /// True only when all three energy items are below 1.
        /// </summary>
        public bool CheckEnergyIsNeedBuy()
        {
            if (GetItemsNumById((int)ItemType.ENERGY_SMALL) < 1 && GetItemsNumById((int)ItemType.ENERGY_MIDDLE) < 1 && GetItemsNumById((int)ItemType.ENERGY_BIG) < 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only gold and silver are checked; any other id throws ArgumentException.
        /// </summary>
        public bool IsEnough(int id, float count)
        {
            ItemType type = (ItemType)id;
            switch (type)
            {
                case ItemType.GOLD:
                    return Gold >= count;
                case ItemType.SILVERCOIN:
                    return SilverCoin >= count;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Gold and silver add the count truncated toward zero, so 2.9 adds 2 and -2.9 adds -2. The
        /// two-hour energy item sets the unlimited time to now plus 3600 seconds whatever the
        /// count. RED_PACK changes nothing, and any other id goes to SetItemsNum, which may report
        /// missions. It always saves and sends five refresh signals.
        /// </summary>
        public void AddItem(int id, float count, int templateId = -1)
        {
            ItemType type = (ItemType)id;

            switch (type)
            {
                case ItemType.GOLD:
                    Gold += (int)count;
                    break;
                case ItemType.SILVERCOIN:
                    SilverCoin += (int)count;
                    break;
                case ItemType.ENERGY_FULL_2HOUR:
                    EnergyInfinityTime = ManagerMediator.SystemTimeManager.ServerTime / 1000 + 3600;
                    break;
                case ItemType.RED_PACK:
                    break;
                default:
                    SetItemsNum(id, (int)count);
                    break;
            }
            SaveData();
            Debug.Log("-----------------------------------------------------IdiomMainUIRefreshSignal Dispatch");
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomFillInTheBlankUIRefreshSignal.Dispatch();
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomFillInTheBlankSuccessUIRefreshSignal.Dispatch();
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomCommonUIRefreshSignal.Dispatch();
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.BallTurnSetGoldSignal.Dispatch();
        }

        #region Mission

        /// <summary>
        /// arrayList[0] must hold a boxed MissionType; the rest depends on the handler. After a
        /// registered handler runs, everything is saved; an unregistered type throws
        /// ArgumentException with nothing changed.
        /// </summary>
        public void MissionHandler(ArrayList arrayList)
        {
            MissionType type = (MissionType)arrayList[0];
            if (missionProcessor.ContainsKey(type))
            {
                missionProcessor[type](arrayList);
                SaveData();
                return;
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Expects [type, starCount] and adds starCount to every achievement of this type, running
        /// or not.
        /// </summary>
        public void CollectStar(ArrayList arrayList)
        {
            var role = UnitySDKManager.Instance.GameRecord.Role;
            MissionType type = (MissionType)arrayList[0];
            foreach (var data in role.Achievements)
            {
                if (data.config.MissionType == (int)type)
                {
                    int starCount = (int)arrayList[1];
                    data.CurrentValue += starCount;
                }
            }
        }

        /// <summary>
        /// Expects [type, level, star]. Each achievement is tested three separate times, so one
        /// entry can gain more than once: same type with Param1 equal to level adds 1, star 3 with
        /// MissionType 6 adds 1, and MissionType 3 adds star.
        /// </summary>
        public void StageClear(ArrayList arrayList)
        {
            var role = UnitySDKManager.Instance.GameRecord.Role;
            MissionType type = (MissionType)arrayList[0];
            int level = (int)arrayList[1];
            int star = (int)arrayList[2];
            foreach (var data in role.Achievements)
            {
                if (data.config.MissionType == (int)type && data.config.Param1 == level)
                {
                    data.CurrentValue++;
                }
                if (star == 3 && data.config.MissionType == 6)
                {
                    data.CurrentValue++;
                }
                if (data.config.MissionType == 3)
                {
                    data.CurrentValue += star;
                }
            }
        }

        /// <summary>
        /// Expects [missionId]. Marks that achievement received and stopped, starts the
        /// achievements whose PreMissionId is this id, rebuilds Achievements, and opens a reward
        /// UI. The table row must exist and have at least one item, because config and items[0] are
        /// read without checks.
        /// </summary>
        private void MissionRewardHandler(ArrayList arrayList)
        {
            int missionId = (int)arrayList[0];
            var role = UnitySDKManager.Instance.GameRecord.Role;
            // Leading 0, then an item id and a float count for each reward; the whole list is
            // passed as ShowParams to the GetItem UI.
            List<object> rewards = new List<object>() { 0 };
            TableTemplateAchievement config = ManagerMediator.DataManager.GetTableData<TableTemplateAchievement>(missionId);
            int[] items = config.Items;
            foreach (var data in role.Achievements)
            {
                if (data.ID == missionId)
                {
                    data.Received = true;
                    data.Running = false;
                    int[] itemNums = config.ItemNums;
                    for (int i = 0; i < items.Length; i++)
                    {
                        rewards.Add(items[i]);
                        rewards.Add((float)itemNums[i]);
                    }
                }
                if (!data.Running && data.PreMissionId == missionId)
                {
                    data.Running = true;
                }
            }
            SetAchievements();
            if (items[0] == 20)
            {
                // Int Random.Range excludes the max, and both bounds are divided by 100 before the
                // draw. Example: MIN 150 and MAX 1000 give Range(1, 10), so 1 to 9, then 100 to
                // 900 after the multiply.
                int redValue = Random.Range(ManagerMediator.ConfigManager.BrickConstantsConfig.ACH_REDPACK_MIN / 100, ManagerMediator.ConfigManager.BrickConstantsConfig.ACH_REDPACK_MAX / 100);
                redValue *= 100;
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                {
                    UIName = UIDefine.Name.GetRedCoin,
                    ShowParams = new object[] { redValue, 3 }
                });
            }
            else
            {
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                {
                    UIName = UIDefine.Name.GetItem,
                    ShowParams = rewards.ToArray()
                });
            }
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
        }

        /// <summary>
        /// Expects [type, itemId] and counts one use for achievements of this type whose Param1 is
        /// that item.
        /// </summary>
        private void UseItemInGame(ArrayList arrayList)
        {
            var role = UnitySDKManager.Instance.GameRecord.Role;
            MissionType type = (MissionType)arrayList[0];
            int itemId = (int)arrayList[1];
            foreach (var data in role.Achievements)
            {
                if (data.config.MissionType == (int)type && data.config.Param1 == itemId)
                {
                    data.CurrentValue++;
                }
            }
        }

        /// <summary>
        /// Adds 1 to every achievement of this type, whatever its state.
        /// </summary>
        private void UseItemBeforeGame(ArrayList arrayList)
        {
            var role = UnitySDKManager.Instance.GameRecord.Role;
            MissionType type = (MissionType)arrayList[0];
            foreach (var data in role.Achievements)
            {
                if (data.config.MissionType == (int)type)
                {
                    data.CurrentValue++;
                }
            }
        }

        /// <summary>
        /// Expects [type, brickId] and adds 1 where Param1 matches the brick.
        /// </summary>
        private void CombineBrick(ArrayList arrayList)
        {
            var role = UnitySDKManager.Instance.GameRecord.Role;
            MissionType type = (MissionType)arrayList[0];
            int brickId = (int)arrayList[1];
            foreach (var data in role.Achievements)
            {
                if (data.config.MissionType == (int)type && data.config.Param1 == brickId)
                {
                    data.CurrentValue++;
                }
            }
        }

        /// <summary>
        /// Adds 1 to every achievement of this type.
        /// </summary>
        private void OpenChestHandler(ArrayList arrayList)
        {
            var role = UnitySDKManager.Instance.GameRecord.Role;
            MissionType type = (MissionType)arrayList[0];
            foreach (var data in role.Achievements)
            {
                if (data.config.MissionType == (int)type)
                {
                    data.CurrentValue++;
                }
            }
        }

        /// <summary>
        /// Adds 1 to every achievement of this type; SetItemsNum sends this for energy items that
        /// are added.
        /// </summary>
        private void BuyEnergyHandler(ArrayList arrayList)
        {
            var role = UnitySDKManager.Instance.GameRecord.Role;
            MissionType type = (MissionType)arrayList[0];
            foreach (var data in role.Achievements)
            {
                if (data.config.MissionType == (int)type)
                {
                    data.CurrentValue++;
                }
            }
        }

        #endregion

        #region 红包部分
        /// <summary>
        /// 红包SDK初始化
        /// </summary>     
        public void RedPckageInit()
        {
            // When AppInfoConfig.IsNextVersion is true the red-packet SDK is never set up;
            // CheckRedPacket and ShowRedPacket make the same test.
            if (AppInfoConfig.IsNextVersion())
            {
                return;
            }

            if (RedPacketManager.Instance == null)
                return;

            // Limits and listener are set before Init, with the configured red time passed for
            // both timing arguments; Show comes last.
            RedPacketManager.Instance.SetWaitOpenTriggerInterval(10);

            int redMax = IdiomSDKManager.GetRedValue();
            RedPacketManager.Instance.SetMaxCashLimit(redMax);
            RedPacketManager.Instance.IsOpenLog(true);
            RedPacketManager.Instance.Init(new RedPacketListenerCustom(), AppInfoConfig.GetAppRedTime(), AppInfoConfig.GetAppRedTime());
            RedPacketManager.Instance.SetGetRedPacketTips(ManagerMediator.TextDict.GetString(TextDictType.GetRedPacketCondition));
            RedPacketManager.Instance.Show();

        }


        /// <summary>
        /// 检测红包
        /// </summary>
        public void CheckRedPackage()
        {
            if (RedPacketManager.Instance == null)
                return;

            RedPacketManager.Instance.CheckRedPacket();
        }

        /// <summary>
        /// 重置红包显示
        /// </summary>
        public void RestartWaitOpenCheckRedPackageTime()
        {
            LogManager.LogWarning("RestartCheckRedPackageTime");
            // Starts a fresh 15-second countdown from now.
            LastOperationTime = ManagerMediator.SystemTimeManager.ServerTime;
            LastRedRemainTime = 15;
            CheckRedPackageByTime();
        }

        public void StopCheckRedPackage()
        {
            LogManager.LogWarning("StopCheckRedPackage");
            // Uses the same key that CheckRedPackageByTime schedules under, so a pending countdown
            // is dropped before a new one is added.
            Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("CheckRedPackageByTime");
        }

        public void OpenRedPackageRestartTime()
        {
            LogManager.LogWarning("OpenRedPackageStopTime");
            // Loads the full configured interval first; RestartCheckRedPackageTime keeps any
            // non-zero value, so the full interval is used.
            LastRedRemainTime = AppInfoConfig.GetAppRedTime();
            RestartCheckRedPackageTime();
        }
        /// <summary>
        /// 启动一次性执行协程 检测红包
        /// </summary>
        public void CheckRedPackageByTime()
        {
            // Does nothing in game, leaving any running countdown in place.
            if (bInGame)
            {
                return;
            }
            StopCheckRedPackage();
            // Example: LastOperationTime 1,000,000 ms and LastRedRemainTime 15 give an end of
            // 1,015,000 ms.
            long endTime = LastOperationTime + LastRedRemainTime * 1000;
            int remainTime = ManagerMediator.SystemTimeManager.GetCurrentTimeToTargerTime(endTime);
            // Once the time has passed it flags the big popup, checks for a packet, restarts the
            // interval from now and calls itself to schedule the next countdown.
            if (remainTime <= 0)
            {
                IsPopupBigRedPacket = true;
                CheckRedPacket();
                LastOperationTime = ManagerMediator.SystemTimeManager.ServerTime;
                LastRedRemainTime = AppInfoConfig.GetAppRedTime();
                CheckRedPackageByTime();
                return;
            }
            LogManager.LogWarning("CheckRedPackageByTime remainTime,", remainTime, " LastRedRemainTime,", LastRedRemainTime);
            // Each tick stores the seconds left, so a later RestartCheckRedPackageTime resumes
            // from there. At zero LastRedRemainTime is 0, so the nested call sees the end as past
            // and takes the expired branch.
            Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc("CheckRedPackageByTime", remainTime, (pTime) =>
            {
                LastRedRemainTime = pTime;
                if (pTime <= 0)
                {
                    CheckRedPackageByTime();
                }
            });
        }
        /// <summary>
        /// 判断是否有红现金
        /// </summary>
        private void CheckRedPacket()
        {
            if (AppInfoConfig.IsNextVersion())
            {
                return;
            }

            // With cash waiting and not opened by a click, it plays the arrival sound and calls
            // GetADHandler(false); without cash it asks the manager to check again.
            if (RedPacketManager.Instance.isHaveRedCash)
            {
                if (!RedPacketManager.Instance.IsClickOpen)
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.HongBaoLaiLa, false);
                    RedPacketManager.Instance.GetADHandler(false);
                }
            }
            else
            {
                RedPacketManager.Instance.CheckRedPacket();
            }
        }

        public void ShowRedPacket(Action endAction)
        {
            // Raycasts are blocked before either path. With cash waiting, endAction becomes the
            // close callback and runs later; otherwise it runs at once.
            Singleton<UIModel>.Instance.UIBlockRaycastShow = true;
            if (!AppInfoConfig.IsNextVersion() && RedPacketManager.Instance != null)
            {
                if (RedPacketManager.Instance.isHaveRedCash)
                {
                    RedPacketManager.Instance.GetADHandler(true);
                    RedPacketManager.Instance.CloseRedEnvelopeAction = endAction;
                    return;
                }
            }

            endAction();

        }
        /// <summary>
        /// 若是得到的检测红包次数漏掉则再次请求
        /// </summary>
        public void NoRedPackCheck()
        {
            LogManager.LogWarning("server return no have redpacket, request again");
            // Removing the old entry first keeps one retry timer; after a 10 countdown it runs
            // CheckRedPacket once.
            Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("NoRedCheckRedPackageByTime");
            Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc("NoRedCheckRedPackageByTime", 10, (pTime) =>
            {
                if (pTime <= 0)
                {
                    CheckRedPacket();
                }
            });
        }


        /// <summary>
        /// 红包请求次数尽了
        /// </summary>
        public void NoHaveRedPackRequest()
        {
        }
        /// <summary>
        /// 退出时间按钮点击次数累加
        /// </summary>
        public void AddCloseOpenTime()
        {
            CloseRedPacketTimes++;
            // Every second close triggers the interstitial: counts go 1 (nothing), then 2 (reset
            // to 0 and show). If no ad is ready, one is loaded with no callback and nothing is
            // shown for this close.
            if (CloseRedPacketTimes == 2)
            {
                CloseRedPacketTimes = 0;
                if (IdiomSDKManager.readyInterstitialAd())
                {
                    //全屏播放数据统计
                    AllSDKManager.FullScreenReport("show", "closeRed");
                    IdiomSDKManager.showInterstitialAdNow();
                }
                else
                {
                    LogManager.Log("====dont have interstitialAd====");
                    IdiomSDKManager.loadInterstitialAd(null);
                }
            }
        }
        #endregion
        #region 原生参数设置
        /// <summary>
        /// Shows the native ad at posy straight away when ready; otherwise it loads one and shows
        /// it in the callback only if IsNeedShowNative is still true then.
        /// </summary>
        public void ShowNative(int posy)
        {
            IsNeedShowNative = true;
            if (IdiomSDKManager.readyNative())
            {
                IdiomSDKManager.isShowNative = true;
                IdiomSDKManager.showNative(posy);

            }
            else
            {
                IdiomSDKManager.loadNative(() =>
                {
                    if (IsNeedShowNative)
                    {
                        IdiomSDKManager.isShowNative = true;
                        IdiomSDKManager.showNative(posy);
                    }
                });
            }

        }

        /// <summary>
        /// Values 1 to 8 map to eight colours; any other value, including 0 and negatives, gives
        /// white.
        /// </summary>
        public MixColor GetRandomMixColor(int _random)
        {
            if (_random == 1)
            {
                return MixColor.blue;
            }
            else if (_random == 2)
            {
                return MixColor.green;
            }
            else if (_random == 3)
            {
                return MixColor.orange;
            }
            else if (_random == 4)
            {
                return MixColor.pink;
            }
            else if (_random == 5)
            {
                return MixColor.purple;
            }
            else if (_random == 6)
            {
                return MixColor.red;
            }
            else if (_random == 7)
            {
                return MixColor.syan;
            }
            else if (_random == 8)
            {
                return MixColor.yellow;
            }
            else
            {
                return MixColor.white;
            }
        }
        #endregion

        public void RestartCheckRedPackageTime()
        {
            LastOperationTime = ManagerMediator.SystemTimeManager.ServerTime;
            // A zero remainder, as left when a countdown ran out, becomes the full configured
            // interval; a non-zero one resumes, counted from now.
            LastRedRemainTime = LastRedRemainTime == 0 ? AppInfoConfig.GetAppRedTime() : LastRedRemainTime;
            CheckRedPackageByTime();
        }
        #endregion
        #endregion
        #region dog
        /// <summary>
        /// Child 0 of this object carries the SkeletonAnimation and SpriteRenderer that PlayKCDog
        /// and ChangeDogSkin use.
        /// </summary>
        public GameObject kcDog;

        public GameObject centerBG;
        /// <summary>
        /// Stores the object, then applies the selected skin, since -1 means SelectBall.
        /// </summary>
        public void SetKCDog(GameObject kc)
        {
            kcDog = kc;
            ChangeDogSkin(-1);
        }
        /// <summary>
        /// Plays act once on track 0 by default and subscribes ac, which returns the animation to a
        /// looping daiji when a run completes; with no dog set it does nothing.
        /// </summary>
        public void PlayKCDog(string act = "daiji", bool isLoop = false)
        {
            if (kcDog == null)
            {
                return;
            }
            kcDog.transform.GetChild(0).GetComponent<SkeletonAnimation>().state.SetAnimation(0, act, isLoop);
            kcDog.transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationState.Complete += ac;
        }
        /// <summary>
        /// Switches back to the looping daiji and unsubscribes itself, so one PlayKCDog call gives
        /// one return.
        /// </summary>
        void ac(TrackEntry trackEntry)
        {
            if (kcDog != null)
            {
                kcDog.transform.GetChild(0).GetComponent<SkeletonAnimation>().state.SetAnimation(0, "daiji", true);
                kcDog.transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationState.Complete -= ac;
            }
        }
        /// <summary>
        /// Reads the role record's Energy, not this class's Energy field.
        /// </summary>
        public int GetCurrentEnergy() {
            return UnitySDKManager.Instance.GameRecord.Role.Energy;
        }

        /// <summary>
        /// Big adds 30, small 1 and middle 6; full sets 30; the two-hour item sets the unlimited
        /// time to now plus 3600 seconds. Silver coin and any other type leave energy alone, but
        /// SaveData still runs.
        /// </summary>
        public void UseItemSetEnergy(ItemType itemType) {
            RoleSetting role = UnitySDKManager.Instance.GameRecord.Role;
            switch (itemType) {
                case ItemType.ENERGY_BIG:
                    role.Energy += 30;
                    break;
                case ItemType.ENERGY_SMALL:
                    role.Energy += 1;
                    break;
                case ItemType.ENERGY_MIDDLE:
                    role.Energy += 6;
                    break;
                case ItemType.ENERGY_FULL:
                    role.Energy = 30;
                    break;
                case ItemType.ENERGY_FULL_2HOUR:
                    EnergyInfinityTime = ManagerMediator.SystemTimeManager.ServerTime / 1000 + 3600;
                    break;
                case ItemType.SILVERCOIN:
                    break;
            }
            SaveData();
        }

        public void SetTiLi(int changeCount)
        {
            // Spending only happens right after a passed level, and the next line after the cap
            // clears LastLevelIsPass, so one pass allows one deduction; gains are always applied.
            if (!LastLevelIsPass && changeCount < 0)
            {
                return;
            }

            // Capped at MaxTiLiCount with no lower bound.
            TiLi = Math.Min(TiLi + changeCount, MaxTiLiCount);

            if (changeCount < 0)
            {
                LastLevelIsPass = false;
            }
            if (TiLi >= MaxTiLiCount)
            {
                RecoverTiLiEndTime = 0;
            }
            else
            {
                // A running refill is shifted by the points changed, later for spending and
                // earlier for gaining, and never set past a full refill counted from now. Example:
                // 300 s per point, max 5, TiLi 5 at time T, spend 1: no refill runs, so the end
                // becomes T + 300,000. Spend 1 more at T + 100,000: the shifted end is T +
                // 600,000, below the cap of T + 700,000, so it stays.
                if (RecoverTiLiEndTime > 0)
                {
                    long endTime = RecoverTiLiEndTime - changeCount * EveryoneTiLiRecoverTime * 1000L;
                    long fullRefillTime = ManagerMediator.SystemTimeManager.ServerTime + (MaxTiLiCount - TiLi) * EveryoneTiLiRecoverTime * 1000L;
                    if (endTime > fullRefillTime)
                    {
                        endTime = fullRefillTime;
                    }
                    RecoverTiLiEndTime = endTime;
                }
                else
                {
                    RecoverTiLiEndTime = ManagerMediator.SystemTimeManager.ServerTime + (MaxTiLiCount - TiLi) * EveryoneTiLiRecoverTime * 1000L;
                }

            }

            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomFillInTheBlankSuccessUIRefreshSignal.Dispatch();
            SaveData();
        }

        /// <summary>
        /// Runs the optional action before saving, so anything it changes is saved.
        /// </summary>
        public void CurrentLevel(Action action)
        {
            if (action != null)
            {
                action();
            }

            SaveData();
        }

        /// <summary>
        /// Draws from [100, MaxLevelCount), since int Random.Range excludes the max, and draws
        /// again until the value differs from the current RandomLevel. Example: MaxLevelCount 300
        /// and RandomLevel 150 retry whenever 150 comes up.
        /// </summary>
        public int GetRandomLevel()
        {
            int value = UnityEngine.Random.Range(100, ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxLevelCount);
            while (value == RandomLevel)
            {
                value = UnityEngine.Random.Range(100, ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxLevelCount);
            }
            RandomLevel = value;
            return RandomLevel;
        }
        #endregion
        #region 冰块总数

        #endregion

        public int kcRightNum;
        public int kcWrongNum;
        #region 公共背景
        public void OpenSkinBG(int skinId)
        {
        }
        #endregion

        #region skin
        /// <summary>
        /// -1 means the selected ball. It loads two textures, _2 for child 0's sprite and _1 for
        /// its first child's sprite. Each sprite is cut from a 215 by 207 rect at the origin with a
        /// centred pivot. The loads are independent, and either may finish first.
        /// </summary>
        public void ChangeDogSkin(int skinId)
        {
            skinId = skinId == -1 ? SelectBall : skinId;
            RSimpleResourceLoader<RTexture2DLoader, Texture2D>.Load("Texture" + "/" + "Zuma" + "/" + "Toad" + skinId + "_2", (ok1, texture) =>
            {
                if (ok1)
                {
                    Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, 215, 207), new Vector2(0.5f, 0.5f));
                    kcDog.transform.GetChild(0).gameObject.transform.GetComponent<SpriteRenderer>().sprite = sprite;
                }
            }, false);
            RSimpleResourceLoader<RTexture2DLoader, Texture2D>.Load("Texture" + "/" + "Zuma" + "/" + "Toad" + skinId + "_1", (ok1, texture) =>
            {
                if (ok1)
                {
                    Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, 215, 207), new Vector2(0.5f, 0.5f));
                    kcDog.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetComponent<SpriteRenderer>().sprite = sprite;
                }
            }, false);

        }

        /// <summary>
        /// 设置背景
        /// </summary>
        /// <param name="bg"></param>
        public void SetCenterBG(GameObject bg)
        {
            centerBG = bg;
        }
        #endregion

        public bool[] SelectItems = new bool[3];

        public Vector3 Z1;
        public Vector3 Z2;
        public LineRenderer _line1;
        public LineRenderer _line2;
        public LineRenderer _line3;

        public GameObject _selectEffect1;
        public GameObject _selectEffect2;
        public GameObject _tipPointEffect1;
        public GameObject _tipPointEffect2;
        public GameObject _boomEffect1;
        public GameObject _boomEffect2;
        public GameObject _waterFly1;
        public GameObject _waterFly2;
        public GameObject _sprayEffect;
        public GameObject _sprayTrail1;
        public GameObject _sprayTrail2;
        public GameObject _clearScreen;

        public int X1, X2, Y1, Y2;
        public int Value1, Value2;
        public bool Select = false;
        public bool isGameOver;

        public Transform trans_Map;
        public GameObject G1;
        public GameObject G2;
        public GameObject G3;
        public GameObject G4;

        public GameObject Maps;

        public int RowNum = 7;
        public int ColumNum = 6;

        public GameObject[,] CurGO;
        public Transform CreatePoint;
        public float XMove = 1.01f;
        public float XBegin = 0.3f;
        public float YBegin = 1.67f;
        public float YMove = 1.01f;

        public List<UnityEngine.Vector3> linePathPoint;
        public bool isCanClick = true;
        public float tipTime = 5;
        public float aniTime = 10;
        public float waterLineY = 5.82f;
        public Camera GameCamera;
        public float curTime = 0;
        public float curAniTime = 0;
        public int totalFruitNum = 0;
        public int boomCount;

        public bool isOpenPauseView = false;

    }

    /// <summary>
    /// Plain container of public fields with no behaviour; IdiomModel keeps instances in IdiomDatas
    /// and CurrentIdiomData.
    /// </summary>
    public class IdiomData
    {
        public int TargetId;
        public int TargetPos;


        public IdiomBallData[] ballData;
        public int columnNumber;
        public int rowNumber;
    }

}
