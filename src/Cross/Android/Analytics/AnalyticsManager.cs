/*
 * Forwards each analytics event unchanged to AnalyticsNetwork.SendEvent.
 */
namespace Cross.Android.Analytics
{
	public static class AnalyticsManager
	{
		public static void SendEvent(string category, string action, string label)
		{
			AnalyticsNetwork.SendEvent(category, action, label);
		}
	}
}
