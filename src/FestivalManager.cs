using System;
using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Excel;

/// <summary>
/// Finds the festival that runs now.
/// </summary>
public class FestivalManager : Singleton<FestivalManager>
{
	/// <summary>
	/// The first festival with an event whose window (time_start plus time hours) holds the present, or null.
	/// </summary>
	public FestivalInfo GetAvailableFestival()
	{
		Dictionary<string, EventInfo> events = new Dictionary<string, EventInfo>();
		foreach (EventInfo eventInfo in GameData.Instance.SelectAll<EventInfo>())
		{
			events[eventInfo.ID] = eventInfo;
		}
		DateTime now = DateTime.Now;
		foreach (FestivalInfo festivalInfo in GameData.Instance.SelectAll<FestivalInfo>())
		{
			foreach (string id in festivalInfo.event_ids.Split(','))
			{
				EventInfo eventInfo;
				if (events.TryGetValue(id, out eventInfo))
				{
					DateTime end = eventInfo.GetEndTime();
					if (now >= end.AddHours(-eventInfo.time) && now < end)
					{
						return festivalInfo;
					}
				}
			}
		}
		return null;
	}
}
