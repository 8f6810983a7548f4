// Rows of the progress tables that ORMAccess reads.

/// <summary>
/// Table data_int: one integer per SaveData.tbl_data_int_index id.
/// </summary>
public class Tbl_Data_Int
{
	public int Id;
	public int Data;
}

/// <summary>
/// Table data_str: one string per SaveData.tbl_data_str_index id.
/// </summary>
public class Tbl_Data_Str
{
	public int Id;
	public string Data;
}

/// <summary>
/// Table user_item: one item (cat or furniture) per category, item_id and identity_no. The
/// collection is returned in the same shape: state01 is the count owned, state02 is 1 while new.
/// </summary>
public class Tbl_User_Item
{
	public int category;
	public int item_id;
	public int identity_no;
	public int use_flag;
	public string name = string.Empty;
	public int state01;
	public int state02;
	public int state03;
	public int state04;
	public int state05;
	public int state06;
	public int state07;
}

/// <summary>
/// Table score.
/// </summary>
public class Tbl_Score
{
	public int id;
	public int score;
}
