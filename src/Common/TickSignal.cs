using strange.extensions.signal.impl;

namespace com.bribevex.Common
{
    /// <summary>
    /// A per-frame tick; its payload is the frame's time in seconds.
    /// </summary>
    public class TickSignal : Signal<float>
    {
    }
}
