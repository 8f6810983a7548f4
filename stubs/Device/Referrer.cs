// Stand-in for the phone's install referrer broadcast and device user id (not a real device).
using System;
using UnityEngine;

namespace Device
{
	/// <summary>
	/// The referrer type (-1: none) and the user id live in PlayerPrefs (each Set writes the file).
	/// </summary>
	public static class Referrer
	{
		private const string TypeKey = "InstallReferrerType";
		private const string UserIdKey = "InstallReferrerUserId";

		public static event Action<int> Saved;

		public static int Type {
			get { return PlayerPrefs.GetInt(TypeKey, -1); }
			set { PlayerPrefs.SetInt(TypeKey, value); }
		}

		// Made once on the first read and kept.
		public static string UserId {
			get {
				string id = PlayerPrefs.GetString(UserIdKey, "");
				if (id == "") {
					id = Guid.NewGuid().ToString("N");
					PlayerPrefs.SetString(UserIdKey, id);
				}
				return id;
			}
		}

		// Test hook: the store's referrer broadcast arrives with this type.
		public static void Receive(int type)
		{
			Type = type;
			if (Saved != null) Saved(type);
		}
	}
}
