/*
 * Two stores share one listener table. SetKv writes an in-memory dictionary, while SetKvPref
 * writes PlayerPrefs and saves at once; both call the key's listeners only when the new value
 * differs from the old. The setting_* and st_* properties pass no key: CallerMemberName makes the
 * property's own name the pref key, and each property supplies its default. A listener must be
 * registered with the same T the key is later written with, since Fire casts the stored delegate
 * to KvListener<T>.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;

/// <summary>
/// The game's key-value store. Listeners fire when a value changes. *Pref values persist in PlayerPrefs; the
/// settings (setting_*) and stats (st_*) are properties over them. og_* are the counters of one mission, kept
/// in memory only. GetKv reads the memory value, else the pref.
/// </summary>
public class GameContext : Singleton<GameContext>
{
	/// <summary>
	/// messages carries the extra arguments given to SetKv; when there are none, listeners get an
	/// empty array.
	/// </summary>
	public delegate void KvListener<T>(string key, T oldValue, T newValue, params object[] messages);

	public static bool SHOW_ADS = true;
	/// <summary>The pref counting the event missions won, for the running event.</summary>
	public static string sEventKey = "st_event_complete";
	public const string TMP_MISSION = "TMP_MISSION";

	public string txt_rate_content = "Do you enjoy the game? Please take a moment to rate it!";
	public string txt_recommend_weapon_title = "SPECIAL OFFER";
	public string txt_recommend_weapon_content = "Get the {0} now with {1} off!";
	public string missionreport_l = "Enemies killed: {0}\nHeadshots: {1}\nExplode kills: {2}\nSniper kills: {3}\nAssault kills: {4}\nPistol kills: {5}\nQuick kills: {6}";
	public string missionreport_r = "Time played: {0}\nMissions completed: {1}\nBucks earned: {2}\nWeapons owned: {3}\nPower-ups used: {4}\nGold spent: {5}\nHighest rating: {6}";

	// Caps of the weapon stats, for the stat bars.
	public int damage_max = 100;
	public int reload_max = 100;
	public int zoom_max = 100;
	public int stability_max = 100;
	public int cart_max = 50;

	/// <summary>Seconds for one unit of energy to come back.</summary>
	public int energy_cd = 300;

	private readonly Dictionary<string, object> kv = new Dictionary<string, object>();
	private readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	public void RegisterKvListener<T>(string key, KvListener<T> listener)
	{
		Delegate d;
		listeners.TryGetValue(key, out d);
		// Combine with a null d yields the listener itself. Registering the same listener twice
		// makes it run twice per change.
		listeners[key] = Delegate.Combine(d, listener);
	}

	public void UnregisterKvListener<T>(string key, KvListener<T> listener)
	{
		Delegate d;
		if (listeners.TryGetValue(key, out d))
		{
			// Remove drops the last matching registration. Removing the only one stores null,
			// which Fire skips.
			listeners[key] = Delegate.Remove(d, listener);
		}
	}

	private void Fire<T>(string key, T oldValue, T newValue, object[] messages)
	{
		Delegate d;
		// Values are compared with object Equals, so writing 5 over 5, or true over true, calls
		// nobody.
		if (!Equals(oldValue, newValue) && listeners.TryGetValue(key, out d) && d != null)
		{
			((KvListener<T>)d)(key, oldValue, newValue, messages ?? new object[0]);
		}
	}

	public T GetKv<T>(string key)
	{
		object v;
		// A memory value is converted with ChangeType, so an int 3 stored by SetKv reads back as
		// 3f through GetKv<float>. A key never set in memory falls back to the pref, or to
		// default(T).
		return kv.TryGetValue(key, out v) ? (T)Convert.ChangeType(v, typeof(T)) : GetKvPref<T>(key);
	}

	public void SetKv<T>(string key, T value, params object[] messages)
	{
		// The old value is read first, so the first SetKv of a key compares against its pref, or
		// against default(T) when there is none.
		T oldValue = GetKv<T>(key);
		kv[key] = value;
		Fire(key, oldValue, value, messages);
	}

	public T GetKvPref<T>(string key, T defaultValue = default(T))
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}
		if (typeof(T) == typeof(string))
		{
			return (T)(object)PlayerPrefs.GetString(key);
		}
		if (typeof(T) == typeof(float))
		{
			return (T)(object)PlayerPrefs.GetFloat(key);
		}
		// Every other type is stored as an int. A bool reads back true for any nonzero value.
		return (T)Convert.ChangeType(PlayerPrefs.GetInt(key), typeof(T));
	}

	public void SetKvPref<T>(string key, T value)
	{
		SetKvPref(key, value, GetKvPref<T>(key));
	}

	private void SetKvPref<T>(string key, T value, T oldValue)
	{
		if (value is string)
		{
			PlayerPrefs.SetString(key, (string)(object)value);
		}
		else if (value is float)
		{
			PlayerPrefs.SetFloat(key, (float)(object)value);
		}
		else
		{
			// Convert.ToInt32 stores true as 1 and false as 0; a long outside the int range throws
			// OverflowException.
			PlayerPrefs.SetInt(key, Convert.ToInt32(value));
		}
		PlayerPrefs.Save();
		Fire(key, oldValue, value, null);
	}

	/// <summary>Sets every og_* counter back to 0, for a new mission.</summary>
	public void ResetOg()
	{
		// Only og_* keys already in kv are reset. The loop walks a copy of the keys because SetKv
		// writes into kv.
		foreach (string key in new List<string>(kv.Keys))
		{
			if (key.StartsWith("og_"))
			{
				// The literal 0 makes T int, so listeners registered as KvListener<int> receive
				// the old value and 0.
				SetKv(key, 0);
			}
		}
	}

	private T Get<T>(T defaultValue, [CallerMemberName] string key = null)
	{
		return GetKvPref(key, defaultValue);
	}

	// The old value handed to the listeners is the property's own default until the pref is first saved.
	private void Set<T>(T value, T defaultValue = default(T), [CallerMemberName] string key = null)
	{
		SetKvPref(key, value, GetKvPref(key, defaultValue));
	}

	public bool setting_music { get { return Get(true); } set { Set(value, true); } }
	public bool setting_sound { get { return Get(true); } set { Set(value, true); } }
	public bool setting_blood { get { return Get(true); } set { Set(value, true); } }
	public bool setting_notify { get { return Get(true); } set { Set(value, true); } }

	/// <summary>
	/// Unlike the st_* properties, this one goes through kv and so lives in memory only. Before its
	/// first set, it reads the pref of the same name, else 0.
	/// </summary>
	public int og_headshot_count { get { return GetKv<int>("og_headshot_count"); } set { SetKv("og_headshot_count", value); } }

	public bool st_first_dailyreward { get { return Get(false); } set { Set(value); } }
	public bool daily_mission_complete { get { return Get(false); } set { Set(value); } }
	/// <summary>
	/// EventPost runs on every set, after the pref is saved, even when the value did not change and
	/// no listener fired.
	/// </summary>
	public int st_vippoint { get { return Get(0); } set { Set(value); DoodleLegion.Instance.EventPost(GameData.Instance.GetCurrentVipInfo()); } }
	public int st_game_day { get { return Get(0); } set { Set(value); } }
	public int st_current_level { get { return Get(0); } set { Set(value); } }
	public int st_mission_complete { get { return Get(0); } set { Set(value); } }
	public int st_bucks_earned { get { return Get(0); } set { Set(value); } }
	public int st_powerup_purchase { get { return Get(0); } set { Set(value); } }
	public int st_weapon_upgrade { get { return Get(0); } set { Set(value); } }
	public int st_enemy_killed_total { get { return Get(0); } set { Set(value); } }
	public int st_headshot_total { get { return Get(0); } set { Set(value); } }
	public int st_explode_killed { get { return Get(0); } set { Set(value); } }
	public int st_sniper_killed { get { return Get(0); } set { Set(value); } }
	public int st_assault_killed { get { return Get(0); } set { Set(value); } }
	public int st_pistol_killed { get { return Get(0); } set { Set(value); } }
	public int st_quick_killed { get { return Get(0); } set { Set(value); } }
	public int st_time_played { get { return Get(0); } set { Set(value); } }
	public int st_weapon_owned { get { return Get(0); } set { Set(value); } }
	public int st_powerup_used { get { return Get(0); } set { Set(value); } }
	public int st_gold_spent { get { return Get(0); } set { Set(value); } }
	public int st_highest_rating { get { return Get(0); } set { Set(value); } }
}
