/*
 * Declares the game signals and groups them in one singleton. GameStartSignal is dispatched when
 * the game context starts, and ClickSignal carries a clicked listener. The manager holds command,
 * view and service sub-managers, created once along with it.
 */
using strange.extensions.signal.impl;
using com.bribevex.Common;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game
{
    public class GameStartSignal : Signal
    {

    }

    public class ClickSignal : Signal<EventTriggerListener>
    {

    }

    public class GameSignalManager : Singleton<GameSignalManager>
    {
        public readonly CommandManager CommandSignalManager = new CommandManager();
        public readonly ViewManager ViewSignalManager = new ViewManager();
        public readonly ServiceManager ServiceSignalManager = new ServiceManager();

        public class CommandManager
        {
        }

        /// <summary>
        /// 放置View用的SIGNAL管理
        /// 同时也管理View部分的SIGNALS,
        /// 可以如ClickSignal中一样定义ClickSignal以OPEN不同界面
        /// </summary>
        public class ViewManager
        {

        }

        /// <summary>
        /// 放置ServerService用的SIGNAL管理
        /// </summary>
        public class ServiceManager
        {
            /// <summary>
            /// The field is readonly and created with the manager, so the signal that GameContext
            /// binds to SendCGMessageCommand is the same instance that callers dispatch on.
            /// </summary>
            public readonly Signal<SendCGMessageCommand.CommandParam> SendCGMessageSignal = new Signal<SendCGMessageCommand.CommandParam>();
        }
    }
}
