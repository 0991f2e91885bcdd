namespace com.bribevex.Context.Game.GuangBo
{
    public static class GuangBoDefine
    {
        /// <summary>
        /// The channel a broadcast plays on.
        /// </summary>
        public enum GuangBoChannelType
        {
            Default = 1,
        }

        /// <summary>
        /// Seconds a broadcast line holds the column before the next one plays:
        /// GuangBoColumnCommand slides it in over 2 seconds and hides it 3 seconds later.
        /// </summary>
        public const float PlaySeconds = 5f;

        /// <summary>
        /// Separates the start and the end of a time window in GuangBoTimes ("08:00:00-09:30:00").
        /// </summary>
        public const char TimeRangeSeparator = '-';
    }
}
