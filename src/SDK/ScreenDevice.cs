using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Facts about the device's screen.
    /// </summary>
    public class ScreenDevice
    {
        /// <summary>
        /// Screens taller than 2:1 are the ones with a notch or cut-out at the top, which the views
        /// leave room for.
        /// </summary>
        public bool IsNotchInScreen
        {
            get { return Screen.width > 0 && (float)Screen.height / Screen.width > 2f; }
        }
    }
}
