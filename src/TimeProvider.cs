using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using jalriNor.Legion;
using jalriNor.Unity;

/// <summary>
/// Background timers on the wall clock (DateTime.Now), kept across runs in PlayerPrefs. A BgTimer event is
/// posted when a timer is set, and once a run when it ends; whoever owns the timer then removes it.
/// </summary>
public class TimeProvider : SingletonScript<TimeProvider>
{
	private const string PREF = "BG_TIMERS";

	public class BgTimer
	{
		public string key;
		public string tag;
		public DateTime end;
		internal bool posted;

		public bool IsDone()
		{
			return DateTime.Now >= end;
		}

		public string GetTimeStr()
		{
			TimeSpan left = IsDone() ? TimeSpan.Zero : end - DateTime.Now;
			return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
		}
	}

	private Dictionary<string, BgTimer> timers;
	private string loadedFrom;

	// Read from the prefs of the current data folder.
	private Dictionary<string, BgTimer> Timers
	{
		get
		{
			if (timers == null || loadedFrom != Application.persistentDataPath)
			{
				loadedFrom = Application.persistentDataPath;
				timers = new Dictionary<string, BgTimer>();
				foreach (string line in PlayerPrefs.GetString(PREF, string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] f = line.Split('\t');
					timers[f[0]] = new BgTimer { key = f[0], end = new DateTime(long.Parse(f[1])), tag = f[2] };
				}
			}
			return timers;
		}
	}

	private void Save()
	{
		StringBuilder sb = new StringBuilder();
		foreach (BgTimer t in Timers.Values)
		{
			sb.Append(t.key).Append('\t').Append(t.end.Ticks).Append('\t').Append(t.tag).Append('\n');
		}
		PlayerPrefs.SetString(PREF, sb.ToString());
		PlayerPrefs.Save();
	}

	public void AddOrUpdateBgTimer(string key, int hours, int minutes, int seconds, string tag)
	{
		// An existing timer is updated in place, so whoever holds it sees the new end.
		BgTimer timer = GetBgTimer(key) ?? new BgTimer { key = key };
		timer.tag = tag;
		timer.end = DateTime.Now + new TimeSpan(hours, minutes, seconds);
		timer.posted = false;
		Timers[key] = timer;
		Save();
		DoodleLegion.Instance.EventPost(timer);
	}

	public BgTimer GetBgTimer(string key)
	{
		BgTimer timer;
		Timers.TryGetValue(key, out timer);
		return timer;
	}

	public void RemoveBgTimer(string key)
	{
		if (Timers.Remove(key))
		{
			Save();
		}
	}

	private void Update()
	{
		foreach (BgTimer timer in new List<BgTimer>(Timers.Values))
		{
			if (!timer.posted && timer.IsDone() && Timers.ContainsKey(timer.key))
			{
				timer.posted = true;
				DoodleLegion.Instance.EventPost(timer);
			}
		}
	}
}
