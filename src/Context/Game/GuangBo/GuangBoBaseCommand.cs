/*
 * Shared base for the GuangBo commands. It gives each subclass the injected GuangBo model, the
 * signal manager and the IGSService for use in its Execute body.
 */
using com.bribevex.SDK.UI.Message;
using com.bribevex.SDK.UI.Message.FlyingMessage;

namespace com.bribevex.Context.Game.GuangBo
{
    using Common;
    using SDK.UI;

    public abstract class GuangBoBaseCommand : CommandBase
    {
        [Inject]
        public GuangBoModel Model { get; set; }

        [Inject]
        public GuangBoSignalManager SignalManager { get; set; }

        [Inject]
        public IGSService Service { get; set; }
    }
}
