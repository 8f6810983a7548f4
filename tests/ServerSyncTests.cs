/*
 * Checks the game's exchange with the server: the order of load and register on first start, the
 * status upload on pause, moving an account to a new device with change codes, the merge and
 * forced-overwrite rules for stars, and failure when nothing answers. Each test boots, then reads
 * the requests the server logged for a device id through Sent or Mine. Push and SetStars put the
 * server and the phone into known states before the rule under test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using Xunit;

public class ServerSyncTests : GameTest
{
	/// <summary>
	/// Reply shape for GetJson; the field names are the JSON keys.
	/// </summary>
	public class ChangeCodes
	{
		public string invitation_code;
		public string change_code;
		public bool status;
	}

	// Runs a server call of the game to its end.
	JsonOperation Call(Func<Action<JsonOperation>, JsonOperation> start)
	{
		// Set by the callback handed to the game call; RunUntil fails the test if it is not called
		// within 15 s.
		bool done = false;
		JsonOperation jo = start(j => done = true);
		RunUntil(() => done);
		return jo;
	}

	// This device's status as the server should hold it: sent by the game's own save.
	void Push(string achieve)
	{
		boot.mainManager.SaveUserStatus();
		// Waits until an upload with this achieve string is logged, so the server's copy is known.
		RunUntil(() => Mine("user/updateUserStatus").Any(r => r.Form.GetValueOrDefault("user_achieve") == achieve));
	}

	// The phone's stars (normal, event, difficult), in memory and in the stage rows, as a play leaves them.
	static void SetStars(int[] normal, int[] events, int[] difficult)
	{
		SaveData save = SaveData.instance;
		// Old stage rows are dropped first, so none are left over from an earlier call.
		save.oRMAccess.DeleteStage();
		// The two arrays list difficult second and event third, so the chapter index matches
		// StageSave and GetStage: 0 normal, 1 difficult, 2 event.
		var lists = new[] { save.data.stageStars, save.stageStarsData.difficult, save.stageStarsData.eventStage1 };
		var stars = new[] { normal, difficult, events };
		for (int chapter = 0; chapter < 3; chapter++) {
			lists[chapter].Clear();
			lists[chapter].AddRange(stars[chapter]);
			for (int i = 0; i < stars[chapter].Length; i++) save.StageSave(chapter, i + 1, stars[chapter][i]);
		}
	}

	// First start loads then registers; the status goes up on pause; a device change takes over the old account.
	[Fact]
	public void UserStatus_SyncAndDeviceChange()
	{
		GrowthPush.Events.Clear();
		Boot();
		string oldPhone = Global.deviceId;
		var paths = Sent(oldPhone).Select(r => r.Path).ToList();
		Assert.True(paths.IndexOf("user/loadUserStatusJewel12d") >= 0);
		// The first start loads before it ever uploads.
		Assert.True(paths.IndexOf("user/loadUserStatusJewel12d") < paths.IndexOf("user/updateUserStatus"));
		Assert.Contains("Register", GrowthPush.Events);
		Assert.True(SaveData.instance.data.user_id > 0);
		Assert.Equal(oldPhone, SaveData.instance.data.deviceId);
		Assert.Equal(oldPhone, SaveData.instance.oRMAccessDeviceId.GetDeviceId());

		// Stars 3, 2, 1 are uploaded as the achieve string "321".
		SetStars(new[] { 3, 2, 1 }, new int[0], new int[0]);
		SaveData.instance.data.diamondPoint = 30;
		// Pausing the app triggers the upload.
		Host.Pause(true);
		RunUntil(() => Sent(oldPhone).Any(r => r.Form.GetValueOrDefault("user_achieve") == "321"));
		ChangeCodes codes = Call(f => Service.DeviceLoadChangeCode(null, null, f, oldPhone)).GetJson<ChangeCodes>();

		Restart();
		// A restart with a new data folder boots as a second phone with its own id and no stars.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(dataDir, "new-phone"));
		Boot();
		string newPhone = Global.deviceId;
		Assert.NotEqual(oldPhone, newPhone);
		Assert.Empty(SaveData.instance.data.stageStars);
		ChangeCodes change = Call(f => Service.DeviceExecuteDeviceChange(null, null, f, newPhone, codes.invitation_code, codes.change_code)).GetJson<ChangeCodes>();
		Assert.True(change.status);
		int before = Server.Requests.Count;

		boot.mainManager.SaveUserStatus();
		// After the change, the save goes up under the old phone's id.
		RunUntil(() => Sent(oldPhone, before).Any(r => r.Path == "user/updateUserStatus" && r.Form.ContainsKey("user_achieve")));
		Run(0.5f);
		Assert.Equal(oldPhone, Global.deviceId);
		Assert.Equal(oldPhone, SaveData.instance.oRMAccessDeviceId.GetDeviceId());
		Assert.Equal(new[] { 3, 2, 1 }, SaveData.instance.data.stageStars);
		Assert.Equal(new[] { 3, 2, 1 }, SaveData.instance.oRMAccess.GetStage(0));
		Assert.Equal(30, SaveData.instance.data.diamondPoint);
		// Paths of the old id's requests, with delete_flg added where it was sent.
		var after = Sent(oldPhone, before).Select(r => r.Path + (r.Form.ContainsKey("delete_flg") ? "?delete_flg=" + r.Form["delete_flg"] : "")).ToList();
		// Expected order: load the old account, an update with delete_flg 0, then the full status
		// upload.
		Assert.Equal(new[] { "user/loadUserStatusJewel12d", "user/updateUserStatus?delete_flg=0", "user/updateUserStatus" },
			after.Where(p => p.StartsWith("user/")).ToArray());
		Assert.Empty(Host.Errors);
	}

	// Rule: the first load keeps the higher local stars and adds the server's extra stages; a forced load overwrites.
	[Fact]
	public void UserStatus_MergeKeepsHigherLocalAndOverwriteReplaces()
	{
		Boot();
		SaveData save = SaveData.instance;
		MainManager main = boot.mainManager;
		SetStars(new[] { 2, 1, 3 }, new[] { 1, 1 }, new[] { 2 });
		save.data.diamondPoint = 5;
		// The server now holds 2, 1, 3, events 1, 1, difficult 2, and 5 jewels.
		Push("213");

		// The phone holds less in some places and more in others: 3, 1, event 2, no difficult
		// stars, 9 jewels.
		SetStars(new[] { 3, 1 }, new[] { 2 }, new int[0]);
		save.data.diamondPoint = 9;
		main.LoadUserStatusFirst = true;
		main.InitUserStatus();
		RunUntil(() => !main.LoadUserStatusFirst);
		// Each stage keeps the higher value (3 over 2, 1 against 1), and the server's third stage
		// is added: 3, 1, 3.
		Assert.Equal(new[] { 3, 1, 3 }, save.data.stageStars);
		Assert.Equal(new[] { 3, 1, 3 }, save.oRMAccess.GetStage(0));
		// Events likewise: local 2 over 1, plus the server's second 1.
		Assert.Equal(new[] { 2, 1 }, save.stageStarsData.eventStage1);
		Assert.Equal(new[] { 2, 1 }, save.oRMAccess.GetStage(2));
		Assert.Equal(new[] { 2 }, save.stageStarsData.difficult);
		Assert.Equal(new[] { 2 }, save.oRMAccess.GetStage(1));
		// Jewels take the server's 5 over the local 9.
		Assert.Equal(5, save.data.diamondPoint);

		SetStars(new[] { 1, 1 }, new int[0], new int[0]);
		Push("11");
		SetStars(new[] { 3, 3, 3 }, new[] { 3, 3 }, new[] { 3 });
		// From the game scene, the forced load sends the app back to the title.
		Host.SetLoadedLevel("Game");
		int before = Server.Requests.Count, loads = Host.LevelLoads.Count;
		main.LoadDataForcing();
		Assert.Equal(new[] { "Title" }, Host.LevelLoads.Skip(loads));
		RunUntil(() => Sent(Global.deviceId, before).Any(r => r.Form.GetValueOrDefault("delete_flg") == "0"));
		RunUntil(() => Mine("user/updateUserStatus", before).Length == 2 && save.data.deviceId == Global.deviceId);
		// The forced load takes the server's 1, 1 though the phone held 3s, and clears the events
		// the server lacks.
		Assert.Equal(new[] { 1, 1 }, save.data.stageStars);
		Assert.Equal(new[] { 1, 1 }, save.oRMAccess.GetStage(0));
		Assert.Empty(save.stageStarsData.eventStage1);
		Assert.Empty(save.oRMAccess.GetStage(2));
		Assert.Equal(Global.deviceId, save.data.deviceId);
		Assert.False(main.LoadUserStatusFirst);
		Assert.Empty(Host.Errors);
	}

	// Rule: an unreachable server ends in failure then finally; a failed first load is tried again on the next start.
	[Fact]
	public void Json_UnreachableServer_FailsThenFinally()
	{
		Boot();
		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		// The port is closed again straight away, so nothing listens on it.
		int closed = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + closed);
		try {
			var calls = new List<string>();
			JsonOperation jo = JsonManager.Create("https://api.example/rest/user/loadAdStatus",
				j => calls.Add("success"), j => calls.Add("failure"), j => calls.Add("finally"), "device_id", Global.deviceId);
			jo.Start();
			RunUntil(() => calls.Contains("finally"));
			// Only failure and finally run, in that order; success never does.
			Assert.Equal(new[] { "failure", "finally" }, calls);
			Assert.False(string.IsNullOrEmpty(jo.www.error));
			Assert.Null(jo.GetJson<MainManager.AdList>());

			boot.mainManager.LoadUserStatusFirst = true;
			boot.mainManager.InitUserStatus();
			Settle(1000);
			// With no reply, the first load stays pending, so the flag stays true for the next
			// start.
			Assert.True(boot.mainManager.LoadUserStatusFirst);
		}
		finally {
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
		}
	}
}
