// Stand-in for the phone's country setting (not a real device).
using System;
using System.Globalization;

namespace Device
{
	public static class Phone
	{
		/// <summary>
		/// Two-letter country code: GAME_COUNTRY, else the system region.
		/// </summary>
		public static string Country {
			get {
				string country = Environment.GetEnvironmentVariable("GAME_COUNTRY");
				return string.IsNullOrEmpty(country) ? RegionInfo.CurrentRegion.TwoLetterISORegionName : country;
			}
		}
	}
}
