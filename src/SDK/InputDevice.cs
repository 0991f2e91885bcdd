using com.bribevex.Common;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// The player's input: the pointer's position, and the back key, which raises OnEscapeSignal in
    /// the frame it is pressed.
    /// </summary>
    public class InputDevice : Singleton<InputDevice>
    {
        public Signal OnEscapeSignal { get; } = new Signal();

        public void Tick()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnEscapeSignal.Dispatch();
            }
        }

        /// <summary>
        /// The pointer's position in screen pixels.
        /// </summary>
        public Vector3 GetPosition()
        {
            return Input.mousePosition;
        }
    }
}
