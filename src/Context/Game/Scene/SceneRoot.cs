using com.bribevex.Common;

namespace com.bribevex.Context.Game.Scene
{
    /// <summary>
    /// The root of the scene context (started by the game's start command).
    /// </summary>
    public class SceneRoot : ContextRoot<SceneRoot, SceneContext>
    {
    }
}
