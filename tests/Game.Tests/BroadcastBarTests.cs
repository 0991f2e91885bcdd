using System;
using System.Reflection;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.Game;
using com.bribevex.Context.Game.GuangBo;
using com.bribevex.Context.UI;
using UnityEngine;
using Xunit;
using static com.bribevex.Context.UI.OpenUICommand;

namespace Game.Tests
{
    /// <summary>
    /// The broadcast bar: the client_guangbo rows of the default channel (1: 欢迎来到游戏,
    /// 2: 每日签到可领取奖励), each up for five seconds from when the first screen opens.
    /// </summary>
    public class BroadcastBarTests
    {
        private const string Bar = "UIRoot/Prompt/GuangBoColumn";

        [Fact]
        public void WhenTheMainScreenOpensTheBroadcastsPlayInTheBarOneAfterTheOther()
        {
            GameSession game = GameSession.Start();

            Assert.Contains(Bar + "  text=\"欢迎来到游戏\"", game.Screen());

            game.Wait(3f);
            Assert.Contains(Bar + "  text=\"每日签到可领取奖励\"", game.Screen());

            game.Wait(5f);
            Assert.DoesNotContain(Bar, game.Screen());
            Assert.Null(Singleton<GuangBoModel>.Instance.CurrentGuangBo);
        }

        [Fact]
        public void PausingTheAppStopsTheBroadcastsAndResumingPlaysTheNextOne()
        {
            GameSession game = GameSession.Start();
            Assert.Contains(Bar + "  text=\"欢迎来到游戏\"", game.Screen());

            Raise("WhenAppInactive");
            Assert.DoesNotContain(Bar, game.Screen());
            game.Wait(6f);
            Assert.DoesNotContain(Bar, game.Screen());

            Raise("WhenAppActive");
            game.Wait(0.5f);
            Assert.Contains(Bar + "  text=\"每日签到可领取奖励\"", game.Screen());
        }

        [Fact]
        public void ABroadcastPlaysOnceInItsWindowSoALaterScreenShowsNoBar()
        {
            GameSession game = GameSession.Start();
            game.Wait(8f);

            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam { UIName = UIDefine.Name.Help });
            game.Wait(0.5f);

            Assert.NotNull(Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.Help));
            Assert.DoesNotContain(Bar, game.Screen());
        }

        /// <summary>
        /// Raises a GameRoot app event as GameRoot's OnApplicationPause/OnApplicationFocus do on a
        /// phone (they return at once where Application.isMobilePlatform is false, as here).
        /// </summary>
        private static void Raise(string appEvent)
        {
            GameRoot root = ContextRoot<GameRoot, GameContext>.Instance;
            var handler = (Action)typeof(GameRoot).GetField(appEvent, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(root);
            handler();
        }
    }
}
