using UnityEngine;

namespace Cross.Android
{
	public static class LineManager
	{
		public static bool IsExistApplication {
			get { return Device.Apps.LineInstalled; }
		}

		// When done, callbackMethod is sent to callbackTarget with the result code.
		public static void SendMessage(string text, GameObject callbackTarget, string callbackMethod)
		{
			if (!IsExistApplication) return;
			Device.Apps.Share("LINE", text, callbackTarget, callbackMethod);
		}
	}
}
