using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootAndProgressTests : GameTest
{
	// The first scene asks for the title once, behind an opaque fade, then fades in and plays the map music.
	[Fact]
	public void Boot_LoadsTitleBehindFadeAndPlaysMapMusic()
	{
		BootScene s = global::Boot.Build();
		RunUntil(() => Application.loadedLevelName == "Title");
		Assert.True(s.fade.alpha > 0.9f);
		Assert.True(s.loading.activeSelf);

		Run(1f);
		Assert.Equal(new[] { "Title" }, Host.LevelLoads);
		Assert.Equal(0f, s.fade.alpha);
		Assert.False(s.loading.activeSelf);
		Assert.False(s.displayFilter.activeSelf);
		Assert.True(s.mainManager.bgm.isPlaying);
		Assert.Equal("bgm_map", s.mainManager.bgm.clip.name);
		Assert.Empty(Host.Errors);
	}

	// SceneManager shows the first root after the load cover faded out, and swaps roots only while covered.
	[Fact]
	public void SceneManager_SwapsRootsBehindTheLoadFade()
	{
		GameObject root = Inactive("Scenes");
		GameObject title = new GameObject("TitleRoot");
		GameObject game = new GameObject("GameRoot");
		GameObject cover = new GameObject("Load");
		cover.transform.SetParent(root.transform, false);
		cover.SetActive(false);
		LoadManager load = cover.AddComponent<LoadManager>();
		load.panel = cover.AddComponent<UIPanel>();
		load.fadeTime = 0.5f;
		SceneManager scenes = root.AddComponent<SceneManager>();
		scenes.load = load;
		scenes.sceneObject = new[] {
			new SceneManager.SceneObject(title, SceneManager.Scene.Title),
			new SceneManager.SceneObject(game, SceneManager.Scene.Game),
		};
		root.SetActive(true);

		Run(0.25f);
		Assert.True(cover.activeSelf);
		Assert.False(title.activeSelf);
		Assert.InRange(load.panel.alpha, 0.3f, 0.7f);
		Run(1.25f);
		Assert.True(title.activeSelf);
		Assert.Null(title.transform.parent);
		Assert.False(game.activeSelf);
		Assert.False(cover.activeSelf);
		Assert.Equal(0f, load.panel.alpha);

		scenes.SceneChange(SceneManager.Scene.Game);
		Run(0.25f);
		Assert.True(title.activeSelf);
		Assert.False(game.activeSelf);
		Run(1.25f);
		Assert.True(game.activeSelf);
		Assert.False(title.activeSelf);
		Assert.Equal(root.transform, title.transform.parent);
		Assert.Equal(SceneManager.Scene.Game, scenes.scene);
		Assert.False(cover.activeSelf);
		Assert.Empty(Host.Errors);
	}

	// Progress saved when the app goes to the background is there on the next start.
	[Fact]
	public void Progress_SavedOnPause_IsLoadedOnTheNextRun()
	{
		Boot();
		string device = Global.deviceId;
		SaveData save = SaveData.instance;
		save.data.diamondPoint = 42;
		save.data.coinNum = 7;
		save.data.userName = "Taro";
		save.data.stageStars.AddRange(new[] { 3, 2 });
		save.StageSave(0, 1, 3);
		save.StageSave(0, 2, 2);
		save.stageStarsData.difficult.Add(1);
		save.StageSave(1, 1, 1);
		int before = Server.Requests.Count;
		Host.Pause(true);
		RunUntil(() => Mine("user/updateUserStatus", before).Any());
		before = Server.Requests.Count;

		// A scene reload that destroys the save object: its new copy loads the saved progress.
		GameObject parent = save.transform.parent.gameObject;
		UnityEngine.Object.Destroy(save.gameObject);
		Run(0.1f);
		SaveData copy = global::Boot.SaveObject(parent);
		Assert.Same(copy, SaveData.instance);
		Assert.Equal(42, copy.data.diamondPoint);
		Assert.Same(copy, Global.mono);

		// The next start of the app on the same data folder.
		Restart();
		Boot();
		SaveData.Data data = SaveData.instance.data;
		Assert.Equal(device, Global.deviceId);
		Assert.Equal(42, data.diamondPoint);
		Assert.Equal(7, data.coinNum);
		Assert.Equal("Taro", data.userName);
		Assert.Equal(new[] { 3, 2 }, data.stageStars);
		Assert.Equal(new[] { 1 }, SaveData.instance.stageStarsData.difficult);
		Assert.Equal(2, data.loginTotal);
		// The prefs remember the first load from the server is done: this run only saves.
		RunUntil(() => Mine("user/updateUserStatus", before).Any());
		Assert.Empty(Mine("user/loadUserStatusJewel12d", before));
		Assert.Empty(Host.Errors);
	}

	// A life comes back after 600 s of play and for time away; the pause schedules the "full" notice, the resume cancels it.
	[Fact]
	public void Lives_RefillOverTimeAndWhileAway_NotifiedOnPause()
	{
		Boot();
		SaveData.instance.data.chancePoint = 2;
		SaveData.instance.data.addChanceTimer = DiamondShop.HeartRecoverNum;
		Run(600f, 1f);
		Assert.Equal(2, SaveData.instance.data.chancePoint);
		Run(2f, 1f);
		Assert.Equal(3, SaveData.instance.data.chancePoint);
		Assert.Equal(599f, SaveData.instance.data.addChanceTimer);

		Device.Notifications.Scheduled.Clear();
		Host.Pause(true);
		var note = Assert.Single(Device.Notifications.Scheduled);
		Assert.Equal("体力が全回復したよ!", note.Text);
		Assert.Equal((600L + 599L) * 1000L, note.DelayMs);

		// Half a second over, as the time away counts whole seconds.
		SaveData.instance.data.logoutTime = DateTime.Now.AddSeconds(-700.5).Ticks;
		Host.Pause(false);
		Assert.Equal(4, SaveData.instance.data.chancePoint);
		Assert.Equal(499f, SaveData.instance.data.addChanceTimer);
		Assert.Empty(Device.Notifications.Scheduled);

		// The next start: the resume the engine sends before Start, then Start, credit the time away once.
		Host.Pause(true);
		Restart();
		global::Boot.Build();
		SaveData.instance.data.logoutTime = DateTime.Now.AddSeconds(-100).Ticks;
		Host.Pause(false);
		Assert.Equal(399f, SaveData.instance.data.addChanceTimer);
		Run(0.1f);
		Assert.InRange(SaveData.instance.data.addChanceTimer, 398.8f, 399f);
		Assert.Equal(4, SaveData.instance.data.chancePoint);
	}

	// Rule: time away refills a life per interval with the overshoot carried, up to 5 + addChance; a clock set back credits nothing.
	[Theory]
	[InlineData(2, 0, 120f, 1500, 5, 420f)]
	[InlineData(3, 0, 120f, 1500, 5, 600f)]
	[InlineData(4, 0, 600f, 100, 4, 500f)]
	[InlineData(5, 0, 300f, 10000, 5, 600f)]
	[InlineData(4, 1, 100f, 1250, 6, 50f)]
	[InlineData(3, 0, 300f, -500, 3, 300f)]
	public void Lives_OfflineRefillStopsAtTheCap(int lives, int addChance, float timer, int awaySeconds, int expectedLives, float expectedTimer)
	{
		Boot();
		SaveData.Data data = SaveData.instance.data;
		Host.Pause(true);
		data.chancePoint = lives;
		data.addChance = addChance;
		data.addChanceTimer = timer;
		data.logoutTime = DateTime.Now.AddSeconds(-awaySeconds - 0.5).Ticks;
		Host.Pause(false);
		Assert.Equal(expectedLives, data.chancePoint);
		Assert.Equal(expectedTimer, data.addChanceTimer);
	}

	// Rule: Save and JoinUserItems write the mute, sound and notification flags inverted; Load reads all back.
	[Fact]
	public void SaveData_RoundTripWithInvertedFlags()
	{
		Boot();
		SaveData save = SaveData.instance;
		save.data.muteFlag = true;
		save.data.muteSEFlag = false;
		save.data.notificationFlag = true;
		save.data.playTime = 1234.5;
		save.data.addChanceTimer = 321.25f;
		save.data.playLockStage = 60;
		save.data.ballNum = 3;
		save.data.laneNum = 102;
		save.data.resisteredId = "00000042";
		save.Save();

		var rows = save.oRMAccess.GetDataInt().ToDictionary(r => r.Id, r => r.Data);
		Assert.Equal(0, rows[(int)SaveData.tbl_data_int_index.muteFlag]);
		Assert.Equal(1, rows[(int)SaveData.tbl_data_int_index.muteSEFlag]);
		Assert.Equal(0, rows[(int)SaveData.tbl_data_int_index.notificationFlag]);
		string[] items = save.JoinUserItems().Split('_');
		Assert.Equal(new[] { "0", "1", "0" }, items.Skip(11).Take(3));
		Assert.Equal("1234", items[4]);

		// The next start, read before any frame runs.
		Restart();
		global::Boot.Build();
		SaveData.Data data = SaveData.instance.data;
		Assert.True(data.muteFlag);
		Assert.False(data.muteSEFlag);
		Assert.True(data.notificationFlag);
		Assert.Equal(1234.5, data.playTime);
		Assert.Equal(321.25f, data.addChanceTimer);
		Assert.Equal(60, data.playLockStage);
		Assert.Equal(3, data.ballNum);
		Assert.Equal(102, data.laneNum);
		Assert.Equal("00000042", data.resisteredId);
	}
}
