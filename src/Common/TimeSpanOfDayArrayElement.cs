/*
 * Reads one time-of-day cell as text and converts it with TimeSpan.Parse; a blank cell marks the
 * element invalid.
 */
using System;
using com.bribevex;
using com.bribevex.Common;

namespace com.bribevex.Common
{
    public class TimeSpanOfDayArrayElement : ITableDataArrayElement
    {
        public string TimeStr;
        public TimeSpan TimeSpan;

        public void MapData(ITableSerializer s, int lineIndex)
        {
            // Cleared first, so an element reused by TableDataArray after an invalid slot starts
            // from empty text.
            TimeStr = String.Empty;
            s.Parse(lineIndex, ref TimeStr);
            // On blank text, TimeSpan keeps its previous value and Valid becomes false.
            if (String.IsNullOrEmpty(TimeStr))
            {
                Valid = false;
                return;
            }

            Valid = true;

            // TimeSpan.Parse throws on bad text; TableDataArray logs it and skips the
            // remaining slots.
            TimeSpan = System.TimeSpan.Parse(TimeStr);
        }

        public bool Valid { get; set; }

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            s.SkipField(lineIndex);
        }
    }
}
