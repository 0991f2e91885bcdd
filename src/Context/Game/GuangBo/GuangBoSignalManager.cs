using com.bribevex.Common;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.GuangBo
{
    /// <summary>
    /// The broadcast signals; the broadcast context runs GuangBoColumnCommand on
    /// GuangBoColumnSignal.
    /// </summary>
    public class GuangBoSignalManager : Singleton<GuangBoSignalManager>
    {
        /// <summary>Shows a broadcast line (its text) in the column.</summary>
        public readonly Signal<string> GuangBoColumnSignal = new Signal<string>();
    }
}
