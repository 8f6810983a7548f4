using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Starts Unity Ads when its object is activated and shows reward videos.
/// </summary>
public class UnityAdsManager : MonoBehaviour
{
	/// <summary>
	/// Seconds the loading window waits for a video before giving up.
	/// </summary>
	public static float TimeLimit = 5f;

	[SerializeField]
	private string gameId = "YOUR_UNITY_ADS_GAME_ID";

	void Start()
	{
		if (!Advertisement.isInitialized) {
			Advertisement.Initialize(gameId);
		}
	}

	/// <summary>
	/// The callback gets the result; Failed when no video is ready.
	/// </summary>
	public static void Show(Action<ShowResult> callback)
	{
		if (!Advertisement.IsReady()) {
			callback(ShowResult.Failed);
			return;
		}
		Advertisement.Show(null, new ShowOptions { resultCallback = callback });
	}
}
