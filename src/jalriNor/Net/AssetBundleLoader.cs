using System;
using System.Collections.Generic;
using System.IO;
using jalriNor.Cs;

namespace jalriNor.Net
{
	/// <summary>
	/// Knows the bundles from the list shipped with the game (Resources/bundles.txt: tab-separated
	/// name, assetBundleName, md5) and whether each one lies downloaded in DownloadManager.DIR.
	/// A bundle may be named by its name or by its file name.
	/// </summary>
	public class AssetBundleLoader : Singleton<AssetBundleLoader>
	{
		public const string LIST = "bundles.txt";

		private Dictionary<string, AssetBundleData> datas = new Dictionary<string, AssetBundleData>();

		public AssetBundleLoader()
		{
			string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", LIST));
			for (int i = 1; i < lines.Length; i++)
			{
				string[] cells = lines[i].Split('\t');
				if (cells.Length < 3)
				{
					continue;
				}
				AssetBundleData data = new AssetBundleData();
				data.name = cells[0];
				data.assetBundleName = cells[1];
				data.md5 = cells[2];
				datas[data.name] = data;
				datas[data.assetBundleName] = data;
			}
		}

		public AssetBundleData GetAssetBundleData(string name)
		{
			AssetBundleData data;
			if (name != null && datas.TryGetValue(name, out data))
			{
				return data;
			}
			return null;
		}

		public bool Exists(string bundle)
		{
			return GetAssetBundleData(bundle) != null;
		}

		public bool Downloaded(string bundle)
		{
			AssetBundleData data = GetAssetBundleData(bundle);
			return data != null && File.Exists(DownloadManager.DIR + data.assetBundleName);
		}
	}
}
