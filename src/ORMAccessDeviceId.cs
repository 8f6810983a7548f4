using UnityEngine;
using ZDatabase;

/// <summary>
/// The device id in a file of its own (device.db), one row. Ready as soon as the component exists.
/// </summary>
public class ORMAccessDeviceId : MonoBehaviour
{
	public DBManager dbManager { get; private set; }

	public ORMAccessDeviceId()
	{
		dbManager = new DBManager("device.db");
		dbManager.Execute("CREATE TABLE IF NOT EXISTS device (id INTEGER PRIMARY KEY, device_id TEXT)");
	}

	void OnDestroy()
	{
		dbManager.Close();
	}

	/// <summary>
	/// null when none is stored.
	/// </summary>
	public string GetDeviceId()
	{
		var list = dbManager.Query("SELECT device_id FROM device WHERE id = 0", r => r.IsDBNull(0) ? null : r.GetString(0));
		return list.Count > 0 ? list[0] : null;
	}

	public void InsertDeviceId(string deviceId)
	{
		dbManager.Execute("INSERT OR REPLACE INTO device (id, device_id) VALUES (0, $0)", deviceId);
	}

	public void UpdateDeviceId(string deviceId)
	{
		dbManager.Execute("UPDATE device SET device_id = $0 WHERE id = 0", deviceId);
	}
}
