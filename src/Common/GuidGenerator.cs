using System;

namespace com.bribevex.Common
{
    /// <summary>
    /// The source of ids unique to this run; Init stamps the run's start. Nothing offline asks it
    /// for an id yet.
    /// </summary>
    public class GuidGenerator
    {
        private long _stamp;

        public void Init()
        {
            _stamp = DateTimeOffset.Now.ToUnixTimeSeconds();
        }
    }
}
