/*
 * Game MVCS context: it maps the shared signal manager, model and start command, binds the service
 * as a cross-context singleton, and fires the start signal once base startup has finished.
 */
using UnityEngine;

using strange.extensions.context.impl;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using com.bribevex.Common;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using strange.extensions.context.api;

namespace com.bribevex.Context.Game
{
    public class GameContext : SignalMVCSContext<GameStartSignal>
    {
        public GameContext(MonoBehaviour view) : base(view)
        {

        }

        public override IContext Start()
        {
            IContext startContext = base.Start();
            // Dispatching after base.Start means MapBindings has already run, so the signal
            // reaches the GameStartCommand mapped there.
            InjectionBinder.GetInstance<GameStartSignal>().Dispatch();
            return startContext;
        }
        
        override protected void MapBindings()
        {
            MapBindings<GameSignalManager, GameModel, GameStartCommand>(GameSignalManager.Instance, GameModel.Instance);
            InjectionBinder.Bind<IGSService>().To<GSService>().ToSingleton().CrossContext();
            // Each SendCGMessageSignal dispatch runs a new SendCGMessageCommand with the
            // dispatched parameter object injected as Param.
            CommandBinder.Bind(GameSignalManager.Instance.ServiceSignalManager.SendCGMessageSignal)
                .To<SendCGMessageCommand>();
        }
    }
}
