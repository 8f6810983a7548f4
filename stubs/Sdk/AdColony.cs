// Stand-in for the AdColony SDK (not the real SDK).
using System;
using UnityEngine;

/// <summary>
/// Every zone is active and has a V4VC video; showing one reports a completed view with a reward of 1.
/// </summary>
public static class AdColony
{
	public static Action<bool> OnVideoFinished;
	public static Action<bool, string, int> OnV4VCResult;

	public static void Configure(string appVersion, string appId, string[] zoneIds)
	{
		Debug.Log("AdColony configured: " + appId);
	}

	public static string StatusForZone(string zoneId)
	{
		return "active";
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return true;
	}

	public static void ShowV4VC(bool popup, string zoneId)
	{
		Debug.Log("AdColony shows V4VC " + zoneId);
		if (OnV4VCResult != null) OnV4VCResult(true, "Heart", 1);
	}
}
