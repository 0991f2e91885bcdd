using com.bribevex.Common;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// The root of the red-coin context (started by the game's start command).
    /// </summary>
    public class NewerRedCoinRoot : ContextRoot<NewerRedCoinRoot, NewerRedCoinContext>
    {
    }
}
