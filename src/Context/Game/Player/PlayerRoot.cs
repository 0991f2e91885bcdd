using com.bribevex.Common;

namespace com.bribevex.Context.Game.Player
{
    /// <summary>
    /// The root of the player context (started by the game's start command).
    /// </summary>
    public class PlayerRoot : ContextRoot<PlayerRoot, PlayerContext>
    {
    }
}
