using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// Calls its zero observers when the clock passes local midnight. The first midnight is set
    /// once the tables have loaded.
    /// </summary>
    public class DailyRefreshTimeManager
    {
        private readonly List<Action> _zeroObservers = new List<Action>();
        private long _nextZeroTime;

        protected virtual SystemTimeManager Clock
        {
            get { return ManagerMediator.SystemTimeManager; }
        }

        public void OnLoadTable()
        {
            _nextZeroTime = NextZeroTime();
        }

        public void AddZeroObserver(Action observer)
        {
            _zeroObservers.Add(observer);
        }

        public void OnHumanLogout()
        {
            _zeroObservers.Clear();
        }

        public void Tick()
        {
            if (_nextZeroTime <= 0 || Clock.ServerTime < _nextZeroTime)
            {
                return;
            }
            _nextZeroTime = NextZeroTime();
            foreach (Action observer in _zeroObservers.ToArray())
            {
                observer();
            }
        }

        private long NextZeroTime()
        {
            DateTime tomorrow = SystemTimeManager.ToLocalDate(Clock.ServerTime).AddDays(1);
            return new DateTimeOffset(tomorrow).ToUnixTimeMilliseconds();
        }
    }

    /// <summary>
    /// The daily refresh on the centre server's clock.
    /// </summary>
    public class CentreServerDailyRefreshTimeManager : DailyRefreshTimeManager
    {
        protected override SystemTimeManager Clock
        {
            get { return CommonManager.Instance.CentreServerSystemTimeManager; }
        }
    }
}
