// Stands in for the ad network SDK (Adunion4Unity): every call is logged; no ad is ever ready or shown.
using UnityEngine;

public class Adunion4Unity
{
	public enum IconType
	{
		RIGHT_BOTTOM,
		BOTTOM_LEFT
	}

	static readonly Adunion4Unity instance = new Adunion4Unity();

	public static Adunion4Unity Instance
	{
		get { return instance; }
	}

	public void HiddenVideoIcon()
	{
		Debug.Log("[Adunion4Unity] HiddenVideoIcon");
	}

	public void ShowFullScreenAd(string placementId)
	{
		Debug.Log("[Adunion4Unity] ShowFullScreenAd " + placementId + " -> no ad");
	}

	public void ShowVideoIcon(IconType pos)
	{
		Debug.Log("[Adunion4Unity] ShowVideoIcon " + pos + " -> no ad");
	}

	public void ShowVideoAd(string placementId)
	{
		Debug.Log("[Adunion4Unity] ShowVideoAd " + placementId + " -> no ad");
	}
}
