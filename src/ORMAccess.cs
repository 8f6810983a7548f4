using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using UnityEngine;
using ZDatabase;

/// <summary>
/// Player progress in user.db: integers and strings by id, stage stars by chapter (0 normal,
/// 1 difficult, 2 event), items, the collection and the score. The file and its tables are ready
/// as soon as the component exists.
/// </summary>
public class ORMAccess : MonoBehaviour
{
	/// <summary>
	/// Sent to the server as int, so keep the numbers.
	/// </summary>
	public enum CategoryType
	{
		Cat = 1,
		Bed = 2,
		Bowl = 3,
		BackGround = 4,
		Toy = 5,
		Ground = 6,
		Food = 7,
		Hurdle = 8,
		Pool = 9,
		Fence = 10,
	}

	public enum UseFlagType
	{
		None = 0,
		Get = 1,
		Cage1 = 2,
	}

	/// <summary>
	/// state05 of an item: 0 means not placed.
	/// </summary>
	public enum State05Type
	{
		NotUse = 0,
		Use = 1,
	}

	public DBManager dbManager { get; private set; }

	const string ItemColumns = "category, item_id, identity_no, use_flag, name, state01, state02, state03, state04, state05, state06, state07";

	public ORMAccess()
	{
		dbManager = new DBManager("user.db");
		dbManager.Execute("CREATE TABLE IF NOT EXISTS data_int (id INTEGER PRIMARY KEY, data INTEGER NOT NULL)");
		dbManager.Execute("CREATE TABLE IF NOT EXISTS data_str (id INTEGER PRIMARY KEY, data TEXT)");
		dbManager.Execute("CREATE TABLE IF NOT EXISTS stage (chapter INTEGER NOT NULL, stage INTEGER NOT NULL, data INTEGER NOT NULL, PRIMARY KEY (chapter, stage))");
		dbManager.Execute("CREATE TABLE IF NOT EXISTS user_item (category INTEGER NOT NULL, item_id INTEGER NOT NULL, identity_no INTEGER NOT NULL, use_flag INTEGER NOT NULL DEFAULT 0, name TEXT NOT NULL DEFAULT '',"
			+ " state01 INTEGER NOT NULL DEFAULT 0, state02 INTEGER NOT NULL DEFAULT 0, state03 INTEGER NOT NULL DEFAULT 0, state04 INTEGER NOT NULL DEFAULT 0,"
			+ " state05 INTEGER NOT NULL DEFAULT 0, state06 INTEGER NOT NULL DEFAULT 0, state07 INTEGER NOT NULL DEFAULT 0, PRIMARY KEY (category, item_id, identity_no))");
		dbManager.Execute("CREATE TABLE IF NOT EXISTS collection (item_id INTEGER PRIMARY KEY, num INTEGER NOT NULL, new_flag INTEGER NOT NULL)");
		dbManager.Execute("CREATE TABLE IF NOT EXISTS score (id INTEGER PRIMARY KEY, score INTEGER NOT NULL)");
	}

	void OnDestroy()
	{
		dbManager.Close();
	}

	// data_int / data_str (sorted by id, as SaveData.Save expects)
	public List<Tbl_Data_Int> GetDataInt()
	{
		return dbManager.Query("SELECT id, data FROM data_int ORDER BY id", r => new Tbl_Data_Int { Id = r.GetInt32(0), Data = r.GetInt32(1) });
	}

	public List<Tbl_Data_Str> GetDataStr()
	{
		return dbManager.Query("SELECT id, data FROM data_str ORDER BY id", r => new Tbl_Data_Str { Id = r.GetInt32(0), Data = r.IsDBNull(1) ? null : r.GetString(1) });
	}

	public void InsertDataInt2(int id, int data)
	{
		dbManager.Execute("INSERT OR REPLACE INTO data_int (id, data) VALUES ($0, $1)", id, data);
	}

	public void UpdateDataInt2(int id, int data)
	{
		dbManager.Execute("UPDATE data_int SET data = $1 WHERE id = $0", id, data);
	}

	public void InsertDataStr2(int id, string data)
	{
		dbManager.Execute("INSERT OR REPLACE INTO data_str (id, data) VALUES ($0, $1)", id, data);
	}

	public void UpdateDataStr2(int id, string data)
	{
		dbManager.Execute("UPDATE data_str SET data = $1 WHERE id = $0", id, data);
	}

	// stage
	public void UpdateStage(int gameMode, int stage, int data)
	{
		dbManager.Execute("INSERT OR REPLACE INTO stage (chapter, stage, data) VALUES ($0, $1, $2)", gameMode, stage, data);
	}

	/// <summary>
	/// Stars of one chapter by stage: stage n is index n-1; missing stages before the last read 0.
	/// </summary>
	public List<int> GetStage(int chapter)
	{
		var list = new List<int>();
		foreach (var row in dbManager.Query("SELECT stage, data FROM stage WHERE chapter = $0 AND stage > 0 ORDER BY stage", r => new int[] { r.GetInt32(0), r.GetInt32(1) }, chapter))
		{
			while (list.Count < row[0]) list.Add(0);
			list[row[0] - 1] = row[1];
		}
		return list;
	}

	public void DeleteStage()
	{
		dbManager.Execute("DELETE FROM stage");
	}

	// user_item
	public void DeleteUserItem()
	{
		dbManager.Execute("DELETE FROM user_item");
	}

	public List<Tbl_User_Item> GetDataItemList(CategoryType category)
	{
		return dbManager.Query("SELECT " + ItemColumns + " FROM user_item WHERE category = $0 ORDER BY item_id, identity_no", ReadItem, (int)category);
	}

	public List<Tbl_User_Item> GetDataItemList(CategoryType category, UseFlagType useFlag)
	{
		return dbManager.Query("SELECT " + ItemColumns + " FROM user_item WHERE category = $0 AND use_flag = $1 ORDER BY item_id, identity_no", ReadItem, (int)category, (int)useFlag);
	}

	public Tbl_User_Item GetDataItemOne(CategoryType category, int itemId, int identityNo)
	{
		var list = dbManager.Query("SELECT " + ItemColumns + " FROM user_item WHERE category = $0 AND item_id = $1 AND identity_no = $2", ReadItem, (int)category, itemId, identityNo);
		return list.Count > 0 ? list[0] : null;
	}

	/// <summary>
	/// item_id of the first matching item, or -1 when there is none.
	/// </summary>
	public int GetDataItemOneId(CategoryType category, UseFlagType useFlag)
	{
		var list = GetDataItemList(category, useFlag);
		return list.Count > 0 ? list[0].item_id : -1;
	}

	/// <summary>
	/// item_id of a random matching item, or -1 when there is none.
	/// </summary>
	public int GetDataItemRandomOneId(CategoryType category, UseFlagType useFlag)
	{
		var list = GetDataItemList(category, useFlag);
		return list.Count > 0 ? list[UnityEngine.Random.Range(0, list.Count)].item_id : -1;
	}

	/// <summary>
	/// Sets the use flag, adding the item when it is not there yet.
	/// </summary>
	public void UpdateDataItem(CategoryType category, int catNo, int identityNo, UseFlagType useFlag)
	{
		dbManager.Execute("INSERT INTO user_item (category, item_id, identity_no, use_flag) VALUES ($0, $1, $2, $3)"
			+ " ON CONFLICT (category, item_id, identity_no) DO UPDATE SET use_flag = excluded.use_flag", (int)category, catNo, identityNo, (int)useFlag);
	}

	public void UpdateDataItem(CategoryType category, int catNo, int identityNo, UseFlagType useFlag, State05Type state05)
	{
		dbManager.Execute("INSERT INTO user_item (category, item_id, identity_no, use_flag, state05) VALUES ($0, $1, $2, $3, $4)"
			+ " ON CONFLICT (category, item_id, identity_no) DO UPDATE SET use_flag = excluded.use_flag, state05 = excluded.state05", (int)category, catNo, identityNo, (int)useFlag, (int)state05);
	}

	public void UpdateName(CategoryType category, int catNo, int identityNo, string name)
	{
		dbManager.Execute("UPDATE user_item SET name = $3 WHERE category = $0 AND item_id = $1 AND identity_no = $2", (int)category, catNo, identityNo, name ?? string.Empty);
	}

	static Tbl_User_Item ReadItem(SqliteDataReader r)
	{
		return new Tbl_User_Item {
			category = r.GetInt32(0), item_id = r.GetInt32(1), identity_no = r.GetInt32(2), use_flag = r.GetInt32(3), name = r.GetString(4),
			state01 = r.GetInt32(5), state02 = r.GetInt32(6), state03 = r.GetInt32(7), state04 = r.GetInt32(8),
			state05 = r.GetInt32(9), state06 = r.GetInt32(10), state07 = r.GetInt32(11),
		};
	}

	// collection: item_id, state01 = count owned, state02 = 1 while new
	public List<Tbl_User_Item> GetCollection()
	{
		return dbManager.Query("SELECT item_id, num, new_flag FROM collection ORDER BY item_id", r => new Tbl_User_Item { item_id = r.GetInt32(0), state01 = r.GetInt32(1), state02 = r.GetInt32(2) });
	}

	/// <summary>
	/// Number of different items owned.
	/// </summary>
	public int GetCollectionNum()
	{
		return dbManager.Query("SELECT COUNT(DISTINCT item_id) FROM collection", r => r.GetInt32(0))[0];
	}

	/// <summary>
	/// Adds one of the item; true when it is the first one (it is then marked new).
	/// </summary>
	public bool UpdateCollection(int itemNo)
	{
		if (dbManager.Execute("UPDATE collection SET num = num + 1 WHERE item_id = $0", itemNo) > 0) return false;
		dbManager.Execute("INSERT INTO collection (item_id, num, new_flag) VALUES ($0, 1, 1)", itemNo);
		return true;
	}

	public void UpdateNewCollection(int itemId)
	{
		dbManager.Execute("UPDATE collection SET new_flag = 0 WHERE item_id = $0", itemId);
	}

	// score: one row holding the last score saved
	public void UpdateDataScore(int score)
	{
		dbManager.Execute("INSERT OR REPLACE INTO score (id, score) VALUES (0, $0)", score);
	}

	public List<Tbl_Score> GetDataScore()
	{
		return dbManager.Query("SELECT id, score FROM score ORDER BY id", r => new Tbl_Score { id = r.GetInt32(0), score = r.GetInt32(1) });
	}
}
