using System;
using UnityEngine;

namespace jalriNor.Achievements
{
	/// <summary>
	/// A run of daily login rewards, one a calendar day in order; after the last day the run starts again.
	/// Kept in PlayerPrefs: the last rewarded day (DAILY_LAST) and the date it was rewarded (DAILY_DATE).
	/// </summary>
	public abstract class AbsDaily
	{
		public enum DailyState
		{
			Available,
			Rewarded,
			Locked
		}

		/// <summary>Set to show the daily dialog on the main menu.</summary>
		public bool show;

		private readonly int days;

		protected AbsDaily(int days)
		{
			this.days = days;
		}

		private static string Today
		{
			get { return DateTime.Now.ToString("yyyy-MM-dd"); }
		}

		private static bool NewDay
		{
			get { return PlayerPrefs.GetString("DAILY_DATE", string.Empty) != Today; }
		}

		/// <summary>-1 when no day of the current run is rewarded.</summary>
		public int GetLastRewardedDay()
		{
			int last = PlayerPrefs.GetInt("DAILY_LAST", -1);
			return NewDay && last >= days - 1 ? -1 : last;
		}

		public DailyState GetDailyState(int day)
		{
			int last = GetLastRewardedDay();
			if (day <= last)
			{
				return DailyState.Rewarded;
			}
			return day == last + 1 && NewDay ? DailyState.Available : DailyState.Locked;
		}

		public int GetAvailableDayCount()
		{
			return GetLastRewardedDay() + 1 < days && NewDay ? 1 : 0;
		}

		/// <summary>Marks the day rewarded if it is available; the subclass grants the reward.</summary>
		public virtual bool RewardOne(int day)
		{
			if (GetDailyState(day) != DailyState.Available)
			{
				return false;
			}
			PlayerPrefs.SetInt("DAILY_LAST", day);
			PlayerPrefs.SetString("DAILY_DATE", Today);
			PlayerPrefs.Save();
			return true;
		}
	}
}
