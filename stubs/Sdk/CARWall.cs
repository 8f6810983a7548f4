// Stand-in for the CA Reward offer-wall SDK (not the real SDK).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the settings; execute opens and closes the wall at once (rewards come from its server).
/// </summary>
public static class CARWall
{
	public const int GRAVITY_RIGHT = 0;
	public static readonly Dictionary<string, string> Settings = new Dictionary<string, string>();
	public static int Opened;

	public static void setTitle(string title) { Settings["title"] = title; }
	public static void setBackButton(string text) { Settings["backButton"] = text; }
	public static void setButtonGravity(int gravity) { Settings["buttonGravity"] = gravity.ToString(); }
	public static void setBkColor(string color) { Settings["bkColor"] = color; }
	public static void setUserKey(string userKey) { Settings["userKey"] = userKey; }
	public static void setApiKey(string apiKey) { Settings["apiKey"] = apiKey; }
	public static void setAppKey(string appKey) { Settings["appKey"] = appKey; }
	public static void setMediaId(string mediaId) { Settings["mediaId"] = mediaId; }
	public static void setMediaOwnerId(string mediaOwnerId) { Settings["mediaOwnerId"] = mediaOwnerId; }
	public static void setLoadingMsg(string msg) { Settings["loadingMsg"] = msg; }
	public static void setUrl(string url) { Settings["url"] = url; }

	public static void execute()
	{
		Opened++;
		Debug.Log("CAR offer wall opened for user " + Settings.GetValueOrDefault("userKey"));
	}
}
