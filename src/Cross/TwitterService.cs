using System;
using ObveZa.MonoBehaviour.WWW.Json;

namespace Cross
{
	/// <summary>
	/// Tells the server about a tweet; the reply is a UtilityJsonObject holding the tweet count.
	/// </summary>
	public static class TwitterService
	{
		public static JsonOperation Tweet(string deviceId, int type, Action<JsonOperation> success, Action<JsonOperation> failure)
		{
			JsonOperation json = JsonManager.Create(Global.API + "insertUserTweet", success, failure, null,
				"device_id", deviceId,
				"type", type.ToString()
			);
			json.Start();
			return json;
		}
	}
}
