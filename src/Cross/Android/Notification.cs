/*
 * Schedules and cancels local notifications through Device.Notifications, which tracks each one by
 * its id. Scheduling passes only the id, the text and the delay on to the phone.
 */
namespace Cross.Android
{
	/// <summary>
	/// Local notifications through the phone.
	/// </summary>
	public static class Notification
	{
		public class Parameter
		{
			public int id;
			public string ticker;
			public string title;
			public string text;

			public Parameter(int id, string ticker, string title, string text, int icon)
			{
				this.id = id;
				this.ticker = ticker;
				this.title = title;
				this.text = text;
			}
		}

		/// <summary>
		/// delayMs is in milliseconds; Program divides the scheduled delay by 1000 to print
		/// seconds.
		/// </summary>
		public static void SetNotificationSchedule(int id, string ticker, string title, string text, long delayMs)
		{
			Device.Notifications.Schedule(id, text, delayMs);
		}

		public static void CancelNotificationAll()
		{
			Device.Notifications.CancelAll();
		}

		public static void CancelNotificationSchedule(int id)
		{
			Device.Notifications.Cancel(id);
		}
	}
}
