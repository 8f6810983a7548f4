using System;

namespace Cross.Android
{
	/// <summary>
	/// The install referrer the store sent (type -1: none yet) and the device's user id.
	/// ReferrerType keeps the last type loaded or received even after ResetType clears the stored one.
	/// </summary>
	public static class InstallReferrer
	{
		private static int referrerType = -1;

		static InstallReferrer()
		{
			Device.Referrer.Saved += type => referrerType = type;
		}

		// Raised with the type when the referrer arrives and has been stored.
		public static event Action<int> SaveEvent {
			add { Device.Referrer.Saved += value; }
			remove { Device.Referrer.Saved -= value; }
		}

		public static int ReferrerType {
			get { return referrerType; }
		}

		public static int LoadType()
		{
			int type = Device.Referrer.Type;
			if (type != -1) referrerType = type;
			return type;
		}

		public static void ResetType()
		{
			Device.Referrer.Type = -1;
		}

		public static string LoadUserId()
		{
			return Device.Referrer.UserId;
		}
	}
}
