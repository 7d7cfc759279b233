/*
 * Row class for the event sheet; only GetEndTime computes anything.
 */
using System;
using System.Globalization;

namespace jalriNor.Excel
{
    /// <summary>A festival event (rows written by SniperGenerator.GenerateEventInfo); it runs time hours from time_start.</summary>
    public class EventInfo
    {
        public string ID;
        public string name;
        public string description;
        public string icon;
        public int event_type;
        public string event_group;
        public string event_params;
        public string time_start;
        public int time;
        public string condition;
        public string reward_id;
        public int reward_count;

        public DateTime GetEndTime()
        {
            // time_start is parsed with invariant culture and time is added as hours, so time 36
            // ends a day and a half after the start. A null or unparsable time_start throws.
            return DateTime.Parse(time_start, CultureInfo.InvariantCulture).AddHours(time);
        }
    }
}
