using com.bribevex.Common;

namespace com.bribevex.Context.Game.Activity
{
    /// <summary>
    /// The root of the activity context (started by the game's start command).
    /// </summary>
    public class ActivityRoot : ContextRoot<ActivityRoot, ActivityContext>
    {
    }
}
