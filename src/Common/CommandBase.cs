using strange.extensions.command.impl;
using com.bribevex.Context.UI;

namespace com.bribevex.Common
{
    /// <summary>
    /// Base of the game's commands: every command can reach the UI model (bound cross-context by
    /// the UI context), as UIMediator carries UISignalManager.
    /// </summary>
    public abstract class CommandBase : Command
    {
        [Inject]
        public UIModel UIModel { get; set; }
    }
}
