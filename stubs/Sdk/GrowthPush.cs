// Stand-in for the GrowthPush analytics SDK (not the real SDK).
using System.Collections.Generic;
using UnityEngine;

public static class GrowthPush
{
	// Every event tracked, in order.
	public static readonly List<string> Events = new List<string>();

	public static void TrackEvent(string name)
	{
		Events.Add(name);
		Debug.Log("GrowthPush event: " + name);
	}
}
