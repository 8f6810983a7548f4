namespace Cross
{
	/// <summary>
	/// Which kind of ad an AdController plays; MainManager picks it by index.
	/// </summary>
	public enum AdSetting
	{
		Interstitial = 0,
		Video = 1,
	}
}
