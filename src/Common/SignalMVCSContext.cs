using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// A game context started by the signal TStartSignal. The context maps its bindings in
    /// MapBindings, on creation; it dispatches its start signal itself after base.Start()
    /// (see GameContext), so that every binding is in place when the start command runs.
    /// </summary>
    public abstract class SignalMVCSContext<TStartSignal> : MVCSContext where TStartSignal : Signal
    {
        protected SignalMVCSContext(MonoBehaviour view) : base(view)
        {
        }

        public IInjectionBinder InjectionBinder
        {
            get { return injectionBinder; }
        }

        public ICommandBinder CommandBinder
        {
            get { return commandBinder; }
        }

        public IMediationBinder MediationBinder
        {
            get { return mediationBinder; }
        }

        protected override void mapBindings()
        {
            base.mapBindings();
            MapBindings();
        }

        /// <summary>The context's own bindings.</summary>
        protected virtual void MapBindings()
        {
        }

        /// <summary>
        /// Binds the context's signal manager and model as values shared by every context (views
        /// and commands of any context can be injected with them), and the start signal, one per
        /// context, to the start command.
        /// </summary>
        protected void MapBindings<TSignalManager, TModel, TStartCommand>(TSignalManager signalManager, TModel model)
            where TStartCommand : Command
        {
            InjectionBinder.Bind<TSignalManager>().ToValue(signalManager).CrossContext();
            InjectionBinder.Bind<TModel>().ToValue(model).CrossContext();
            CommandBinder.Bind<TStartSignal>().To<TStartCommand>();
        }
    }
}
