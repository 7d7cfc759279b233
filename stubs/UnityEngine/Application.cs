// Stands in for the Unity engine: Application (paths, level loading, quit) and AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public class YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class Application
	{
		static string persistentPath = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistent");
		static readonly Dictionary<string, int> levelIndex = new Dictionary<string, int>();

		public static string loadedLevelName { get; private set; } = "";
		public static int loadedLevel { get; private set; }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string version { get; } = "1.0";
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(persistentPath);
				return persistentPath;
			}
			set { persistentPath = value; }
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(dataPath, "StreamingAssets"); }
		}

		public static string temporaryCachePath
		{
			get
			{
				string p = Path.Combine(Path.GetTempPath(), "UnityStandIn", "cache");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static void LoadLevel(string name)
		{
			LoadLevelAsync(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.pendingLevel = name;
			Engine.pendingLevelOps.Add(op);
			return op;
		}

		internal static int SetLoadedLevel(string name)
		{
			int index;
			if (!levelIndex.TryGetValue(name, out index))
			{
				index = levelIndex.Count;
				levelIndex[name] = index;
			}
			loadedLevelName = name;
			loadedLevel = index;
			return index;
		}

		public static void Quit()
		{
			Engine.IsQuit = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}
}
