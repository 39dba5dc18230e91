// Stand-in for the engine's (Unity's) Resources, TextAsset, Application and PlayerPrefs: text
// assets are read from the Resources folder beside the program; prefabs are the editor's assets,
// registered by the start or a test (a missing one is a blank placeholder, as for missing art); the
// system language comes from the machine's LANG; PlayerPrefs are kept in a key=value text file in
// the working folder, as a device keeps them between runs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage { English, Japanese, Korean, ChineseSimplified, ChineseTraditional }

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		private static Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();

		/// <summary>Makes the object tree an asset, loaded under the given path.</summary>
		public static void Register(string path, GameObject prefab)
		{
			prefab.mAsset = true;
			sPrefabs[path] = prefab;
		}

		public static T Load<T>(string path) where T : Object
		{
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (typeof(T) == typeof(TextAsset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				if (!File.Exists(file)) return null;
				return new TextAsset { name = last, text = File.ReadAllText(file) } as T;
			}
			if (typeof(T) == typeof(GameObject))
			{
				GameObject prefab;
				if (!sPrefabs.TryGetValue(path, out prefab))
				{
					prefab = new GameObject(last);
					prefab.mAsset = true;
				}
				return prefab as T;
			}
			if (typeof(T) == typeof(Sprite)) return new Sprite { name = last } as T;
			return null;
		}

		public static void UnloadAsset(Object asset)
		{
		}
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = (Environment.GetEnvironmentVariable("LANG") ?? string.Empty).ToLower();
				if (lang.StartsWith("ja")) return SystemLanguage.Japanese;
				if (lang.StartsWith("ko")) return SystemLanguage.Korean;
				if (lang.StartsWith("zh_tw") || lang.StartsWith("zh_hk")) return SystemLanguage.ChineseTraditional;
				if (lang.StartsWith("zh")) return SystemLanguage.ChineseSimplified;
				return SystemLanguage.English;
			}
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>The file the values are kept in.</summary>
		public static string path = "player.prefs";

		private static Dictionary<string, string> Read()
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			if (!File.Exists(path)) return d;
			foreach (string line in File.ReadAllLines(path))
			{
				int i = line.IndexOf('=');
				if (i > 0) d[line.Substring(0, i)] = line.Substring(i + 1);
			}
			return d;
		}

		private static void Write(string key, string value)
		{
			Dictionary<string, string> d = Read();
			d[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in d) lines.Add(p.Key + "=" + p.Value);
			File.WriteAllLines(path, lines);
		}

		public static bool HasKey(string key) { return Read().ContainsKey(key); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v;
			return Read().TryGetValue(key, out v) ? int.Parse(v) : defaultValue;
		}

		public static void SetInt(string key, int value) { Write(key, value.ToString()); }

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Read().TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) { Write(key, value); }

		public static void DeleteAll() { File.Delete(path); }
	}
}
