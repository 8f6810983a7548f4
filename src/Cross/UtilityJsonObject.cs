namespace Cross
{
	/// <summary>
	/// A server reply carrying one count, e.g. how many times this device has tweeted this type.
	/// </summary>
	public class UtilityJsonObject
	{
		public int count;
	}
}
