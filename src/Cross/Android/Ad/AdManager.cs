namespace Cross.Android.Ad
{
	public static class AdManager
	{
		// Whether the ad network has an ad ready.
		public static bool IsLoaded {
			get { return AdNetwork.IsLoaded; }
		}
	}
}
