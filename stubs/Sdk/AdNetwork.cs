// Stand-in for the ad network behind the game's Cross.Android.Ad wrappers (not a real SDK).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Always loaded; an ad shows at once and reports a completed view.
/// </summary>
public static class AdNetwork
{
	// The kind of every ad shown, in order.
	public static readonly List<string> Shown = new List<string>();

	public static bool IsLoaded {
		get { return true; }
	}

	public static void Show(string kind, Action<bool> done)
	{
		Shown.Add(kind);
		Debug.Log("Ad shown: " + kind);
		if (done != null) done(true);
	}
}
