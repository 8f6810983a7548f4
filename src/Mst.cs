// Rows of the master tables that ORMAccessMst builds from Data/master.json.

/// <summary>
/// A level is reached with star stars in total over all stages.
/// </summary>
public class Mst_Level
{
	public int id;
	public int star;
}

public class Mst_Skill
{
	public int id;
	public string name;
}

/// <summary>
/// Coins given for clearing a stage with star stars.
/// </summary>
public class Mst_Stage_Coin
{
	public int id;
	public int star;
	public int coin;
}

/// <summary>
/// No master table holds it: SaveData and UnlockManager only name the type.
/// </summary>
public class Mst_Cat
{
	public int id;
	public int image_id;
}
