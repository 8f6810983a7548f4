// Stand-in for the phone's local notifications (not a real device).
using System.Collections.Generic;
using UnityEngine;

namespace Device
{
	/// <summary>
	/// Nothing is ever shown; scheduled notifications wait in Scheduled until cancelled.
	/// </summary>
	public static class Notifications
	{
		public class Entry
		{
			public int Id;
			public string Text;
			public long DelayMs;
		}

		public static readonly List<Entry> Scheduled = new List<Entry>();

		// One with the same id is replaced, as the phone does.
		public static void Schedule(int id, string text, long delayMs)
		{
			Cancel(id);
			Scheduled.Add(new Entry { Id = id, Text = text, DelayMs = delayMs });
			Debug.Log("Notification " + id + " in " + delayMs + " ms: " + text);
		}

		public static void Cancel(int id)
		{
			Scheduled.RemoveAll(e => e.Id == id);
		}

		public static void CancelAll()
		{
			Scheduled.Clear();
		}
	}
}
