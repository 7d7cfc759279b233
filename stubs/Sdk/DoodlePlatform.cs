// Stands in for the platform and billing SDK (DoodlePlatform): every call is logged; no ad is ever ready
// or showing, and a purchase answers unpaid and grants nothing.
using UnityEngine;

public static class DoodlePlatform
{
	public const int LAND_BOTTOM = 0;
	public const int LAND_BOTTOM_LEFT = 1;

	public static void Rate(string packageName)
	{
		Debug.Log("[DoodlePlatform] Rate " + packageName);
	}

	public static void HideExitAds()
	{
		Debug.Log("[DoodlePlatform] HideExitAds");
	}

	public static void ShowExitAds()
	{
		Debug.Log("[DoodlePlatform] ShowExitAds -> no ad");
	}

	public static bool IsFullScreenSmallIsReady()
	{
		Debug.Log("[DoodlePlatform] IsFullScreenSmallIsReady -> false");
		return false;
	}

	public static bool IsFullScreenShowing()
	{
		Debug.Log("[DoodlePlatform] IsFullScreenShowing -> false");
		return false;
	}

	public static bool IsFullScreenSmallIsShowing()
	{
		Debug.Log("[DoodlePlatform] IsFullScreenSmallIsShowing -> false");
		return false;
	}

	public static void MoreGames()
	{
		Debug.Log("[DoodlePlatform] MoreGames");
	}

	public static void ShowAds()
	{
		Debug.Log("[DoodlePlatform] ShowAds -> no ad");
	}

	public static void HideAds()
	{
		Debug.Log("[DoodlePlatform] HideAds");
	}

	public static void HideFeatureview()
	{
		Debug.Log("[DoodlePlatform] HideFeatureview");
	}

	public static void ShowFeatureviewRect(int rect)
	{
		Debug.Log("[DoodlePlatform] ShowFeatureviewRect " + rect + " -> no ad");
	}

	public static void Purchase(int productIndex)
	{
		Debug.Log("[DoodlePlatform] Purchase " + productIndex + " -> unpaid");
	}

	public static void ClearNotification()
	{
		Debug.Log("[DoodlePlatform] ClearNotification");
	}
}
