// Stand-in for Unity Ads (UnityEngine.Advertisements), not the real engine package.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary>
	/// An ad is always ready; Show plays it and reports it finished on the next frame.
	/// </summary>
	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode = false)
		{
			isInitialized = true;
		}

		public static bool IsReady(string placementId = null)
		{
			return true;
		}

		public static void Show(string placementId = null, ShowOptions showOptions = null)
		{
			Debug.Log("Unity Ads shows " + (placementId ?? "the default placement"));
			if (showOptions != null && showOptions.resultCallback != null)
				new GameObject("Unity Ads video").AddComponent<Video>().resultCallback = showOptions.resultCallback;
		}

		// The video on screen: it ends on the frame after it starts.
		sealed class Video : MonoBehaviour
		{
			internal Action<ShowResult> resultCallback;

			void Update()
			{
				Destroy(gameObject);
				resultCallback(ShowResult.Finished);
			}
		}
	}
}
