using System;

namespace jalriNor.Excel
{
    /// <summary>A festival (rows written by SniperGenerator.GenerateFestivalInfo), made of the events in event_ids.</summary>
    public class FestivalInfo
    {
        public string ID;
        public string name;
        public string description;
        public string icon1;
        public string icon2;
        public string event_ids;
        public string package_ids;

        /// <summary>The time left until its last event ends, empty once it has.</summary>
        public string GetTimeStr()
        {
            DateTime end = DateTime.MinValue;
            foreach (EventInfo e in GameData.Instance.SelectAll<EventInfo>())
            {
                if (Array.IndexOf(event_ids.Split(','), e.ID) >= 0 && e.GetEndTime() > end)
                {
                    end = e.GetEndTime();
                }
            }
            TimeSpan left = end - DateTime.Now;
            return left > TimeSpan.Zero ? string.Format("{0}d {1:00}:{2:00}:{3:00}", left.Days, left.Hours, left.Minutes, left.Seconds) : string.Empty;
        }
    }
}
