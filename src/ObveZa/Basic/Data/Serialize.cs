namespace ObveZa.Basic.Data
{
	/// <summary>
	/// Writes what the game keeps in prefs to disk at once. (Inside ObveZa.Basic, Rect and Data
	/// name ObveZa types, so engine types are written in full.)
	/// </summary>
	public static class Serialize
	{
		public static void Commit()
		{
			UnityEngine.PlayerPrefs.Save();
		}
	}
}
