using UnityEngine;

namespace Cross.Android
{
	public static class TwitterManager
	{
		public static bool IsExistApplication {
			get { return Device.Apps.TwitterInstalled; }
		}

		// When done, callbackMethod is sent to callbackTarget with the result code.
		public static void Tweet(string text, GameObject callbackTarget, string callbackMethod)
		{
			if (!IsExistApplication) return;
			Device.Apps.Share("Twitter", text, callbackTarget, callbackMethod);
		}
	}
}
