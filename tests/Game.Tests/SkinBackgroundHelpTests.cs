/*
 * Drives the skin, background (Table) and help screens through clicks and drags on a running
 * GameSession. It checks three things: the rendered screen text, the live IdiomModel and the saved
 * role record. Each test starts a fresh session and sets gold or level on the model before opening
 * a screen. Several tests end with Restart, so the values asserted afterwards must have come back
 * from the saved record. The Swipe helper sends a press and a release straight to a view's
 * listener, because the background screen is browsed by dragging rather than by buttons.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.Entity;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class SkinBackgroundHelpTests
    {
        /// <summary>
        /// Hierarchy path prefixes for the main, skin and background screens; tests append a child
        /// path such as "Down/Unlock" both to click and to match screen text.
        /// </summary>
        private const string Main = "UIRoot/IdiomMainCanvas/IdiomMain/Upper/";
        private const string Skin = "UIRoot/GeXingHuaCanvas/GeXingHua/Panel/";
        private const string Table = "UIRoot/TableCanvas/Table/Panel/";

        private static IdiomModel Model => Singleton<IdiomModel>.Instance;
        /// <summary>
        /// Reads the role in the saved game record, so an assertion on it checks what was stored,
        /// while Model holds the live values.
        /// </summary>
        private static RoleSetting Role => UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role;

        [Fact]
        public void AQualifyingSkinIsUnlockedAnOwnedOneChosenAndBothSurviveARestart()
        {
            GameSession game = GameSession.Start();
            // Level 5 meets the first skin's condition, which the locked-skin theory below shows
            // as a level-5 target with progress 0/5.
            Model.Level = 5;

            game.Click(Main + "LeftLayout/Skin");
            game.Click(Skin + "Right");
            Assert.Contains("Panel/Up/Title  text=\"小蓝球\"", game.Screen());
            Assert.Contains("点击“免费解锁”领取", game.Screen());
            game.Click(Skin + "Down/Unlock");
            Assert.Contains(1, Model.HaveBall);
            Assert.Equal(1, Model.SelectBall);

            // Going back to skin 0 and pressing Start selects it, so after the restart skin 1 is
            // still owned but the selection is 0 in both record and model.
            game.Click(Skin + "Left");
            game.Click(Skin + "Down/Opened/Start");
            Assert.Null(Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.GeXingHua));
            Assert.Empty(EngineHost.Exceptions);

            game = game.Restart();
            Assert.Contains(1, Role.HaveBall);
            Assert.Equal(0, Role.SelectBall);
            Assert.Equal(0, Model.SelectBall);
        }

        [Fact]
        public void AGoldPricedSkinTakesItsPrice()
        {
            GameSession game = GameSession.Start();
            // 800 gold against the 300 price of the second skin leaves 500, which must appear both
            // in the model and in the saved role.
            Model.AddItem((int)ItemType.GOLD, 800);

            game.Click(Main + "LeftLayout/Skin");
            game.Click(Skin + "Right");
            game.Click(Skin + "Right");
            Assert.Contains("Open/UnLock/Text  text=\"300\"", game.Screen());
            game.Click(Skin + "Down/Open/UnLock");

            Assert.Equal(500, Model.Gold);
            Assert.Equal(500, Role.Gold);
            Assert.Contains(2, Role.HaveBall);
            Assert.Equal(2, Role.SelectBall);
        }

        [Fact]
        public void ABackgroundIsBrowsedBySwipeBoughtWithGoldAndKeptAfterARestart()
        {
            GameSession game = GameSession.Start();
            Model.AddItem((int)ItemType.GOLD, 600);

            game.Click(Main + "RightLayout/BG");
            var view = (TableUIView)Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.Table).UIView;
            // The view's Quit listener serves as the drag area; the three drags, the middle one
            // shorter, must end on background 2, priced at 500.
            Swipe(view.Quit, 100, 700);
            Swipe(view.Quit, 100, 300);
            Assert.Contains("Panel/Up/Title  text=\"蔚蓝海洋\"", game.Screen());
            Swipe(view.Quit, 100, 700);
            Assert.Contains("UnOpen/Title  text=\"使用500金币购买\"", game.Screen());
            game.Click(Table + "Down/Open/UnLock");
            // 600 minus the 500 price leaves 100; the restart below checks that the purchase, the
            // selection of 2 and the balance were all saved.
            Assert.Equal(100, Model.Gold);

            game.Click(Table + "Down/Back");
            Assert.Empty(EngineHost.Exceptions);
            game = game.Restart();
            Assert.Contains(2, Role.HaveTable);
            Assert.Equal(2, Model.SelectTable);
            Assert.Equal(100, Model.Gold);
        }

        [Fact]
        public void TheEntryTipShowsAndAFreeThemeAfterAPricedOneHidesThePrice()
        {
            GameSession game = GameSession.Start();
            Model.AddItem((int)ItemType.GOLD, 2000);

            // The screen is opened directly rather than from the main screen; the entry tip must
            // be visible and the first theme shown is priced at 2000, which the added gold exactly
            // covers.
            GameSession.Open(UIDefine.Name.Table, 4, 0);
            var view = (TableUIView)Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.Table).UIView;
            Assert.True(view.Tips.activeSelf);
            Assert.Contains(Table + "Down/Open/UnLock/Text  text=\"2000\"", game.Screen());
            Swipe(view.Quit, 100, 700);
            // After one drag the shown theme is free, so no path under Down/Open/ may remain in
            // the screen dump, and the free unlock button is active instead.
            Assert.DoesNotContain(Table + "Down/Open/", game.Screen());
            Assert.True(view.UnlockFree.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(1, "到达第5关解锁\\n(0/5)")]
        [InlineData(2, "使用300金币购买")]
        [InlineData(3, "累计登录3天解锁\\n(1/3)")]
        public void ASkinThePlayerDoesNotQualifyForStaysLocked(int index, string tip)
        {
            GameSession game = GameSession.Start();
            // 200 gold falls short of skin 2's 300 price, while skins 1 and 3 show level and
            // login-day conditions whose progress is below the target.
            Model.AddItem((int)ItemType.GOLD, 200);

            game.Click(Main + "LeftLayout/Skin");
            for (int i = 0; i < index; i++) game.Click(Skin + "Right");

            Assert.Contains("UnOpen/Title  text=\"" + tip + "\"", game.Screen());
            // Both unlock buttons must refuse the click, and neither ownership nor gold may
            // change.
            Assert.False(EngineHost.Click(EngineHost.FindByPath(Skin + "Down/Open/UnLock")));
            Assert.False(EngineHost.Click(EngineHost.FindByPath(Skin + "Down/Unlock")));
            Assert.DoesNotContain(index, Role.HaveBall);
            Assert.Equal(200, Model.Gold);
        }

        [Fact]
        public void TheHelpTabsListTheirRowsAndCloseWorks()
        {
            GameSession game = GameSession.Start();
            // Tab paths are formed by appending the tab number, giving ".../Tabbar/Help1" and
            // "Help2".
            const string tabs = "UIRoot/HelpCanvas/Help/Frame/Center/Tabbar/Help";

            game.Click(Main + "What");
            // Each tab holds several groups that number their rows from 0, so two different texts
            // can sit at a "Name/0" path.
            Assert.Contains("Name/0  text=\"玩法\"", game.Screen());
            Assert.Contains("Name/0  text=\"星星\"", game.Screen());

            game.Click(tabs + "1");
            // Switching tabs must replace the previous tab's rows, not add to them.
            Assert.DoesNotContain("玩法", game.Screen());
            Assert.Contains("Name/2  text=\"卡车\"", game.Screen());
            Assert.Contains("Name/0  text=\"飞碟\"", game.Screen());

            game.Click(tabs + "2");
            Assert.DoesNotContain("飞碟", game.Screen());
            Assert.Contains("Name/0  text=\"体力\"", game.Screen());
            Assert.Contains("Name/0  text=\"金币\"", game.Screen());

            game.Click("UIRoot/HelpCanvas/Help/Frame/Close");
            // Three seconds of game time pass before the Help screen is expected to be gone from
            // the active list.
            game.Wait(3f);
            Assert.Null(Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.Help));
            Assert.Empty(EngineHost.Exceptions);
        }

        /// <summary>
        /// Presses the swipe area at one x and lets go at another, as the event system would.
        /// </summary>
        private static void Swipe(com.bribevex.SDK.UI.EventTriggerListener area, float fromX, float toX)
        {
            var data = new PointerEventData(EventSystem.current);
            // The engine pointer is moved and a frame run before each handler call. Code that
            // reads the engine pointer inside the handler then sees fromX on press and toX on
            // release, with y fixed at 960.
            EngineHost.SetPointer(new Vector3(fromX, 960, 0), true);
            EngineHost.RunFrame();
            // The same PointerEventData object is passed to both the press and the release
            // handler.
            area.OnPointerDown(data);
            EngineHost.SetPointer(new Vector3(toX, 960, 0), false);
            EngineHost.RunFrame();
            area.OnPointerUp(data);
            // Half a second of frames runs after the release before the caller checks the screen.
            EngineHost.RunFor(0.5f);
        }
    }
}
