namespace com.bribevex.Common
{
    /// <summary>
    /// The game's settings. The values ship with the game as the constants below; the app's own
    /// settings are read through the static AppInfoConfig.
    /// </summary>
    public class ConfigManager
    {
        public ClientConfig ClientConfig { get; } = new ClientConfig();
        public IdiomConstantsConfig IdiomConstantsConfig { get; } = new IdiomConstantsConfig();
        public BrickConstantsConfig BrickConstantsConfig { get; } = new BrickConstantsConfig();
        public GameConstantsConfig GameConstantsConfig { get; } = new GameConstantsConfig();

        /// <summary>
        /// Settings of this build of the app. Times are in seconds.
        /// </summary>
        public static class AppInfoConfig
        {
            /// <summary>
            /// The energy that regenerates up to.
            /// </summary>
            public static int GetAppMaxTiliCount()
            {
                return 30;
            }

            /// <summary>
            /// Seconds to regenerate one energy point.
            /// </summary>
            public static int GetAppTiliTime()
            {
                return 300;
            }

            /// <summary>
            /// Seconds between two checks for a cash red packet.
            /// </summary>
            public static int GetAppRedTime()
            {
                return 120;
            }

            /// <summary>
            /// Seconds on the main screen between two offers of red coins.
            /// </summary>
            public static float GetOpenRedCoinTime()
            {
                return 60f;
            }

            /// <summary>
            /// True in the build under store review, which hides the cash features; this is the
            /// released build.
            /// </summary>
            public static bool IsNextVersion()
            {
                return false;
            }
        }
    }

    public class ClientConfig
    {
        public bool DebugLogInReleaseBuild = false;
    }

    public class IdiomConstantsConfig
    {
        /// <summary>
        /// Levels above this one replay a random level from 100 up to it.
        /// </summary>
        public int MaxLevelCount = 200;
        public int MaxTimesTurntableEveryDay = 10;
        public int LookVideoGetTiLiCount = 10;
    }

    public class BrickConstantsConfig
    {
        /// <summary>
        /// Gold to unlock each table skin and each ball skin, in order, comma separated.
        /// </summary>
        public string UnlockTableCostGold = "0,500,1000,2000,3000,5000";
        public string UnlockBallCostGold = "0,300,600,1000,2000,3000";
        /// <summary>
        /// Bounds of an achievement's cash reward, in hundredths.
        /// </summary>
        public int ACH_REDPACK_MIN = 100;
        public int ACH_REDPACK_MAX = 500;
        /// <summary>
        /// Every this many turntable spins a bonus box of Extra_Box_Reward_Gold gold is given.
        /// </summary>
        public int Extra_Box_Luck_Draw_NUM = 10;
        public int Extra_Box_Reward_Gold = 200;
    }

    public class GameConstantsConfig
    {
        public int PHONE_FRAGMENT_EXCHANGE_MAX_NUM = 100;
        public int RED_PACKET_FRAGMENT_EXCHANGE_MAX_NUM = 100;
        public int PHONE_EVERYDAY_VIDEO_CHANCE_NUM_MAX = 5;
        public int PHONE_EVERYDAY_OPEN_RED_PACKET_NUM = 3;
        public int PHONE_UP_EVERYDAY_GAIN_CHANCE_NUM_MAX = 5;
    }
}
