/*
 * Checks start-up and screen handling on a fresh GameSession. It covers the main screen's first
 * values, gold that survives a restart, a screen stacked above the main one that closes and is
 * reused when reopened, and Escape requesting a quit.
 */
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.UI;
using UnityEngine;
using Xunit;
using static com.bribevex.Context.UI.OpenUICommand;

namespace Game.Tests
{
    public class StartupTests
    {
        [Fact]
        public void TheGameStartsOnTheMainScreenAndARestartShowsTheSavedPurse()
        {
            GameSession game = GameSession.Start();

            Assert.NotNull(Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.IdiomMain));
            Assert.Contains("IdiomMain/Upper/Energy/Icon/Value  text=\"30\"", game.Screen());
            Assert.Contains("IdiomMain/Lower/MapButton/Text  text=\"第1关\"", game.Screen());

            // Exactly 75 is expected after adding 75, so gold starts at 0 and both the model and
            // the main screen's label must show the restored value.
            Singleton<IdiomModel>.Instance.AddItem((int)ItemType.GOLD, 75);
            game = game.Restart();

            Assert.Equal(75, Singleton<IdiomModel>.Instance.Gold);
            Assert.Contains("IdiomMain/Upper/Gold/Value  text=\"75\"", game.Screen());
        }

        [Fact]
        public void AScreenOpensAboveTheMainScreenClosesAndReopensFromTheCache()
        {
            GameSession game = GameSession.Start();
            UIModel ui = Singleton<UIModel>.Instance;

            GameSession.Open(UIDefine.Name.Help);
            UIView help = ui.GetActiveUI(UIDefine.Name.Help).UIView;
            // The last entry of ActiveUIViews is the topmost screen, so Help must sit above the
            // main screen.
            Assert.Equal(UIDefine.Name.Help, ui.ActiveUIViews[ui.ActiveUIViews.Count - 1].UIName);

            game.Click("UIRoot/HelpCanvas/Help/Frame/Close");
            game.Wait(3f);
            Assert.Null(ui.GetActiveUI(UIDefine.Name.Help));

            GameSession.Open(UIDefine.Name.Help);
            // Reopening must return the same view object, so a closed screen's view is kept and
            // reused rather than rebuilt.
            Assert.Same(help, ui.GetActiveUI(UIDefine.Name.Help).UIView);
        }

        [Fact]
        public void TheBackKeyQuitsTheGame()
        {
            GameSession game = GameSession.Start();

            EngineHost.PressKey(KeyCode.Escape);
            // A tenth of a second of frames lets the key press be handled before the quit flag is
            // read.
            game.Wait(0.1f);

            Assert.True(EngineHost.QuitRequested);
        }

    }
}
