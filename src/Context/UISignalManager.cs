using com.bribevex.Common;
using com.bribevex.Context.UI;
using strange.extensions.signal.impl;

namespace com.bribevex.Context
{
    /// <summary>
    /// The UI's signals; the UI context runs OpenUICommand, CloseUICommand and ShowPromptCommand
    /// on them.
    /// </summary>
    public class UISignalManager : Singleton<UISignalManager>
    {
        /// <summary>Opens a screen (or shows it again) with its parameters.</summary>
        public readonly Signal<OpenUICommand.CommandParam> OpenUISignal = new Signal<OpenUICommand.CommandParam>();

        /// <summary>Closes the open screen of that name.</summary>
        public readonly Signal<UIDefine.Name> CloseUISignal = new Signal<UIDefine.Name>();

        /// <summary>Shows a short message over the screens for a moment.</summary>
        public readonly Signal<string> ShowPromptSignal = new Signal<string>();
    }
}
