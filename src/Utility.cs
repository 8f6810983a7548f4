/// <summary>
/// Small lookups of the player's setting and the device.
/// </summary>
public static class Utility
{
	// The game's text language setting.
	public static bool Japanese {
		get { return MainManager.Japanese(false); }
	}

	// The country code of the phone's network or region.
	public static string CountryCodeSim {
		get { return Device.Phone.Country; }
	}
}
