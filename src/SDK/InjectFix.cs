using com.bribevex.Common;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Applies hot-fix patches before the game starts. This build ships none, so nothing is
    /// patched.
    /// </summary>
    public class InjectFix
    {
        public void Inject()
        {
            LogManager.Log("InjectFix: no patches");
        }
    }
}
