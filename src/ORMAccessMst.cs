using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using ZDatabase;

/// <summary>
/// Master data in master.db, rebuilt from Data/master.json (beside the program) whenever the
/// component is made, so it is ready as soon as it exists.
/// </summary>
public class ORMAccessMst : MonoBehaviour
{
	/// <summary>
	/// The shape of Data/master.json.
	/// </summary>
	public class Master
	{
		public List<Mst_Level> level;
		public List<Mst_Skill> skill;
		public List<Mst_Stage_Coin> stage_coin;
		public List<StageMapManager.StageMap> stage_map;
	}

	public DBManager dbManager { get; private set; }

	public ORMAccessMst()
	{
		var master = JsonMapper.ToObject<Master>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "master.json")));
		dbManager = new DBManager("master.db");
		dbManager.BeginTransaction();
		foreach (var table in new string[] { "mst_level", "mst_skill", "mst_stage_coin", "mst_stage_map" })
		{
			dbManager.Execute("DROP TABLE IF EXISTS " + table);
		}
		dbManager.Execute("CREATE TABLE mst_level (id INTEGER PRIMARY KEY, star INTEGER NOT NULL)");
		dbManager.Execute("CREATE TABLE mst_skill (id INTEGER PRIMARY KEY, name TEXT NOT NULL)");
		dbManager.Execute("CREATE TABLE mst_stage_coin (id INTEGER PRIMARY KEY, star INTEGER NOT NULL, coin INTEGER NOT NULL)");
		dbManager.Execute("CREATE TABLE mst_stage_map (mode INTEGER PRIMARY KEY, stageTotal INTEGER NOT NULL, stageMax INTEGER NOT NULL, mapMax INTEGER NOT NULL)");
		foreach (var row in master.level) dbManager.Execute("INSERT INTO mst_level (id, star) VALUES ($0, $1)", row.id, row.star);
		foreach (var row in master.skill) dbManager.Execute("INSERT INTO mst_skill (id, name) VALUES ($0, $1)", row.id, row.name);
		foreach (var row in master.stage_coin) dbManager.Execute("INSERT INTO mst_stage_coin (id, star, coin) VALUES ($0, $1, $2)", row.id, row.star, row.coin);
		foreach (var row in master.stage_map) dbManager.Execute("INSERT INTO mst_stage_map (mode, stageTotal, stageMax, mapMax) VALUES ($0, $1, $2, $3)", row.mode, row.stageTotal, row.stageMax, row.mapMax);
		dbManager.Commit();
	}

	void OnDestroy()
	{
		dbManager.Close();
	}

	/// <summary>
	/// In ascending star order, as SaveData.SetLevelFromStar expects.
	/// </summary>
	public List<Mst_Level> GetMstLevelAll()
	{
		return dbManager.Query("SELECT id, star FROM mst_level ORDER BY star, id", ReadLevel);
	}

	/// <summary>
	/// null when there is no such level.
	/// </summary>
	public Mst_Level GetMstLevel(int level)
	{
		var list = dbManager.Query("SELECT id, star FROM mst_level WHERE id = $0", ReadLevel, level);
		return list.Count > 0 ? list[0] : null;
	}

	public List<Mst_Skill> GetMstSkillAll()
	{
		return dbManager.Query("SELECT id, name FROM mst_skill ORDER BY id", r => new Mst_Skill { id = r.GetInt32(0), name = r.GetString(1) });
	}

	public List<Mst_Stage_Coin> GetMstStageCoinAll()
	{
		return dbManager.Query("SELECT id, star, coin FROM mst_stage_coin ORDER BY id", r => new Mst_Stage_Coin { id = r.GetInt32(0), star = r.GetInt32(1), coin = r.GetInt32(2) });
	}

	/// <summary>
	/// Stage count and map size of a WorldManager.Mode; null when the mode has no row.
	/// </summary>
	public StageMapManager.StageMap GetStageMap(int mode)
	{
		var list = dbManager.Query("SELECT mode, stageTotal, stageMax, mapMax FROM mst_stage_map WHERE mode = $0",
			r => new StageMapManager.StageMap { mode = r.GetInt32(0), stageTotal = r.GetInt32(1), stageMax = r.GetInt32(2), mapMax = r.GetInt32(3) }, mode);
		return list.Count > 0 ? list[0] : null;
	}

	static Mst_Level ReadLevel(Microsoft.Data.Sqlite.SqliteDataReader r)
	{
		return new Mst_Level { id = r.GetInt32(0), star = r.GetInt32(1) };
	}
}
