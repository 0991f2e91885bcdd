namespace com.bribevex.Context.Game
{
    /// <summary>
    /// The game-server service, bound cross-context to GSService by GameContext so that every
    /// context's commands share one.
    /// </summary>
    public interface IGSService
    {
    }
}
