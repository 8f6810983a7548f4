using UnityEngine;

namespace Cross.Android.Analytics
{
	/// <summary>
	/// The event a button reports; its owner sends it with AnalyticsManager.SendEvent.
	/// </summary>
	public class AnalyticsButton : MonoBehaviour
	{
		public string category;
		public string action;
		public string label;
	}
}
