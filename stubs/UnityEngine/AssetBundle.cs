// Stands in for the Unity engine: AssetBundle; a bundle file here is a prefab file that may hold several assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

		// Lines before any "@ name" line form an asset named after the file; "@ name" starts an asset.
		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
				return null;
			string[] lines = File.ReadAllLines(path);
			AssetBundle bundle = new AssetBundle();
			bundle.name = Path.GetFileNameWithoutExtension(path);
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				if (!line.StartsWith("@"))
					bundle.assets[bundle.name] = PrefabFile.Build(bundle.name, lines, i, path);
				break;
			}
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].Trim();
				if (line.StartsWith("@"))
				{
					string assetName = line.Substring(1).Trim();
					bundle.assets[assetName] = PrefabFile.Build(assetName, lines, i + 1, path);
				}
			}
			return bundle;
		}

		AssetBundle()
		{
		}

		GameObject Find(string assetName)
		{
			GameObject go;
			if (assets.TryGetValue(assetName, out go))
				return go;
			foreach (KeyValuePair<string, GameObject> pair in assets)
			{
				if (string.Equals(pair.Key, assetName, StringComparison.OrdinalIgnoreCase))
					return pair.Value;
			}
			return null;
		}

		public Object LoadAsset(string name)
		{
			return Find(name);
		}
	}
}
