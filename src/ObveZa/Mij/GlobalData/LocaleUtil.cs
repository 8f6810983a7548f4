using UnityEngine;

namespace ObveZa.Mij.GlobalData
{
	public static class LocaleUtil
	{
		// Logs to the native console; here the engine's log.
		public static void printNativeIOS(string message)
		{
			Debug.Log(message);
		}
	}
}
