/*
 * Base for game UI views, giving each the injected GameSignalManager.
 */
using com.bribevex.Context.UI;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game
{
    public abstract class GameBaseUIView : UIView
    {
        [Inject]
        public GameSignalManager SignalManager { get; set; }
    }
}
