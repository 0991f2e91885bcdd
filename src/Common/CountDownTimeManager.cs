using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// Named countdowns in whole seconds, timed by the frame time that Tick receives. Each second
    /// the callback gets the seconds left; the last call gets 0 and the countdown ends. Adding a
    /// name again restarts that countdown.
    /// </summary>
    public class CountDownTimeManager
    {
        private class CountDown
        {
            public float Remaining;
            public int LastReported;
            public Action<int> EverySecond;
        }

        private readonly Dictionary<string, CountDown> _countDowns = new Dictionary<string, CountDown>();

        public void AddEveryDelegateToTimeCalc(string name, float seconds, Action<int> everySecond)
        {
            _countDowns[name] = new CountDown
            {
                Remaining = seconds,
                LastReported = (int)Math.Ceiling(seconds),
                EverySecond = everySecond,
            };
        }

        public void RemoveFromTimeCalc(string name)
        {
            _countDowns.Remove(name);
        }

        public void Tick(float deltaTimeInSecond)
        {
            foreach (KeyValuePair<string, CountDown> pair in new List<KeyValuePair<string, CountDown>>(_countDowns))
            {
                CountDown countDown = pair.Value;
                // A callback may have removed or replaced this countdown.
                CountDown current;
                if (!_countDowns.TryGetValue(pair.Key, out current) || current != countDown)
                {
                    continue;
                }
                countDown.Remaining -= deltaTimeInSecond;
                int left = Math.Max(0, (int)Math.Ceiling(countDown.Remaining));
                if (left == countDown.LastReported)
                {
                    continue;
                }
                countDown.LastReported = left;
                if (left == 0)
                {
                    _countDowns.Remove(pair.Key);
                }
                try
                {
                    countDown.EverySecond?.Invoke(left);
                }
                catch (Exception ex)
                {
                    LogManager.LogException(ex);
                }
            }
        }
    }
}
