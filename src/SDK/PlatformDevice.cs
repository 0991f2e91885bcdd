/*
 * Closes the application on request, logging the request before it quits.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// The host platform's services.
    /// </summary>
    public class PlatformDevice : Singleton<PlatformDevice>
    {
        public void QuitApp()
        {
            // Logged first because Application.Quit is ignored in the editor.
            LogManager.Log("QuitApp");
            Application.Quit();
        }
    }
}
