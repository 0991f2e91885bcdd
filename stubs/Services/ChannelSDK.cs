// Stand-in for the analytics and channel SDK and Game Center: reports go nowhere, the channel's data request ends at once, the leaderboard shows nothing.
using System.Collections;

namespace com.bribevex.ChannelSDK
{
    public static class AllSDKManager
    {
        public static void InitSDK()
        {
        }

        public static void RewardReport(string action, string place)
        {
        }

        public static void FullScreenReport(string action, string place)
        {
        }

        public static void UseSkinReport(string skin)
        {
        }

        public static void UseTableReport(string table)
        {
        }

        public static void OpenTaskWallReport(string place)
        {
        }

        /// <summary>Opens the partner task wall for the player; there is none here.</summary>
        public static void OpenIBX(object playerId)
        {
        }

        public static void Vibrate()
        {
        }
    }

    public static class ChannelSDKInterfaceGlobal
    {
        /// <summary>Fetches the channel's data; there is nothing to fetch, so the routine ends at once.</summary>
        public static IEnumerator FeiDouGetData()
        {
            yield break;
        }
    }

    public static class IOSGameCenterManager
    {
        public static void ShowLeaderboard()
        {
        }
    }
}

namespace com.bribevex.AllSDK
{
    /// <summary>The all-in-one SDK's settings (the game imports this namespace but calls nothing in it): it is offline.</summary>
    public static class AllSDKConfig
    {
        public static bool IsOnline => false;
    }
}
