using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using jalriNor.Net;

namespace jalriNor.Legion.Routers.Common
{
	/// <summary>
	/// Loads and instantiates prefabs. A path "r://bundle.asset" names an asset in the downloaded
	/// bundle DownloadManager.DIR + bundle + ".assetbundle"; any other path is a Resources path.
	/// A missing prefab, bundle or component gives null.
	/// </summary>
	public static class ResourcesProvider
	{
		public const string BUNDLE_PREFIX = "r://";

		// A bundle file is opened once, as Unity allows one open copy of each bundle.
		private static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

		private static UnityEngine.Object Load(string path)
		{
			if (!path.StartsWith(BUNDLE_PREFIX))
			{
				return Resources.Load(path);
			}

			string bundleAsset = path.Substring(BUNDLE_PREFIX.Length);
			int dot = bundleAsset.IndexOf('.');
			string file = DownloadManager.DIR + bundleAsset.Substring(0, dot) + ".assetbundle";
			AssetBundle bundle;
			if (!bundles.TryGetValue(file, out bundle))
			{
				if (!File.Exists(file))
				{
					return null;
				}
				bundle = AssetBundle.LoadFromFile(file);
				if (bundle == null)
				{
					return null;
				}
				bundles[file] = bundle;
			}
			return bundle.LoadAsset(bundleAsset.Substring(dot + 1));
		}

		public static T Instantiate<T>(string path) where T : UnityEngine.Object
		{
			UnityEngine.Object asset = Load(path);
			if (asset == null)
			{
				return null;
			}
			return UnityEngine.Object.Instantiate(asset) as T;
		}

		public static T InstantiateComponent<T>(string path) where T : Component
		{
			GameObject go = Instantiate<GameObject>(path);
			if (go == null)
			{
				return null;
			}
			return go.GetComponent<T>();
		}

		public static void InstantiateAsync<T>(string path, Action<T> onLoaded) where T : UnityEngine.Object
		{
			onLoaded(Instantiate<T>(path));
		}

		public static void InstantiateCompAsync<T>(string path, Action<T> onLoaded) where T : Component
		{
			onLoaded(InstantiateComponent<T>(path));
		}
	}
}
