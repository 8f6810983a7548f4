// Stand-in for the Unity engine's PlayerPrefs, kept in a JSON file under Application.persistentDataPath (not the real engine).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string loadedFrom;

		/// <summary>The prefs file: prefs.json in Application.persistentDataPath.</summary>
		public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		// Loaded on first use, and again when the data folder setting changes.
		static Store Data
		{
			get
			{
				string path = FilePath;
				if (store != null && path == loadedFrom) return store;
				store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
				loadedFrom = path;
				return store;
			}
		}

		static void Remove(string key)
		{
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue) { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }

		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; Save(); }

		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Save(); }

		/// <summary>Writes the file (every Set also does); written whole to a temporary file, then moved into place.</summary>
		public static void Save()
		{
			Store s = Data;
			string tmp = loadedFrom + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(s));
			File.Move(tmp, loadedFrom, true);
		}
	}
}
