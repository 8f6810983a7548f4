// Stand-in for the Google Mobile Ads types the game's client interfaces name (not the real SDK).
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
	}

	public class AdRequest
	{
	}
}
