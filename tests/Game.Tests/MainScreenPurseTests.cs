/*
 * Runs full game sessions through GameSession by opening screens, clicking scene paths, letting
 * time pass and restarting on the same save folder. Each test checks the purse in IdiomModel, in
 * the saved role record and in the screen text. Model, Role and Settings look up the live
 * singletons on each use, so after a restart they read the reloaded state.
 */
using System;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.Entity;
using UnityEngine;
using Xunit;
using static com.bribevex.Context.UI.OpenUICommand;

namespace Game.Tests
{
    /// <summary>
    /// The main screen and the player's purse (energy, coins, daily refresh, sound, video and
    /// bubble rewards).
    /// </summary>
    public class MainScreenPurseTests
    {
        private const string Main = "UIRoot/IdiomMainCanvas/IdiomMain/";

        private static IdiomModel Model => Singleton<IdiomModel>.Instance;
        private static RoleSetting Role => UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role;
        private static SystemSetting Settings => UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.System;
        /// <summary>
        /// The reward multiplier is 2 on Tuesday, Thursday and Saturday by local date and 1
        /// otherwise; a Thursday run expects 200 * 2 = 400 gold.
        /// </summary>
        private static int Rate => DateTime.Now.DayOfWeek == DayOfWeek.Tuesday || DateTime.Now.DayOfWeek == DayOfWeek.Thursday
                                   || DateTime.Now.DayOfWeek == DayOfWeek.Saturday ? 2 : 1;

        [Fact]
        public void VideoRewardsFillThePurseAndARestartKeepsIt()
        {
            GameSession game = GameSession.Start();

            // Video reward types 0, 1 and 2 are claimed once each; together they are expected to
            // give 200 * Rate gold, 400 * Rate silver coins and 15 * Rate energy.
            foreach (int type in new[] { 0, 1, 2 })
            {
                GameSession.Open(UIDefine.Name.VideoForItem, type);
                game.Click("UIRoot/VideoForItemCanvas/VideoForItem/Panel/GetTiLi");
            }
            Assert.Contains(Main + "Upper/Gold/Value  text=\"" + 200 * Rate + "\"", game.Screen());
            Assert.Contains(Main + "Upper/SilverCoin/Value  text=\"" + 400 * Rate + "\"", game.Screen());

            game = game.Restart();

            Assert.Equal(200 * Rate, Role.Gold);
            Assert.Equal(400 * Rate, Role.SilverCoin);
            // Energy starts at 30, so a Saturday run expects 30 + 15 * 2 = 60 after the restart.
            Assert.Equal(30 + 15 * Rate, Role.Energy);
            Assert.Contains(Main + "Upper/SilverCoin/Value  text=\"" + 400 * Rate + "\"", game.Screen());
            Assert.Contains(Main + "Upper/Energy/Icon/Value  text=\"" + (30 + 15 * Rate) + "\"", game.Screen());
        }

        [Fact]
        public void EnergyBelowTheCapGrowsByOneEachPeriodAndIsSaved()
        {
            GameSession game = GameSession.Start();
            Model.AddEnergy(-5);
            game.Wait(100f);
            // The pattern admits 03:19 to 03:21, so frame timing within a second cannot fail the
            // match.
            Assert.Matches("Energy/Time  text=\"03:(19|2[01])\"", game.Screen());

            // 100 seconds plus the period less 99 seconds is one period and a second since the
            // drop, so exactly one energy is added (25 becomes 26) and a fresh countdown shows
            // near 05:00.
            game.Wait(ConfigManager.AppInfoConfig.GetAppTiliTime() - 99f);

            Assert.Contains(Main + "Upper/Energy/Icon/Value  text=\"26\"", game.Screen());
            Assert.Matches("Energy/Time  text=\"0(4:5[89]|5:00)\"", game.Screen());
            game = game.Restart();
            Assert.Equal(26, Role.Energy);
        }

        [Fact]
        public void TheFirstStartOfADayResetsTheDailyCountersOnlyOnce()
        {
            GameSession game = GameSession.Start();
            // Server time is in milliseconds, so this puts the last login one day back; the date
            // string is set to match it.
            long yesterday = ManagerMediator.SystemTimeManager.ServerTime - 24 * 3600 * 1000L;
            Model.LastLoginTime = yesterday;
            Model.LastLoginDate = SystemTimeManager.ToLocalDate(yesterday).ToString();
            Model.LoginDays = 3;
            Model.PassCount = 4;
            Model.UseItemCount = 2;
            Role.DailyMissionData[0] = true;
            Model.SaveData();

            // The first start of the new day must raise the login days from 3 to 4 and clear the
            // pass count, item-use count and daily missions.
            game = game.Restart();

            Assert.Equal(4, Role.LoginDays);
            Assert.Equal(0, Role.PassCount);
            Assert.Equal(0, Role.UseItemCount);
            Assert.DoesNotContain(true, Role.DailyMissionData);

            Model.SetPassCount();
            Model.SetPassCountDailyMissionData(1);
            // A second start on the same day must keep 4 login days and must not clear the pass
            // count or mission set since.
            game = game.Restart();

            Assert.Equal(4, Role.LoginDays);
            Assert.Equal(1, Role.PassCount);
            Assert.True(Role.DailyMissionData[1]);
        }

        [Fact]
        public void SoundButtonsFlipTheSettingsAndARestartKeepsThem()
        {
            GameSession game = GameSession.Start();

            game.Click(Main + "Music");
            game.Click(Main + "SoundEffect");
            Assert.True(EngineHost.FindByPath(Main + "Music/Close").activeSelf);
            // Together with the two main-screen clicks, the settings clicks must leave music off,
            // sound effects on and vibration off, and the restart must restore the matching Close
            // marks.
            game.Click(Main + "Upper/Setting");
            game.Click("UIRoot/IdiomSettingCanvas/IdiomSetting/BG/Sound");
            game.Click("UIRoot/IdiomSettingCanvas/IdiomSetting/BG/Vibration");
            game.Click("UIRoot/IdiomSettingCanvas/IdiomSetting/BG/Continue");
            game.Wait(3f);
            Assert.Null(Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.IdiomSetting));

            game = game.Restart();

            Assert.False(Settings.IsMusicOn);
            Assert.True(Settings.IsSoundEffectOn);
            Assert.False(Settings.IsShakeEffectOn);
            Assert.True(EngineHost.FindByPath(Main + "Music/Close").activeSelf);
            Assert.False(EngineHost.FindByPath(Main + "SoundEffect/Close").activeSelf);
        }

        [Fact]
        public void TheRewardPopupCreditsEachShownPairOnceAndShowsOnlyFilledSlots()
        {
            GameSession game = GameSession.Start();
            const string items = "UIRoot/GetItemCanvas/GetItem/BG/Items/Item";

            // The buy screen's video opens the popup with nothing in it.
            GameSession.Open(UIDefine.Name.GetItem);
            // Opened with no show parameters, the popup hides even its first slot.
            Assert.False(EngineHost.FindByPath(items + "0").activeSelf);
            game.Click("UIRoot/GetItemCanvas/GetItem/BG/Close");
            game.Wait(3f);

            GameSession.Open(UIDefine.Name.IdiomGift);
            // The gift's OK is expected to credit 16 of item 16, 8 of item 7 and 2 of item 15,
            // filling three slots.
            game.Click("UIRoot/IdiomGiftCanvas/IdiomGift/OK");

            Assert.Equal(16, Model.GetItemsNumById(16));
            Assert.Equal(8, Model.GetItemsNumById(7));
            Assert.Equal(2, Model.GetItemsNumById(15));
            for (int i = 0; i < 3; i++) Assert.True(EngineHost.FindByPath(items + i).activeSelf);

            // One gold pair worth 50 is passed after a leading 0, and the popup itself must credit
            // it.
            GameSession.Open(UIDefine.Name.GetItem, 0, (int)ItemType.GOLD, 50f);

            Assert.Equal(50, Role.Gold);
            // Item 16 unchanged shows that reopening the popup did not credit the gift's pairs
            // again.
            Assert.Equal(16, Model.GetItemsNumById(16));
            Assert.True(EngineHost.FindByPath(items + "0").activeSelf);
            Assert.False(EngineHost.FindByPath(items + "1").activeSelf);
            Assert.Contains(items + "0/Value  text=\"50\"", game.Screen());
        }

        [Theory]
        [InlineData("IdiomGold", (int)ItemType.GOLD, 15, 29)]
        [InlineData("IdiomReward", (int)ItemType.ENERGY_SMALL, 1, 1)]
        public void ABubblePaysItsRollOnCloseAndTwiceThatAfterTheVideo(string bubble, int item, int least, int most)
        {
            GameSession game = GameSession.Start();
            const string panel = "UIRoot/IdiomRewardCanvas/IdiomReward/Panel/";
            // Gold bubbles pay into Model.Gold, and other items into the item count by id.
            Func<int> owned = () => item == (int)ItemType.GOLD ? Model.Gold : Model.GetItemsNumById(item);

            // The bubble is switched on directly, so its Reward button can be clicked whatever
            // state it started in.
            EngineHost.FindByPath(Main + bubble).SetActive(true);
            game.Click(Main + bubble + "/Reward");
            // qipaoNum holds the rolled amount: 15 to 29 for gold and exactly 1 for the small
            // energy item.
            int rolled = (int)Model.qipaoNum;
            Assert.InRange(rolled, least, most);
            Assert.Contains(panel + "Icon/num  text=\"x" + rolled + "\"", game.Screen());
            game.Click(panel + "Close");
            Assert.Equal(rolled, owned());

            game.Wait(3f);
            game.Click(Main + bubble + "/Reward");
            int second = (int)Model.qipaoNum;
            game.Click(panel + "Ok");

            // Ok after the video pays the second roll twice; rolls of 20 and then 17 give 20 + 34
            // = 54 gold.
            Assert.Equal(rolled + 2 * second, owned());
            Assert.Null(Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.IdiomReward));
        }

        [Fact]
        public void GetTiLiFillsEnergyAfterTheVideoAndGivesNothingWhenFull()
        {
            GameSession game = GameSession.Start();
            const string panel = "UIRoot/IdiomGetTiLiCanvas/IdiomGetTiLi/Panel/";

            GameSession.Open(UIDefine.Name.IdiomGetTiLi);
            // At full energy the panel reads 已满, and the video neither adds energy nor closes the
            // screen.
            Assert.Contains(panel + "Content  text=\"已满\"", game.Screen());
            game.Click(panel + "GetTiLi/Image");
            Assert.Equal(30, Role.Energy);
            Assert.NotNull(Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.IdiomGetTiLi));
            game.Click(panel + "Back");
            game.Wait(3f);

            // This leaves 8 energy, which the video must fill back to 30 before the screen closes.
            Model.AddEnergy(-22);
            GameSession.Open(UIDefine.Name.IdiomGetTiLi);
            game.Click(panel + "GetTiLi/Image");

            Assert.Equal(30, Role.Energy);
            Assert.Null(Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.IdiomGetTiLi));
        }

    }
}
