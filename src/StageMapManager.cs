/// <summary>
/// The map the stage select shows: its stage count per world (stageMax) and number of map scenes
/// (mapMax), from the master data of the current mode.
/// </summary>
public static class StageMapManager
{
	public enum Mode
	{
		Normal,
		Difficult,
	}

	/// <summary>
	/// A row of the master table mst_stage_map; mode is a WorldManager.Mode.
	/// </summary>
	public class StageMap
	{
		public int mode;
		public int stageTotal;
		public int stageMax;
		public int mapMax;
	}

	public static StageSelectManager stageSelectManager;
	public static Mode CurrentMode = Mode.Normal;
	public static bool autoNextStageOpen;

	public static StageMap CurrentStageMap
	{
		get { return GetStageMap(CurrentMode == Mode.Difficult ? WorldManager.Mode.Difficult : WorldManager.Mode.Normal); }
	}

	public static StageMap GetStageMap(WorldManager.Mode mode)
	{
		return SaveData.instance.oRMAccessMst.GetStageMap((int)mode);
	}
}
