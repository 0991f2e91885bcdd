using com.bribevex.SDK.UI.Message.FlyingMessage;
using UnityEngine;

namespace com.bribevex.SDK.UI.Message
{
    /// <summary>
    /// Short messages for the player over the screens.
    /// </summary>
    public static class PromptMessage
    {
        public const float ShowSeconds = 2f;

        /// <summary>Shows text under parent for ShowSeconds, floating up.</summary>
        public static FlyingMessageView Show(Transform parent, string text)
        {
            return FlyingMessageView.Create(parent, text, ShowSeconds);
        }
    }
}
