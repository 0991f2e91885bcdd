using System.Collections;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    /// <summary>
    /// The game's assets come from the engine's Resources folder, which needs no preparation:
    /// InitAsync finishes at once.
    /// </summary>
    public class ResourceManager : Singleton<ResourceManager>
    {
        public IEnumerator InitAsync()
        {
            yield break;
        }
    }
}
