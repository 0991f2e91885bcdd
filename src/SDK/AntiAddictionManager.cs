using com.bribevex.Common;

namespace com.bribevex.SDK
{
    /// <summary>
    /// The anti-addiction check of the publishing platform. It needs the platform's account
    /// service, so offline there is nothing to check and Init does nothing.
    /// </summary>
    public class AntiAddictionManager : Singleton<AntiAddictionManager>
    {
        public void Init()
        {
        }
    }
}
