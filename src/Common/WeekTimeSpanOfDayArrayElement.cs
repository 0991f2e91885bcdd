/*
 * Reads a weekday number and a time text as one two-cell TableDataArray element. Elements read
 * from a row get IsWeek true. WeekTimeSpanOfDayArray also builds daily elements with IsWeek false.
 */
using System;
using com.bribevex;
using com.bribevex.Common;

namespace com.bribevex.Common
{
    public class WeekTimeSpanOfDayArrayElement : ITableDataArrayElement
    {
        public bool IsWeek=false;
        public int WeekDay;
        public TimeSpan TimeSpan;

        public void MapData(ITableSerializer s, int lineIndex)
        {
            // Set before parsing, so any element read from a row counts as weekly even when its
            // slot turns out blank.
            IsWeek = true;
            var weekTimeSpanStr = String.Empty;
            s.Parse(lineIndex, ref WeekDay );
            s.Parse(lineIndex, ref weekTimeSpanStr );

            // Blank time text makes the element invalid even when a weekday was read.
            if (String.IsNullOrEmpty(weekTimeSpanStr))
            {
                Valid = false;
                return;
            }

            Valid = true;
            
            // Parse throws on bad text; TableDataArray logs it and skips the
            // remaining slots.
            TimeSpan = System.TimeSpan.Parse(weekTimeSpanStr);
        }

        public bool Valid { get; set; }

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            // Skips both the weekday cell and the time cell.
            s.SkipField(lineIndex);
            s.SkipField(lineIndex);
        }
    }
}
