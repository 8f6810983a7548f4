using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh world (no objects, new data folder, so new prefs and database),
/// the server stand-in on a free loopback port that every request of the game reaches, and the
/// boot objects of the first scene when a test asks for them.
/// </summary>
public abstract class GameTest : IDisposable
{
	static GameServer server;
	protected static GameServer Server { get { return server; } }
	protected readonly string dataDir;
	protected BootScene boot;

	protected GameTest()
	{
		if (server == null) {
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			server = new GameServer(port, Path.Combine(AppContext.BaseDirectory, "server-data.json"));
			server.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
		}
		Environment.SetEnvironmentVariable("GAME_COUNTRY", "JP");
		Host.Reset();
		Host.Errors.Clear();
		dataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
	}

	/// <summary>Builds the first scene's objects and runs until the title has loaded and the
	/// start-up requests are answered.</summary>
	protected BootScene Boot()
	{
		boot = global::Boot.Build();
		RunUntil(() => Application.loadedLevelName == "Title");
		Run(1f);
		return boot;
	}

	/// <summary>Runs frames of dt seconds for the given game time, letting real requests finish.</summary>
	protected void Run(float seconds, float dt = 1f / 30f)
	{
		for (float t = 0; t < seconds; t += dt) Frame(dt);
	}

	/// <summary>Runs frames until the condition holds; fails after maxFrames.</summary>
	protected void RunUntil(Func<bool> condition, int maxFrames = 600, float dt = 1f / 30f)
	{
		for (int i = 0; i < maxFrames; i++) {
			if (condition()) return;
			Frame(dt);
		}
		Assert.True(condition(), "condition not reached in " + maxFrames + " frames");
	}

	static void Frame(float dt)
	{
		Host.Frame(dt);
		Thread.Sleep(1);
	}

	public virtual void Dispose()
	{
		Host.Reset();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
