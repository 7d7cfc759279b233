// Stands in for the ad network SDK's rewarded-video callback (AdVedioCallBack): calls are logged; a video
// never completes by itself, only the native side's OnVideoComplete would run the stored callback.
using System;
using UnityEngine;

public class AdVedioCallBack
{
	static readonly AdVedioCallBack instance = new AdVedioCallBack();

	Action<string> callback;

	public static AdVedioCallBack Instance
	{
		get { return instance; }
	}

	public void CancelPauseAd()
	{
		Debug.Log("[AdVedioCallBack] CancelPauseAd");
	}

	public void SetCallback(Action<string> cb)
	{
		Debug.Log("[AdVedioCallBack] SetCallback");
		callback = cb;
	}

	// The SDK's entry point for the native side when a rewarded video has been watched to the end.
	public void OnVideoComplete(string placementId)
	{
		Debug.Log("[AdVedioCallBack] OnVideoComplete " + placementId);
		Action<string> cb = callback;
		callback = null;
		if (cb != null) cb(placementId);
	}
}
