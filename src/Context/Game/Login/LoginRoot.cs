using com.bribevex.Common;

namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// The root of the login context (started by the game's start command).
    /// </summary>
    public class LoginRoot : ContextRoot<LoginRoot, LoginContext>
    {
    }
}
