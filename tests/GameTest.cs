using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of every test: a fresh world, data folder and the shared server stand-in.</summary>
public abstract class GameTest : IDisposable
{
	// Real time a wait may take before the test fails.
	const int WaitMs = 15000;

	static GameServer server;
	protected static GameServer Server { get { return server; } }
	protected readonly string dataDir;
	protected BootScene boot;
	readonly Dictionary<string, JsonNode> served = new Dictionary<string, JsonNode>();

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
		Restart();
		Host.Errors.Clear();
		dataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
	}

	/// <summary>Ends the app's run and drops the static referrer handlers of destroyed MainManagers.</summary>
	protected static void Restart()
	{
		Host.Reset();
		FieldInfo f = typeof(Device.Referrer).GetField("Saved", BindingFlags.Static | BindingFlags.NonPublic);
		Delegate all = (Delegate)f.GetValue(null);
		if (all == null) return;
		Delegate keep = null;
		foreach (Delegate h in all.GetInvocationList())
			if (!(h.Target is MainManager m) || m != null) keep = Delegate.Combine(keep, h);
		f.SetValue(null, keep);
	}

	/// <summary>Builds the first scene and runs until the title has loaded and the start-up replies are handled.</summary>
	protected BootScene Boot()
	{
		boot = global::Boot.Build();
		RunUntil(() => Application.loadedLevelName == "Title");
		Run(1f);
		RunUntil(() => !MainManager.instance.LoadUserStatusFirst && SaveData.instance.data.deviceId == Global.deviceId
			&& PlayerPrefs.HasKey(DiamondShop.HeartPriceKey));
		Settle(200);
		return boot;
	}

	/// <summary>Runs frames of dt seconds for the given game time, letting real requests finish.</summary>
	protected void Run(float seconds, float dt = 1f / 30f)
	{
		for (float t = 0; t < seconds; t += dt) Frame(dt);
	}

	/// <summary>Runs frames until the condition holds; fails after 15 s of real time.</summary>
	protected void RunUntil(Func<bool> condition, float dt = 1f / 30f)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!condition() && watch.ElapsedMilliseconds < WaitMs) Frame(dt);
		Assert.True(condition(), "condition not reached in " + WaitMs / 1000 + " s");
	}

	/// <summary>Runs frames for the given real time, so that replies on their way arrive and are handled.</summary>
	protected void Settle(int ms = 500)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (watch.ElapsedMilliseconds < ms) Frame(1f / 30f);
	}

	static void Frame(float dt)
	{
		Host.Frame(dt);
		Thread.Sleep(1);
	}

	/// <summary>The requests of this device to the path since the given index.</summary>
	protected static ServerRequest[] Mine(string path, int from = 0)
	{
		return Sent(Global.deviceId, from).Where(r => r.Path == path).ToArray();
	}

	/// <summary>All requests of the device since the given index.</summary>
	protected static List<ServerRequest> Sent(string device, int from = 0)
	{
		return Server.Requests.Skip(from).Where(r => r.Form.GetValueOrDefault("device_id") == device).ToList();
	}

	/// <summary>The server stand-in's data, which it answers from.</summary>
	protected static JsonObject ServerData()
	{
		return Get<JsonObject>(Server, "data");
	}

	/// <summary>Has the server answer with other data under the key until Restore or the test's end.</summary>
	protected void Serve(string key, string json)
	{
		if (!served.ContainsKey(key)) served[key] = ServerData()[key].DeepClone();
		ServerData()[key] = JsonNode.Parse(json);
	}

	protected void Restore()
	{
		foreach (KeyValuePair<string, JsonNode> p in served) ServerData()[p.Key] = p.Value;
		served.Clear();
	}

	static FieldInfo Field(object target, string name)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		throw new ArgumentException(name);
	}

	/// <summary>Sets a field, private ones too, as a scene file would.</summary>
	protected static void Set(object target, string field, object value)
	{
		Field(target, field).SetValue(target, value);
	}

	protected static T Get<T>(object target, string field)
	{
		return (T)Field(target, field).GetValue(target);
	}

	// Scene parts built as a scene file would hold them: plain objects, components and closed dialogs.

	protected static GameObject Make(string name, GameObject parent)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		return g;
	}

	protected static GameObject Inactive(string name)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	protected static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	protected static UISprite Sprite(string name, GameObject parent, string spriteName)
	{
		UISprite s = Add<UISprite>(name, parent);
		s.spriteName = spriteName;
		return s;
	}

	/// <summary>A closed dialog (its object and window inactive) with a label in its window.</summary>
	protected static MessageWindow Window(string name, GameObject parent = null)
	{
		GameObject g = Make(name, parent);
		MessageWindow w = g.AddComponent<MessageWindow>();
		w.window = Make("Window", g);
		w.label = Add<UILabel>("Label", w.window);
		w.window.SetActive(false);
		g.SetActive(false);
		return w;
	}

	/// <summary>Makes the object a button whose tap sends the method to the target.</summary>
	protected static TouchMessage Button(GameObject button, GameObject target, string method, string param = null)
	{
		TouchMessage t = button.AddComponent<TouchMessage>();
		t.sendObjects.Add(new CountDown.SendObject { sendObject = target, methodName = method, stringParam = param });
		return t;
	}

	public virtual void Dispose()
	{
		Restore();
		Host.Reset();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
