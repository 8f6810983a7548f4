using System;
using UnityEngine;

namespace Cross.Android.Ad
{
	/// <summary>
	/// Plays one ad of its adSetting kind; the callback gets whether it was shown to the end.
	/// </summary>
	public class AdController : MonoBehaviour
	{
		public AdSetting adSetting;

		public void Play()
		{
			Play(null);
		}

		public void Play(Action<bool> callback)
		{
			AdNetwork.Show(adSetting.ToString(), callback);
		}
	}
}
