/*
 * Base for game UI mediators, giving each an injected GameModel.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game
{
    public abstract class GameBaseUIMediator : UIMediator
    {
        [Inject]
        public GameModel Model { get; set; }
    }
}
