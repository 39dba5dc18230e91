// Stand-in for the engine's (Unity's) Resources, TextAsset and Application: assets are read from
// the Resources folder beside the program, and the system language from the machine's LANG.
using System;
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
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				if (!File.Exists(file)) return null;
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
			}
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
}
