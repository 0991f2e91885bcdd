/*
 * Carries two flags for a red packet button: animation and refresh.
 */
namespace com.bribevex.Context.Game.Idiom
{
    public class RedPacketButtonParameter
    {
        public bool IsCanPlayRedPacketAnimation;
        public bool IsRefreshButton;
    }
}
