namespace Cross.Android
{
	/// <summary>
	/// The store's product ids; the names are the ids sent to the store and the server.
	/// </summary>
	public enum BillingProductId
	{
		diamond1,
		diamond2,
		diamond3,
		diamond4,
		diamond5,
		diamond6,
		lifepoint,
		stageunlock,
		continueticket,
		eventcontinueticket,
		itempack,
		cat22,
	}
}
