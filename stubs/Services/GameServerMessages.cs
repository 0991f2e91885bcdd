// Stand-in for the game server's messages: requests are sent nowhere and nothing answers.
namespace com.bribevex.Context.Game.Activity
{
    public static class ChipHandleMessage
    {
        /// <summary>Asks the server for a phone-prize draw; it would answer with a GCPhoneDraw.</summary>
        public static void SendPhoneDrawMsg(int level)
        {
        }

        public static void SendPhoneSignMsg(int level)
        {
        }
    }

    /// <summary>The server's answer to a phone-prize draw: the wheel slot (1-based) and the prize count.</summary>
    public class GCPhoneDraw
    {
        public int pos;
        public int rewardNum;
    }
}

namespace com.bribevex.Context.Game.NewerRedCoin
{
    public class NewerRedCoinMessage
    {
        public static NewerRedCoinMessage Instance { get; } = new NewerRedCoinMessage();

        public void SendLegalMoney()
        {
        }
    }
}
