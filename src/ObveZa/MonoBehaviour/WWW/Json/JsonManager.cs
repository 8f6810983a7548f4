using System;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	/// <summary>
	/// Makes server calls. Key/value strings alternate: key, value, key, value. Nothing is sent
	/// until the caller calls Start on the returned operation.
	/// </summary>
	public static class JsonManager
	{
		public static JsonOperation Create(string url, params string[] keyValues)
		{
			return new JsonOperation(url, null, null, null, keyValues);
		}

		public static JsonOperation Create(string url, Action<JsonOperation> success, params string[] keyValues)
		{
			return new JsonOperation(url, success, null, null, keyValues);
		}

		public static JsonOperation Create(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params string[] keyValues)
		{
			return new JsonOperation(url, success, failure, @finally, keyValues);
		}
	}
}
