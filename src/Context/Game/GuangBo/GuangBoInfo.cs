using System;
using System.Globalization;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.GuangBo
{
    /// <summary>
    /// One broadcast of the client_guangbo table in the model's queue, and when it last played.
    /// </summary>
    public class GuangBoInfo
    {
        /// <summary>True for a broadcast the client plays by itself (from its table).</summary>
        public readonly bool IsClient;
        public readonly int TemplateId;
        public readonly bool IsCanControl;

        /// <summary>Local time it last played; MinValue until it plays.</summary>
        public DateTime LastPlayTime = DateTime.MinValue;

        public GuangBoInfo(bool isClient, int templateId, bool isCanControl)
        {
            IsClient = isClient;
            TemplateId = templateId;
            IsCanControl = isCanControl;
        }

        public TableTemplateClientGuangbo Table
        {
            get
            {
                TableTemplateClientGuangbo table;
                TableTemplateClientGuangbo.sClientGuangBoDic.TryGetValue(TemplateId, out table);
                return table;
            }
        }

        public string Content
        {
            get { return Table.Content; }
        }

        /// <summary>
        /// Whether its time has come at the local time now: now lies in one of the row's
        /// GuangBoTimes windows and it has not played since that window opened today. A window is
        /// "HH:mm:ss-HH:mm:ss", or "HH:mm:ss" alone from then to the day's end; a row without
        /// times has the whole day. A row the client does not play by itself never comes.
        /// </summary>
        public bool IsTimeUp(DateTime now)
        {
            var table = Table;
            if (!IsClient || table == null || !table.IsClientGuangBo)
            {
                return false;
            }
            var times = table.GuangBoTimes;
            if (times == null || times.Length == 0)
            {
                return LastPlayTime < now.Date;
            }
            foreach (var time in times)
            {
                TimeSpan start, end;
                if (TryParseWindow(time, out start, out end)
                    && now.TimeOfDay >= start && now.TimeOfDay <= end && LastPlayTime < now.Date + start)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool TryParseWindow(string time, out TimeSpan start, out TimeSpan end)
        {
            end = TimeSpan.FromDays(1);
            var parts = (time ?? "").Split(GuangBoDefine.TimeRangeSeparator);
            return TimeSpan.TryParse(parts[0].Trim(), CultureInfo.InvariantCulture, out start)
                && (parts.Length == 1 || TimeSpan.TryParse(parts[1].Trim(), CultureInfo.InvariantCulture, out end));
        }
    }
}
