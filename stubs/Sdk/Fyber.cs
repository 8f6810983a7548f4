// Stand-in for the Fyber (SponsorPay) plugin and its Unity glue (not the real SDK).
using System;
using UnityEngine;

public static class FyberManager
{
	public static SponsorPayPlugin sponsorPayPlugin = new SponsorPayPlugin();

	public static void Initialise()
	{
		Debug.Log("Fyber started");
	}
}

/// <summary>
/// A brand-engage video plays at once and reports that it was watched to the end.
/// </summary>
public class SponsorPayPlugin
{
	public event Action<string> OnBrandEngageResultReceived;

	public void StartBrandEngage()
	{
		Debug.Log("Fyber shows a brand-engage video");
		if (OnBrandEngageResultReceived != null) OnBrandEngageResultReceived("CLOSE_FINISHED");
	}
}
