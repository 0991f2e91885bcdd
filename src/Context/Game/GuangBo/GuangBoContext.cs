using com.bribevex.Common;
using strange.extensions.context.api;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoStartSignal : Signal
    {
    }

    /// <summary>
    /// The broadcast context: shares GuangBoSignalManager and GuangBoModel with every context and
    /// shows each broadcast line dispatched on GuangBoColumnSignal in the column.
    /// </summary>
    public class GuangBoContext : SignalMVCSContext<GuangBoStartSignal>
    {
        public GuangBoContext(MonoBehaviour view) : base(view)
        {
        }

        public override IContext Start()
        {
            IContext startContext = base.Start();
            InjectionBinder.GetInstance<GuangBoStartSignal>().Dispatch();
            return startContext;
        }

        protected override void MapBindings()
        {
            MapBindings<GuangBoSignalManager, GuangBoModel, GuangBoStartCommand>(GuangBoSignalManager.Instance, GuangBoModel.Instance);
            CommandBinder.Bind(GuangBoSignalManager.Instance.GuangBoColumnSignal).To<GuangBoColumnCommand>();
        }
    }
}
