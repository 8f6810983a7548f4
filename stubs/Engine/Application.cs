// Stand-in for the Unity engine's application services: Application, AsyncOperation, Time, Screen, Input, Debug, Resources (not the real engine).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string level = "";
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

		/// <summary>
		/// Always true in this stub, unlike Unity, where it is false in the editor outside play
		/// mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return level; } }

		/// <summary>GAME_DATA_DIR, or ~/.gamedata; the folder is made if missing.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".gamedata");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		/// <summary>The level becomes loadedLevelName on the frame after allowSceneActivation is true.</summary>
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			Host.LevelLoads.Add(levelName);
			AsyncOperation op = new AsyncOperation { levelName = levelName };
			loads.Add(op);
			return op;
		}

		public static void LoadLevelAdditive(string levelName) { Host.LevelLoads.Add(levelName); }
		/// <summary>
		/// Only records and logs the address here, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
		public static void Quit() { }

		internal static void UpdateLoads()
		{
			foreach (AsyncOperation op in loads.ToArray())
				if (op.allow)
				{
					loads.Remove(op);
					level = op.levelName;
					op.done = true;
				}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string levelName;
		internal bool allow = true, done;

		public bool allowSceneActivation { get { return allow; } set { allow = value; } }
		public bool isDone { get { return done; } }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>Sum of the frames' unscaled delta times (the host's clock, not the wall clock).</summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values in this stub, unlike Unity, which reports the real screen size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Touch[] current = new Touch[0];

		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception)
		{
			Host.Errors.Add(exception);
			Console.WriteLine("Exception: " + exception);
		}
	}

	public static class Resources
	{
		static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

		/// <summary>A blank placeholder asset of type T named after the path (the same one for the same path).</summary>
		public static T Load<T>(string path) where T : Object
		{
			// Any path yields an object in this stub, unlike Unity, which returns null when no
			// asset exists there.
			if (loaded.TryGetValue((typeof(T), path), out Object found)) return (T)found;
			Object o;
			if (typeof(T) == typeof(GameObject)) o = new GameObject(path, true);
			else if (typeof(Component).IsAssignableFrom(typeof(T)))
			{
				Component c = new GameObject(path, true).AddComponent(typeof(T));
				if (c is Animator a) a.runtimeAnimatorController = new RuntimeAnimatorController { name = path };
				o = c;
			}
			else if (typeof(T) == typeof(Texture) || typeof(T) == typeof(Texture2D)) o = new Texture2D(2, 2);
			else o = (Object)Activator.CreateInstance(typeof(T), true);
			o.name = path;
			loaded[(typeof(T), path)] = o;
			return (T)o;
		}

		/// <summary>Every object of the type in the scene, inactive ones too; the array's own type is type[].</summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.objects)
			{
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
	}
}
