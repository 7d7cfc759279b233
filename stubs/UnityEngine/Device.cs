// Stands in for the Unity engine: Screen, SystemInfo and LayerMask.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Fixed here; Unity reports the actual screen density.
		/// </summary>
		public static float dpi { get { return 320f; } }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize
		{
			get
			{
				int mb;
				string v = Environment.GetEnvironmentVariable("UNITY_SYSTEM_MEMORY");
				return int.TryParse(v, out mb) ? mb : 4096;
			}
		}
	}

	public struct LayerMask
	{
		static readonly string[] names = new string[32];

		static LayerMask()
		{
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
		}

		// Unknown names get the next free user layer (8..31).
		public static int NameToLayer(string layerName)
		{
			// Unity gives -1 for undefined names.
			lock (names)
			{
				int i = Array.IndexOf(names, layerName);
				if (i >= 0)
					return i;
				for (i = 8; i < 32; i++)
				{
					if (names[i] == null)
					{
						names[i] = layerName;
						return i;
					}
				}
				return -1;
			}
		}
	}
}
