// Stand-in for the analytics network behind the game's Cross.Android.Analytics (not a real SDK).
using System.Collections.Generic;
using UnityEngine;

public static class AnalyticsNetwork
{
	// Every event sent, as "category/action/label".
	public static readonly List<string> Events = new List<string>();

	public static void SendEvent(string category, string action, string label)
	{
		string e = category + "/" + action + "/" + label;
		Events.Add(e);
		Debug.Log("Analytics event: " + e);
	}
}
