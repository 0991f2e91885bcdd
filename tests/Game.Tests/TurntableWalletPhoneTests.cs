/*
 * Exercises the turntable, the red-packet wallet and the phone-chip activity from the main and
 * level screens. The turntable tests follow one spin from the click through the daily spin count,
 * the weighted slot the wheel stops on and the GetItem screen that pays it. Further tests cover
 * the batch bonus, the daily reset on restart and at midnight, and the weighted draw on its own.
 * The wallet and phone-chip tests open the level screen and let it settle. They then check what
 * each button changes in the view, the models and the stored data.
 */
using System;
using System.Linq;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.Game.Activity;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.RedPacket;
using UnityEngine;
using Xunit;
using static com.bribevex.Context.UI.OpenUICommand;

namespace Game.Tests
{
    /// <summary>Turntable, red-packet wallet and phone-chip activity.</summary>
    public class TurntableWalletPhoneTests
    {
        /// <summary>
        /// Path of the main screen's turntable button; Wheel, Level, Wallet and Chip are prefixes
        /// of the screens reached from it and from the level screen.
        /// </summary>
        private const string Turntable = "UIRoot/IdiomMainCanvas/IdiomMain/Upper/LeftLayout/TurntableBg/Turntable";
        private const string Wheel = "UIRoot/TurnTableCanvas/TurnTable/Panel/";
        private const string Level = "UIRoot/IdiomFillInTheBlankCanvas/IdiomFillInTheBlank/Upper/";
        private const string Wallet = "UIRoot/RedPacketTiXianCanvas/RedPacketTiXian/Panel/";
        private const string Chip = "UIRoot/ChipMainCanvas/ChipMain/";
        private const string ChipContent = Chip + "Panel/Activity/Viewport/Content/";

        private static IdiomModel Model => Singleton<IdiomModel>.Instance;
        private static UIModel UI => Singleton<UIModel>.Instance;

        [Fact]
        public void ASpinTakesOneFromTheDayStopsOnAWeightedSlotAndGetItemPaysIt()
        {
            GameSession game = GameSession.Start();
            // A seed whose spin pays gold, so the wheel's own gold label must follow.
            UnityEngine.Random.InitState(1);
            // Gold, silver coin and item 7 are recorded before the spin in the order that changed
            // indexes below.
            int[] before = { Model.Gold, Model.SilverCoin, Model.GetItemsNumById(7) };

            game.Click(Turntable);
            game.Click(Wheel + "StartTurn");
            game.Wait(4f);

            // One spin takes the day's count from 10 to 9 and raises the total to 1, and the saved
            // role must match at once, without a restart.
            Assert.Equal(9, Model.RemainTimesTurntable);
            Assert.Equal(1, Model.TurntableTimes);
            Assert.Equal(9, UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.RemainTimesTurntable);
            var view = (TurnTableUIView)UI.GetActiveUI(UIDefine.Name.TurnTable).UIView;
            // The inner roller's z angle gives the slot in 60-degree steps, and C# % keeps the
            // sign, so the +6 and second % 6 fold negatives into 0 to 5. For example, z = 240
            // gives -4, -4 % 6 = -4, +6 = 2, so slot 2 and table row 3.
            int slot = ((int)Math.Round(-view.InnerRoller.transform.localEulerAngles.z / 60f) % 6 + 6) % 6;
            var row = ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(slot + 1);
            Assert.True(row.Weight > 0);
            // GetItem receives the item id as parameter 1 and the count as parameter 2, and both
            // must match the row of the slot the wheel stopped on.
            var paid = UI.GetActiveUI(UIDefine.Name.GetItem).UIView.ShowParams;
            Assert.Equal(row.ItemId, paid.GetParam<int>(1));
            Assert.Equal(row.Count, paid.GetParam<float>(2));
            int[] after = { Model.Gold, Model.SilverCoin, Model.GetItemsNumById(7) };
            // Item 1 is checked against gold, item 17 against silver coin and any other id against
            // item 7; a row with ItemId 17 and Count 50 needs silver coin to rise by exactly 50.
            int changed = row.ItemId == 1 ? 0 : row.ItemId == 17 ? 1 : 2;
            Assert.Equal(before[changed] + (int)row.Count, after[changed]);
            Assert.Contains($"{Wheel}Gold/Value  text=\"{Model.Gold}\"", game.Screen());
        }

        [Fact]
        public void WithNoSpinsLeftTheSpinSaysSoAndGivesNothing()
        {
            GameSession game = GameSession.Start();
            Model.RemainTimesTurntable = 0;

            game.Click(Turntable);
            game.Click(Wheel + "StartTurn");

            // The refusal shows as a flying message at once, before any wait.
            Assert.Contains("UIRoot/Prompt/FlyingMessage  text=\"今日转盘次数已用完\"", game.Screen());
            game.Wait(4f);
            // Even after the wheel's full time, no spin was counted and nothing was paid.
            Assert.Equal(0, Model.TurntableTimes);
            Assert.Null(UI.GetActiveUI(UIDefine.Name.GetItem));
            Assert.Equal(0, Model.Gold);
        }

        [Fact]
        public void TheBonusOfABatchOfSpinsIsClaimedOnceForItsGold()
        {
            GameSession game = GameSession.Start();
            var config = ManagerMediator.ConfigManager.BrickConstantsConfig;
            // One spin short of the batch size, so the spin below completes the batch.
            Model.TurntableTimes = config.Extra_Box_Luck_Draw_NUM - 1;
            game.Click(Turntable);
            game.Click(Wheel + "StartTurn");
            game.Wait(4f);
            // Closing GetItem and reading gold after the spin's own payout leaves only the bonus
            // in the difference checked below.
            game.Click("UIRoot/GetItemCanvas/GetItem/Quit");
            int gold = Model.Gold;

            game.Click(Wheel + "LeiJi/Button/LingQu");

            Assert.Equal(gold + config.Extra_Box_Reward_Gold, Model.Gold);
            Assert.Equal(1, Model.TurntableRewardTimes);
            // After claiming, LingQu hides and UnLingQu shows; the restart then checks that the
            // claim was saved, so LingQu stays hidden.
            Assert.False(EngineHost.FindByPath(Wheel + "LeiJi/Button/LingQu").activeInHierarchy);
            Assert.True(EngineHost.FindByPath(Wheel + "LeiJi/Button/UnLingQu").activeInHierarchy);
            game = game.Restart();
            game.Click(Turntable);
            Assert.False(EngineHost.FindByPath(Wheel + "LeiJi/Button/LingQu").activeInHierarchy);
        }

        [Fact]
        public void ANewDayRestoresTheSpinsAndTheBonus()
        {
            GameSession game = GameSession.Start();
            var record = UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord;
            record.Role.RemainTimesTurntable = 0;
            record.Role.TurntableTimes = 10;
            record.Role.TurntableRewardTimes = 1;
            // 86,400,000 ms is 24 hours, so the last spin is dated one day before the current
            // server time; the record is saved so the restart loads these values.
            record.Role.LastTimeTurntable = ManagerMediator.SystemTimeManager.ServerTime - 86400000L;
            record.Save();

            game = game.Restart();
            Assert.Equal(10, Model.RemainTimesTurntable);
            Assert.Equal(0, Model.TurntableTimes);
            // Reaching the batch size again must make the bonus claimable, which shows
            // TurntableRewardTimes was reset along with the day.
            Model.TurntableTimes = ManagerMediator.ConfigManager.BrickConstantsConfig.Extra_Box_Luck_Draw_NUM;
            game.Click(Turntable);

            Assert.True(EngineHost.FindByPath(Wheel + "LeiJi/Button/LingQu").activeInHierarchy);
        }

        [Fact]
        public void TheSpinsOfTheDayComeBackWhenTheClockPassesMidnight()
        {
            GameSession game = GameSession.Start();
            Model.RemainTimesTurntable = 0;
            Model.TurntableTimes = 10;
            Model.SaveData();
            var clock = ManagerMediator.SystemTimeManager;
            // Advances the clock by the seconds from the current local time to the next local day
            // given by ToLocalDate, plus one; at 23:30 local this is 1801 seconds.
            clock.Tick((float)(SystemTimeManager.ToLocalDate(clock.ServerTime).AddDays(1) - DateTimeOffset.FromUnixTimeMilliseconds(clock.ServerTime).LocalDateTime).TotalSeconds + 1);
            // Half a second of frames lets the day change take effect; both the model and the
            // saved role must be reset with no restart.
            game.Wait(0.5f);

            Assert.Equal(new[] { 10, 0 }, new[] { Model.RemainTimesTurntable, Model.TurntableTimes });
            Assert.Equal(10, UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.RemainTimesTurntable);
            game.Click(Turntable);
            Assert.Contains(Wheel + "TurntableRemainTimes  text=\"10/10\"", game.Screen());
        }

        [Fact]
        public void TheWeightedDrawNeverStopsOnASlotOfNoWeight()
        {
            GameSession.Start();
            // With the generator seeded, 300 draws of GetTurntableIndex, shifted to 1-based row
            // ids, must cover exactly ids 1, 3, 4 and 5.
            UnityEngine.Random.InitState(8);

            var drawn = Enumerable.Range(0, 300).Select(_ => Model.GetTurntableIndex() + 1).Distinct().OrderBy(id => id);

            Assert.Equal(new[] { 1, 3, 4, 5 }, drawn);
        }

        [Fact]
        public void TheWalletShowsTheBalanceAndAWithdrawalOfTheChosenAmountIsRefused()
        {
            GameSession game = GameSession.Start();
            RedPacketManager.Instance.SetPlayerMoney(1.5f);
            GameSession.Open(UIDefine.Name.IdiomFillInTheBlank);
            // The level screen gets 2.5 seconds of frames before its buttons are clicked.
            EngineHost.RunFor(2.5f);

            game.Click(Level + "RedPacket");
            Assert.Contains(Wallet + "CurMoney/Money  text=\"1.5元\"", game.Screen());
            game.Click(Wallet + "TiXianPanel/Moneys/Money2");
            game.Click(Wallet + "TiXianPanel/TiXianBtn");

            var view = (RedPacketTiXianUIView)UI.GetActiveUI(UIDefine.Name.RedPacketTiXian).UIView;
            // Money2 selects 300, and withdrawing it must be answered with the
            // RedPacketManager.CashOutRefused message.
            Assert.Equal(300, view.SelectMoneyNum);
            Assert.Contains("FlyingMessage  text=\"" + RedPacketManager.CashOutRefused + "\"", game.Screen());
            game.Click(Wallet + "CurMoney/TiXian");
            game.Click(Wallet + "Back");
            game.Wait(2f);
            Assert.Null(UI.GetActiveUI(UIDefine.Name.RedPacketTiXian));
        }

        [Fact]
        public void ThePhoneChipScreenIsJoinedToItsActionsAndTheServerAnswersNothing()
        {
            GameSession game = GameSession.Start();
            ActivityModel activity = Singleton<ActivityModel>.Instance;
            GameSession.Open(UIDefine.Name.IdiomFillInTheBlank);
            EngineHost.RunFor(2.5f);

            game.Click(Level + "Phone");
            Assert.NotNull(UI.GetActiveUI(UIDefine.Name.ChipMain));
            game.Click(ChipContent + "DailySign/QianDao");
            // Signing in leaves phoneSignDay at 0, while starting the lottery counts one video and
            // one draw.
            Assert.Equal(0, activity.phoneSignDay);
            game.Click(ChipContent + "Lottery/StartTurn");
            Assert.Equal(1, activity.ShowVideoCount);
            Assert.Equal(1, activity.HaveChouJiangTimes);
            game.Click(ChipContent + "MoreChouJiang/ShiPin/Video");
            // The extra video raises the remaining draws shown on the lottery button to 2.
            Assert.Contains(ChipContent + "Lottery/StartTurn/Value  text=\"剩余抽奖次数：2\"", game.Screen());
            game.Click(Chip + "Panel/PhoneChip/GuiZe");
            // GuiZe shows the GongLue panel inside the same screen, and its Close hides it again.
            Assert.True(EngineHost.FindByPath(Chip + "GongLue").activeInHierarchy);
            game.Click(Chip + "GongLue/Panel/Close");
            Assert.False(EngineHost.FindByPath(Chip + "GongLue").activeInHierarchy);

            game.Click(Chip + "Panel/Close");
            game.Wait(2f);
            Assert.Null(UI.GetActiveUI(UIDefine.Name.ChipMain));
            // After the screen closes, the two counted videos must be in PlayerPrefs under
            // "ActivityModel_1".
            Assert.Contains("\"ShowVideoCount\":2", PlayerPrefs.GetString("ActivityModel_1", ""));
        }
    }
}
