// Stands in for the Unity engine: Application (paths, level loading, quit) and AsyncOperation.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AsyncOperation
	{
	}

	public static class Application
	{
		static string persistentPath = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistent");
		static readonly Dictionary<string, int> levelIndex = new Dictionary<string, int>();

		public static string loadedLevelName { get; private set; } = "";

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(persistentPath);
				return persistentPath;
			}
			// Unity's persistentDataPath is read-only. This stub adds a setter, which the host
			// uses to choose the data folder.
			set { persistentPath = value; }
		}

		public static void LoadLevel(string name)
		{
			LoadLevelAsync(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingLevel = name;
			return new AsyncOperation();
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
			return index;
		}

		public static void Quit()
		{
			Engine.IsQuit = true;
		}
	}
}
