using com.bribevex.Common;

namespace com.bribevex.Context.Game.GuangBo
{
    /// <summary>
    /// The root of the broadcast context (started by the game's start command).
    /// </summary>
    public class GuangBoRoot : ContextRoot<GuangBoRoot, GuangBoContext>
    {
    }
}
