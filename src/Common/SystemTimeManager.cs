using System;

namespace com.bribevex.Common
{
    /// <summary>
    /// The game clock in milliseconds: the device's clock at start plus the frame time run since,
    /// so that every timer follows the frames.
    /// </summary>
    public class SystemTimeManager
    {
        private readonly long _startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
        private double _runTimeInSeconds;

        public long ServerTime
        {
            get { return _startTime + (long)(_runTimeInSeconds * 1000); }
        }

        public void Tick(float deltaTimeInSecond)
        {
            _runTimeInSeconds += deltaTimeInSecond;
        }

        public double GetCurrentRunTimeBySeconds()
        {
            return _runTimeInSeconds;
        }

        /// <summary>
        /// Whether the millisecond time falls on the clock's local day.
        /// </summary>
        public bool IsToday(long time)
        {
            return ToLocalDate(time) == ToLocalDate(ServerTime);
        }

        /// <summary>
        /// Whole seconds, rounded up, from now to the millisecond target; negative once it passed.
        /// </summary>
        public int GetCurrentTimeToTargerTime(long targetTime)
        {
            return (int)Math.Ceiling((targetTime - ServerTime) / 1000.0);
        }

        public static DateTime ToLocalDate(long time)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(time).LocalDateTime.Date;
        }
    }

    /// <summary>
    /// The centre server's clock; with no server it runs like the local one.
    /// </summary>
    public class CentreServerSystemTimeManager : SystemTimeManager
    {
    }
}
