/// <summary>
/// Flags of the stage map kept across scene loads.
/// </summary>
public static class StageData
{
	public static bool OldMapFlag;
	public static bool OldMapEventFlag;
	public static bool EndlessEventFlag;
}
