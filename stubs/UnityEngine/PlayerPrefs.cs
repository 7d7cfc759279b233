// Stands in for the Unity engine: PlayerPrefs, kept in <persistentDataPath>/PlayerPrefs.txt ("type<TAB>key<TAB>value" lines).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly object gate = new object();
		static Dictionary<string, KeyValuePair<char, string>> values;
		static string loadedFrom;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, KeyValuePair<char, string>> Values()
		{
			string file = FilePath;
			if (values != null && loadedFrom == file)
				return values;
			values = new Dictionary<string, KeyValuePair<char, string>>();
			loadedFrom = file;
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					string[] parts = line.Split('\t');
					if (parts.Length == 3 && parts[0].Length == 1)
						values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
				}
			}
			return values;
		}

		static void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> pair in values)
				sb.Append(pair.Value.Key).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.Value)).Append('\n');
			File.WriteAllText(loadedFrom, sb.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		static void Set(char type, string key, string value)
		{
			lock (gate)
			{
				Values()[key] = new KeyValuePair<char, string>(type, value);
				// Every change is written to disk at once; Unity keeps changes in memory until
				// Save or application quit.
				Write();
			}
		}

		static string Get(char type, string key)
		{
			lock (gate)
			{
				KeyValuePair<char, string> v;
				return Values().TryGetValue(key, out v) && v.Key == type ? v.Value : null;
			}
		}

		public static void SetInt(string key, int value)
		{
			Set('i', key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v = Get('i', key);
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value)
		{
			Set('f', key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get('f', key);
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetString(string key, string value)
		{
			Set('s', key, value ?? "");
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string v = Get('s', key);
			return v ?? defaultValue;
		}

		public static bool HasKey(string key)
		{
			lock (gate)
				return Values().ContainsKey(key);
		}

		public static void Save()
		{
			lock (gate)
			{
				Values();
				Write();
			}
		}
	}
}
