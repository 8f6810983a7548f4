namespace Cross.Android
{
	public static class UserData
	{
		// The phone's two-letter country code.
		public static string CountryCode {
			get { return Device.Phone.Country; }
		}
	}
}
