// Stand-in for the phone's Twitter and LINE apps (not a real device).
using System.Collections.Generic;
using UnityEngine;

namespace Device
{
	/// <summary>
	/// Both apps are installed; a share completes at once and calls the named method back on the
	/// target with Android's OK result code "-1".
	/// </summary>
	public static class Apps
	{
		public const string ResultOk = "-1";

		public static bool TwitterInstalled = true;
		public static bool LineInstalled = true;

		// Every text shared, as "app: text".
		public static readonly List<string> Shared = new List<string>();

		public static void Share(string app, string text, GameObject callbackTarget, string callbackMethod)
		{
			Shared.Add(app + ": " + text);
			Debug.Log("Shared on " + app + ": " + text);
			if (callbackTarget != null && !string.IsNullOrEmpty(callbackMethod)) {
				callbackTarget.SendMessage(callbackMethod, ResultOk, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
