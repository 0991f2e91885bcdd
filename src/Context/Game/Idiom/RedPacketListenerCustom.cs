using com.bribevex.Context.UI;
using com.bribevex.SDK.RedPacket;

namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// Hands the red-packet service's answers to the game: no packet ends the checks, and a
    /// withdrawal's result is shown as a prompt.
    /// </summary>
    public class RedPacketListenerCustom : IRedPacketListener
    {
        public void OnNoRedPacket()
        {
            Singleton<IdiomModel>.Instance.NoHaveRedPackRequest();
        }

        public void OnCashOutResult(bool success, int money, string message)
        {
            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(message);
        }
    }
}
