using UnityEngine;

/// <summary>
/// Sorts the device into high or low level by the memory it reports. Low-level devices load
/// only the built-in models and skip effects.
/// </summary>
public static class SysInfoManager
{
	public const int HIGH_MEMORY_MB = 1024;

	public static bool IsSysLevelHigh
	{
		get { return SystemInfo.systemMemorySize > HIGH_MEMORY_MB; }
	}
}
