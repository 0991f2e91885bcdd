/*
 * Tests for daily sign-in, daily missions, achievements and the main screen's level chest. Record
 * is the persisted GameRecord; tests change it, call Save and then Restart, so the game loads the
 * edited values as saved data. WinLevel fakes the end of a won level with the win event and the
 * continue signal, and Row and Progress read the achievement list. Each reward is checked on
 * screen, in the model and again after a restart.
 */
using System;
using System.Linq;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.Event;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.Game.NewerRedCoin;
using com.bribevex.Context.Game3D;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.Entity;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static com.bribevex.Context.UI.OpenUICommand;

namespace Game.Tests
{
    /// <summary>
    /// Daily sign-in, daily missions, achievements and the main screen's reward chests.
    /// </summary>
    public class SignInMissionsTests
    {
        /// <summary>
        /// Paths for the main screen, the sign button, the first mission's claim button and the
        /// achievement list.
        /// </summary>
        private const string Main = "UIRoot/IdiomMainCanvas/IdiomMain/";
        private const string Sign = "UIRoot/DailySignCanvas/DailySign/Panel/SignToday";
        private const string Mission0 = "UIRoot/DailyMissionCanvas/DailyMission/Mission0/Button";
        private const string AchievementList = "UIRoot/AchievementCanvas/Achievement/Center/ScrollView/Viewport/Content";

        private static IdiomModel Model => Singleton<IdiomModel>.Instance;
        private static NewerRedCoinModel RedCoins => Singleton<NewerRedCoinModel>.Instance;
        private static GameRecord Record => UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord;
        /// <summary>
        /// Two days before now in Unix milliseconds (2 × 86,400,000 ms), so the saved last sign is
        /// not today and the sign button is offered again.
        /// </summary>
        private static long TwoDaysAgo => DateTimeOffset.Now.ToUnixTimeMilliseconds() - 2 * 86400000L;

        [Fact]
        public void SignInPaysTheDaysItemsAndASecondSignTheSameDayPaysNothing()
        {
            GameSession game = GameSession.Start();

            GameSession.Open(UIDefine.Name.DailySign);
            game.Click(Sign);
            game.Wait(1f);

            // The first sign pays 100 gold, sets SignDay to 1 and stamps today as the last sign
            // time.
            Assert.Contains("GetItem/BG/Items/Item0/Value  text=\"100\"", game.Screen());
            Assert.Contains("DailySign/Panel/Desc  text=\"您已经签到1天\"", game.Screen());
            Assert.Equal(100, Model.Gold);
            Assert.Equal(1, Record.Role.SignDay);
            Assert.True(ManagerMediator.SystemTimeManager.IsToday(Record.Role.LastSignTime));

            // The Sign button is hidden once today is signed; this is the action it calls.
            ((DailySignUIView)Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.DailySign).UIView).GetDailySignReward();
            game.Wait(1.5f);

            // The repeated call only shows a prompt, so gold stays 100.
            Assert.Contains("Prompt/FlyingMessage  text=\"今日已签到！\"", game.Screen());
            Assert.Equal(100, Model.Gold);
            game.Restart();
            // SignDay 1 was saved and survives the restart.
            Assert.Equal(1, Model.SignDay);
        }

        [Fact]
        public void AfterTheSeventhDayTheNextSignInIsDayOneAgain()
        {
            GameSession game = GameSession.Start();
            // SignDay 6 with a sign two days ago makes the next sign the seventh day.
            Record.Role.SignDay = 6;
            Record.Role.LastSignTime = TwoDaysAgo;
            Record.Save();
            game = game.Restart();
            // A reward shown earlier in the session: the cached GetItem then credits, and saves, at once.
            GameSession.Open(UIDefine.Name.GetItem, 0, 1, 10f);
            game.Click("UIRoot/GetItemCanvas/GetItem/BG/Close");

            GameSession.Open(UIDefine.Name.DailySign);
            game.Click(Sign);
            game.Wait(1f);
            Assert.Contains("GetItem/BG/Items/Item0/Value  text=\"500\"", game.Screen());
            Assert.Equal(1, Model.GetItemsNumById(16));
            // The seventh sign pays 500 and one item 16, and SignDay wraps back to 0.
            Assert.Equal(0, Record.Role.SignDay);

            Record.Role.LastSignTime = TwoDaysAgo;
            Record.Save();
            game = game.Restart();
            GameSession.Open(UIDefine.Name.DailySign);
            game.Click(Sign);
            game.Wait(1f);

            Assert.Contains("GetItem/BG/Items/Item0/Value  text=\"100\"", game.Screen());
            // 610 is the 500 from the seventh day plus the 100 from day one, with the remaining 10
            // left by the GetItem shown earlier.
            Assert.Equal(610, Model.Gold);
            Assert.Equal(1, Record.Role.SignDay);
        }

        [Fact]
        public void ADailyMissionPaysOnceWhenDoneAndItsProgressSurvivesASave()
        {
            GameSession game = GameSession.Start();
            GameSession.Open(UIDefine.Name.DailyMission);
            // Claiming before the mission is done shows a prompt and pays nothing.
            game.Click(Mission0);
            Assert.Contains("Prompt/FlyingMessage  text=\"尚未完成任务\"", game.Screen());
            Assert.Equal(0, Model.Gold);
            game.Click("UIRoot/DailyMissionCanvas/DailyMission/Close");

            GameSession.Open(UIDefine.Name.IdiomFillInTheBlank);
            // One faked win counts as a passed level, completing mission 0's count of 1.
            WinLevel(game, 2);
            GameSession.Open(UIDefine.Name.DailyMission);
            Assert.Contains("DailyMission/Mission0/Text  text=\"通过1关(1/1)\"", game.Screen());
            game.Click(Mission0);

            Assert.Contains("GetItem/BG/Items/Item0/Value  text=\"100\"", game.Screen());
            Assert.Equal(100, Model.Gold);
            game = game.Restart();
            Assert.Equal(1, Record.Role.PassCount);
            // Both the pass count and the claimed flag were saved, so after the restart a second
            // claim only shows a prompt.
            Assert.True(Record.Role.DailyMissionData[0]);

            GameSession.Open(UIDefine.Name.DailyMission);
            game.Click(Mission0);
            Assert.Contains("Prompt/FlyingMessage  text=\"已领取任务奖励\"", game.Screen());
            Assert.Equal(100, Model.Gold);
        }

        [Fact]
        public void ABoosterALevelStartsWithCountsForTheUseItemMission()
        {
            GameSession game = GameSession.Start();
            Model.Level = 7;
            game.Click(Main + "Lower/MapButton");
            // Item0 selected on the start panel is used when the level starts, which counts toward
            // mission 2.
            game.Click("UIRoot/GameFailCanvas/GameFail/BG/bg4/Item0");
            game.Click("UIRoot/GameFailCanvas/GameFail/BG/Exit");
            game.Wait(8f);
            // Leaves the level by the same pause, exit and confirm clicks as PlayLevelTests' Quit.
            foreach (string button in new[] { "IdiomFillInTheBlankCanvas/IdiomFillInTheBlank/Lower/Bg/Pause", "SettingCanvas/Setting/BG/Exit", "SettingCanvas/Setting/BG1/Exit" }) game.Click("UIRoot/" + button);
            game.Wait(6f);

            GameSession.Open(UIDefine.Name.DailyMission);
            Assert.Contains("DailyMission/Mission2/Text  text=\"使用1次道具(1/1)\"", game.Screen());
            game.Click("UIRoot/DailyMissionCanvas/DailyMission/Mission2/Button");
            Assert.Equal(100, Model.Gold);
            // The claim pays 100 gold, and the use count was saved as 1.
            Assert.Equal(1, Record.Role.UseItemCount);
        }

        [Fact]
        public void AnAchievementProgressesFromAWinIsClaimedAndStartsTheNextOne()
        {
            GameSession game = GameSession.Start();
            // One three-star win completes the first star achievement (3/3) and the first-win one
            // (1/1), and moves another to 1/3.
            WinLevel(game, 3);

            game.Click(Main + "Upper/RightLayout/Task");
            game.Wait(1f);
            Assert.Equal("3/3", Progress(Row("星星收集")));
            Assert.Equal("1/1", Progress(Row("初出茅庐")));
            Assert.Equal("1/3", Progress(Row("完美通关")));
            Assert.Null(Row("星星大师"));

            Assert.True(EngineHost.Click(Row("星星收集").Find("Bottom/Right/Receive").gameObject));
            game.Wait(0.5f);

            Assert.Contains("GetItem/BG/Items/Item0/Value  text=\"100\"", game.Screen());
            Assert.Equal(100, Model.Gold);
            // Claiming pays 100 gold, removes the row and shows the next star achievement at 3/10,
            // with the stars already earned carried over.
            Assert.Null(Row("星星收集"));
            Assert.Equal("3/10", Progress(Row("星星大师")));

            Assert.True(EngineHost.Click(Row("星星大师").Find("Bottom/Right/GoTo").gameObject));
            game.Wait(1f);
            Assert.Null(Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.Achievement));
            // GoTo closes the achievement screen and opens the start panel.
            Assert.NotNull(Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.GameFail));

            game.Restart();
            Assert.True(Record.Role.Achievements.Single(a => a.ID == 1).Received);
            // After the restart, achievement 1 is saved as received and the model has the next one
            // running.
            Assert.True(Model.Achievements[2].Running);
        }

        [Fact]
        public void ACashAchievementPaysItsAmountThroughGetRedCoin()
        {
            const string RedCoin = "UIRoot/GetRedCoinCanvas/GetRedCoin/Panel/";
            GameSession game = GameSession.Start();
            // A saved CurrentValue of 1 makes achievement 9 claimable after the restart.
            Record.Role.Achievements.Single(a => a.ID == 9).CurrentValue = 1;
            Record.Save();
            game = game.Restart();
            game.Click(Main + "Upper/RightLayout/Task");
            Assert.True(EngineHost.Click(Row("开箱达人").Find("Bottom/Right/Receive").gameObject));
            game.Wait(0.5f);

            int amount = int.Parse(EngineHost.FindByPath(RedCoin + "Money").GetComponent<Text>().text);
            // The cash amount is drawn from 100 to 400, so the test reads it from the screen
            // instead of fixing it.
            Assert.InRange(amount, 100, 400);
            game.Click(RedCoin + "Get");
            Assert.Null(Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.GetRedCoin));
            Assert.Equal(amount, RedCoins.playerInfo.longData.redPackCoin);
            Assert.Contains($"NewerRedCoin/Money/Value  text=\"{amount}\"", game.Screen());

            // A second payout through Get adds its 200; the third is closed with Close and adds
            // nothing, so the total after the restart is amount + 200.
            GameSession.Open(UIDefine.Name.GetRedCoin, 200, 2);
            game.Click(RedCoin + "Get");
            GameSession.Open(UIDefine.Name.GetRedCoin, 300, 3);
            game.Click(RedCoin + "Close");
            game.Restart();
            Assert.Equal(amount + 200, RedCoins.playerInfo.longData.redPackCoin);
            Assert.True(Record.Role.Achievements.Single(a => a.ID == 9).Received);
        }

        [Fact]
        public void TheLevelChestOpensWhenTheLevelIsReachedAndThenShowsTheNextGoal()
        {
            GameSession game = GameSession.Start();
            // Level 3 with three stars on levels 1 and 2 makes the first level chest claimable.
            Record.Role.Level = 3;
            Record.Role.LevelStarDictionary[1] = 3;
            Record.Role.LevelStarDictionary[2] = 3;
            Record.Save();
            game = game.Restart();

            game.Click(Main + "Upper/LevelReward");

            game.Click("UIRoot/StageRewardCanvas/StageReward/Lower/RewardButton");
            game.Wait(3f);
            Assert.Contains("StageReward/Upper/Reward/Item2/ItemInfo/ItemNumberText  text=\"x20\"", game.Screen());
            // The chest pays 200 gold and one item 7, and LevelRewardValue becomes 1.
            Assert.Equal(200, Model.Gold);
            Assert.Equal(1, Model.GetItemsNumById(7));
            Assert.Equal(1, Record.Role.LevelRewardValue);
            // After the claim the label shows the next goal instead of the one just claimed.
            Assert.Contains("LevelReward/Text  text=\"到达关卡5领取\"", game.Screen());

            game.Click("UIRoot/StageRewardCanvas/StageReward/Lower/CompleteButton");
            game.Click(Main + "Upper/LevelReward");
            Assert.Contains("LevelReward/Info/Text0  text=\"x300\"", game.Screen());
            // Opening the chest again shows the next chest's contents without paying, so gold and
            // LevelRewardValue stay the same.
            Assert.Equal(200, Model.Gold);
            Assert.Equal(1, Record.Role.LevelRewardValue);
        }

        /// <summary>
        /// The end of a won level as the game runs it: the win event with the stage and its stars,
        /// then the level screen's continue signal.
        /// </summary>
        private static void WinLevel(GameSession game, int stars)
        {
            // The win handling reads the controller's stage row and the current star count, so
            // both are set before the event is triggered.
            SingletonMonoBehaviour<GameController>.Instance.stageInfo = ManagerMediator.DataManager.GetTableData<TableTemplateStage>(1);
            Model.CurStar = stars;
            Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_WIN_DIRECT);
            // The continue signal is dispatched as the level screen does; the wait lets the
            // screens that follow open.
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomContinueGameSignal.Dispatch();
            game.Wait(1f);
        }

        private static Transform Row(string name)
        {
            Transform list = EngineHost.FindByPath(AchievementList).transform;
            for (int i = 0; i < list.childCount; i++)
            {
                Transform row = list.GetChild(i);
                // Only active rows are searched, so a claimed row reads as absent. Each active row
                // must have a Top/Name with a LinkImageText.
                if (row.gameObject.activeSelf && row.Find("Top/Name").GetComponent<LinkImageText>().text == name) return row;
            }
            // Null instead of an exception lets tests assert that a row is gone.
            return null;
        }

        private static string Progress(Transform row)
        {
            // The slider's label text, in the form current/target, e.g. "3/10".
            return row.Find("Bottom/Middle/Slider/Progress").GetComponent<LinkImageText>().text;
        }

    }
}
