using System.Collections.Generic;

/// <summary>
/// The current mode, world and stage. Stars per mode live in SaveData's lists (normal in
/// data.stageStars, the others in stageStarsData); in the database a mode's stars are the stage
/// rows of chapter (int)mode: 0 normal, 1 difficult, 2 event.
/// </summary>
public static class WorldManager
{
	public enum Mode
	{
		Normal = 0,
		Difficult = 1,
		Event1 = 2,
		Saturday_Sunday = 3,
		Monday = 4,
		Tuesday = 5,
		Wednesday = 6,
		Thursday = 7,
		Friday = 8,
	}

	public static Mode worldMode = Mode.Normal;
	static Mode prevWorldMode = Mode.Normal;

	/// <summary>
	/// World number per mode; -1 until one is chosen.
	/// </summary>
	static int[] worldNumbers = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1 };
	static int stageNumber = 1;

	/// <summary>
	/// A device whose id is listed here is a debug user (it reports no stars to the server).
	/// </summary>
	public static List<string> debugDeviceIds = new List<string>();
	public static bool DebugUser;

	public static int GetStageNumber()
	{
		return stageNumber;
	}

	public static void SetStageNumber(int number)
	{
		stageNumber = number;
	}

	public static int GetWorldNumber()
	{
		return worldNumbers[(int)worldMode];
	}

	public static void SetWorldNumber(int number)
	{
		worldNumbers[(int)worldMode] = number;
	}

	/// <summary>
	/// Goes to the mode; SetPrevWorld comes back.
	/// </summary>
	public static void SetWorld(Mode mode)
	{
		prevWorldMode = worldMode;
		worldMode = mode;
	}

	public static void SetPrevWorld()
	{
		worldMode = prevWorldMode;
	}

	/// <summary>
	/// Stars of each played stage of the current mode; stage n is index n-1.
	/// </summary>
	public static List<int> GetStageStars()
	{
		return GetStageStars(worldMode);
	}

	public static List<int> GetStageStars(Mode mode)
	{
		var save = SaveData.instance;
		if (save == null) return new List<int>();
		if (mode == Mode.Normal) return save.data.stageStars;
		var stars = save.stageStarsData;
		switch (mode)
		{
			case Mode.Difficult: return stars.difficult;
			case Mode.Event1: return stars.eventStage1;
			case Mode.Saturday_Sunday: return stars.saturday_sunday;
			case Mode.Monday: return stars.monday;
			case Mode.Tuesday: return stars.tuesday;
			case Mode.Wednesday: return stars.wednesday;
			case Mode.Thursday: return stars.thursday;
			default: return stars.friday;
		}
	}

	/// <summary>
	/// Number of played stages of the current mode.
	/// </summary>
	public static int GetStageStarsCount()
	{
		return GetStageStars().Count;
	}

	/// <summary>
	/// Number of stages of the current mode (master data).
	/// </summary>
	public static int GetStageTotal()
	{
		var map = StageMapManager.GetStageMap(worldMode);
		return map != null ? map.stageTotal : 0;
	}

	public static int getStageStarsNum()
	{
		return getStageStarsNum(worldMode);
	}

	public static int getStageStarsNum(Mode mode)
	{
		int total = 0;
		foreach (var star in GetStageStars(mode)) total += star;
		return total;
	}

	/// <summary>
	/// Stars of every mode together.
	/// </summary>
	public static int getStageStarsNumAll()
	{
		int total = 0;
		foreach (Mode mode in System.Enum.GetValues(typeof(Mode))) total += getStageStarsNum(mode);
		return total;
	}

	/// <summary>
	/// Fills every mode's star list from the stage rows of its chapter.
	/// </summary>
	public static void LoadStageData()
	{
		var access = SaveData.instance.oRMAccess;
		foreach (Mode mode in System.Enum.GetValues(typeof(Mode)))
		{
			var stars = GetStageStars(mode);
			stars.Clear();
			stars.AddRange(access.GetStage((int)mode));
		}
	}

	public static void InitDebugDevice()
	{
		DebugUser = debugDeviceIds.Contains(Global.deviceId);
	}
}
