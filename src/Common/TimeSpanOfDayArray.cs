/*
 * A TableDataArray of time-of-day elements, built either from a slot limit for row reading or from
 * an existing element list.
 */
using System.Collections.Generic;
using com.bribevex;

namespace com.bribevex.Common
{
    public class TimeSpanOfDayArray :TableDataArray<TimeSpanOfDayArrayElement>
    {
        public TimeSpanOfDayArray(int maxCount) : base(maxCount)
        {
        }

        public TimeSpanOfDayArray(List<TimeSpanOfDayArrayElement> elements) : base(elements)
        {
        }
    }
}
