using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: builds the first scene's objects, runs frames until the title has loaded behind the
/// fade, spends a life as a stage start does, sends a pause, a resume and a quit, and prints what
/// the game did. Point GAME_SERVER_URL at the server stand-in (start.sh does).
/// </summary>
public static class Program
{
	const float Dt = 1f / 30f;

	public static int Main()
	{
		Say("data folder: " + Application.persistentDataPath);
		Say("game server: " + (Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "(unset: the URLs as written)"));

		// The phone reports the install referrer, as after an install through an ad link.
		Device.Referrer.Receive(1);
		Say("install referrer: type 1");

		BootScene scene = Boot.Build();
		SaveData.Data d = SaveData.instance.data;
		if (d.loginTotal > 0)
			Say("progress loaded: lives " + d.chancePoint + ", jewels " + d.diamondPoint + ", coins " + d.coinNum
				+ ", stars " + WorldManager.getStageStarsNumAll() + " on " + d.stageStars.Count + " stages, level " + d.level
				+ ", logins " + d.loginTotal + ", play time " + (int)d.playTime + " s, user id " + d.user_id);
		else
			Say("progress: none saved yet (new player)");
		Say("device id: " + Global.deviceId + ", country: " + Global.country);
		bool firstLoad = MainManager.instance.LoadUserStatusFirst;
		int userId = SaveData.instance.data.user_id;
		bool idStored = !string.IsNullOrEmpty(SaveData.instance.oRMAccessDeviceId.GetDeviceId());

		// Title load behind the fade, and the start-up requests (the run fails without their answers).
		bool ready = Run(600, () => Application.loadedLevelName == "Title" && !scene.loading.activeSelf
			&& MainManager.instance.adList != null && SaveData.instance.data.user_id > 0);
		Run(60, null);
		if (Application.loadedLevelName == "Title")
			Say("scene loaded: Title (loads asked for: " + string.Join(", ", Host.LevelLoads) + "; fade alpha " + scene.fade.alpha + ")");
		else
			Say("scene not loaded: Title (loaded: '" + Application.loadedLevelName + "')");

		MainManager main = MainManager.instance;
		Say(main.bgm != null && main.bgm.isPlaying ? "music playing: " + main.bgm.clip.name : "music: none playing (muted: " + SaveData.instance.data.muteFlag + ")");

		Requests("requests answered");
		List<string> got = new List<string>();
		if (firstLoad && !main.LoadUserStatusFirst) got.Add("first status load done");
		if (SaveData.instance.data.user_id != userId) got.Add("user id " + SaveData.instance.data.user_id);
		if (main.adList != null) got.Add((main.adList.adList != null ? main.adList.adList.Length : 0) + " ads listed");
		if (!idStored && !string.IsNullOrEmpty(SaveData.instance.oRMAccessDeviceId.GetDeviceId())) got.Add("device id stored");
		if (scene.informationDialog.openFlag) got.Add("information dialog open: \"" + main.informationDialogTitle.text + "\" " + scene.informationDialog.text);
		Say("the game took from the answers: " + (got.Count > 0 ? string.Join(", ", got) : "nothing"));

		// A stage start spends one life (as the ready window's heart does); the timer then runs.
		if (SaveData.instance.data.chancePoint > 0) {
			SaveData.AddChancePoint(-1);
			Say("a stage started: one life spent");
		}
		Run(60, null);
		Lives();

		// The app goes to the background and comes back.
		Host.Pause(true);
		Run(10, null);
		Say("paused");
		foreach (Device.Notifications.Entry n in Device.Notifications.Scheduled)
			Say("notification scheduled: id " + n.Id + " in " + n.DelayMs / 1000 + " s: " + n.Text);
		if (Device.Notifications.Scheduled.Count == 0) Say("notification scheduled: none (lives full or notifications off)");
		string db = SaveData.instance.oRMAccess.dbManager.path;
		Say(File.Exists(db) ? "save written: " + db : "save not written: " + db);
		Host.Pause(false);
		Run(10, null);
		Say("resumed: notifications cleared (" + Device.Notifications.Scheduled.Count + " left)");
		Lives();

		Host.Quit();
		Host.Frame(Dt);
		Say("quit");
		Requests("all requests answered");

		int errors = Host.Errors.Count;
		Say(errors == 0 ? "errors: none" : "errors: " + errors);
		return ready && errors == 0 ? 0 : 1;
	}

	static void Lives()
	{
		SaveData.Data d = SaveData.instance.data;
		int max = SaveData.chanceMax + d.addChance;
		if (d.chancePoint >= max) Say("lives: " + d.chancePoint + " of " + max + " (full)");
		else Say("lives: " + d.chancePoint + " of " + max + ", next in " + Mathf.CeilToInt(d.addChanceTimer) + " s");
	}

	// Runs up to max frames of Dt, giving the HTTP requests a few ms each, until done (if given)
	// holds; true when it did.
	static bool Run(int max, Func<bool> done)
	{
		for (int i = 0; i < max; i++) {
			if (done != null && done()) return true;
			Host.Frame(Dt);
			Thread.Sleep(5);
		}
		return done == null || done();
	}

	// The paths the server stand-in answered, from its console log (start.sh names it in
	// GAME_SERVER_LOG); the first log line is the server's greeting.
	static void Requests(string title)
	{
		string log = Environment.GetEnvironmentVariable("GAME_SERVER_LOG");
		if (string.IsNullOrEmpty(log) || !File.Exists(log)) return;
		List<string> paths = new List<string>();
		using (FileStream f = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
		using (StreamReader r = new StreamReader(f)) {
			string line;
			while ((line = r.ReadLine()) != null)
				if (line.Contains(" device=")) paths.Add(line.Substring(0, line.IndexOf(' ')));
		}
		Say(title + ": " + (paths.Count > 0 ? string.Join(", ", paths) : "none"));
	}

	static void Say(string line)
	{
		Console.WriteLine("> " + line);
	}
}
