// Stand-in for the AppLovin SDK (not the real SDK).
using UnityEngine;

/// <summary>
/// A rewarded video is always ready; showing it sends the reward and hidden events to the listener object.
/// </summary>
public static class AppLovin
{
	private static string listener;

	public static void InitializeSdk()
	{
	}

	public static void LoadRewardedInterstitial()
	{
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
		listener = gameObjectName;
	}

	public static bool IsIncentInterstitialReady()
	{
		return true;
	}

	public static void ShowRewardedInterstitial()
	{
		Debug.Log("AppLovin shows a rewarded video");
		GameObject target = listener == null ? null : GameObject.Find(listener);
		if (target == null) return;
		target.SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO", SendMessageOptions.DontRequireReceiver);
		target.SendMessage("onAppLovinEventReceived", "HIDDENREWARDED", SendMessageOptions.DontRequireReceiver);
	}
}
