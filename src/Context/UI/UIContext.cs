using com.bribevex.Common;
using strange.extensions.context.api;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    public class UIStartSignal : Signal
    {
    }

    /// <summary>
    /// The UI context: shares UISignalManager and UIModel with every context and runs the open,
    /// close and prompt commands on the UI signals.
    /// </summary>
    public class UIContext : SignalMVCSContext<UIStartSignal>
    {
        public UIContext(MonoBehaviour view) : base(view)
        {
        }

        public override IContext Start()
        {
            IContext startContext = base.Start();
            InjectionBinder.GetInstance<UIStartSignal>().Dispatch();
            return startContext;
        }

        protected override void MapBindings()
        {
            MapBindings<UISignalManager, UIModel, UIStartCommand>(UISignalManager.Instance, UIModel.Instance);
            CommandBinder.Bind(UISignalManager.Instance.OpenUISignal).To<OpenUICommand>();
            CommandBinder.Bind(UISignalManager.Instance.CloseUISignal).To<CloseUICommand>();
            CommandBinder.Bind(UISignalManager.Instance.ShowPromptSignal).To<ShowPromptCommand>();
        }
    }
}
