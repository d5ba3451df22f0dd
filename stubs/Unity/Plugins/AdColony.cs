// Stand-in for the AdColony video-ad plug-in: the zones named in Configure become available, and a
// rewarded video (V4VC) shown in one of them finishes at once and reports its reward.
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	public delegate void VideoFinishedDelegate(bool adWasShown);
	public delegate void V4VCResultDelegate(bool success, string name, int amount);
	public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);

	public static VideoFinishedDelegate OnVideoFinished;
	public static V4VCResultDelegate OnV4VCResult;
	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;
	static readonly HashSet<string> zones = new HashSet<string>();

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		zones.Clear();
		foreach (string zone in zoneIds)
		{
			zones.Add(zone);
			if (OnAdAvailabilityChange != null) OnAdAvailabilityChange(true, zone);
		}
	}
	public static bool IsV4VCAvailable(string zoneId) { return zones.Contains(zoneId); }
	public static string StatusForZone(string zoneId) { return zones.Contains(zoneId) ? "active" : "unknown"; }
	public static void OfferV4VC(bool postPopup, string zoneId) { ShowV4VC(postPopup, zoneId); }
	public static void ShowV4VC(bool postPopup, string zoneId)
	{
		Debug.Log("AdColony: rewarded video in zone " + zoneId + " played to the end");
		if (OnVideoFinished != null) OnVideoFinished(true);
		if (OnV4VCResult != null) OnV4VCResult(true, "reward", 1);
	}
}
