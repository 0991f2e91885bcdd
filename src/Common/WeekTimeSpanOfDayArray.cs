/*
 * A TableDataArray of weekday time elements that can be read from a row or built from a
 * TimeSpanOfDayArray.
 */
using System;
using com.bribevex;

namespace com.bribevex.Common
{
    public class WeekTimeSpanOfDayArray : TableDataArray<WeekTimeSpanOfDayArrayElement>
    {
        public WeekTimeSpanOfDayArray(int maxCount) : base(maxCount)
        {
        }

        /// <summary>
        /// Copies each time of day as a valid element with IsWeek false and WeekDay left at 0; the
        /// slot count equals the source's element count.
        /// </summary>
        public WeekTimeSpanOfDayArray(TimeSpanOfDayArray timeSpanOfDayArray) : base(timeSpanOfDayArray.Count)
        {
           
            foreach (TimeSpanOfDayArrayElement element in timeSpanOfDayArray.Elements)
            {
                Elements.Add(new WeekTimeSpanOfDayArrayElement()
                {
                    IsWeek = false,
                    Valid = true,
                    TimeSpan = element.TimeSpan,
                });
            }
        }
    }
}
