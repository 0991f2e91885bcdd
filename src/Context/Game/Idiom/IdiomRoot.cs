using com.bribevex.Common;

namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// The root of the idiom context, the game's screens (started by the game's start command).
    /// </summary>
    public class IdiomRoot : ContextRoot<IdiomRoot, IdiomContext>
    {
    }
}
