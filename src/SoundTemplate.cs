/*
 * Parses a sound table into a static dictionary on first lookup after SetSerializeCsv. Each key
 * maps to a clip path, a delay, a volume and a loop flag.
 */
using System.Collections.Generic;
using System.Globalization;

public class SoundTemplate
{
    public string key;
    public string ClipPath;
    public float Delay;
    public float volume;
    public bool IsLoop;

	protected static Dictionary< string, SoundTemplate > msData = new Dictionary< string, SoundTemplate >();

	protected static string sCSV = string.Empty;
	protected static bool sInitialized = false;

	public static void SetSerializeCsv(string csv)
	{
		SoundTemplate.sCSV = csv;
		SoundTemplate.sInitialized = false;
	}

	protected static void Serialize()
	{
		if(SoundTemplate.sInitialized) return;
		SoundTemplate.sInitialized = true;

		ConfigManager.Initialize();

		SoundTemplate.msData.Clear();
        string[] temp = SoundTemplate.sCSV.Split(new string[] { "%-%\n" }, System.StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < temp.Length; ++i)
		{
			string[] element = temp[i].Split(new string[] { "%^%" }, System.StringSplitOptions.None);

			SoundTemplate newData = new SoundTemplate();
			newData.key = element[0];
			newData.ClipPath = element[1];
				// Delay and volume use the invariant culture. A value that fails to parse, or a
				// blank cell, gives 0, so a missing volume reads as silent.
				float.TryParse(element[2], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.Delay);
				float.TryParse(element[3], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.volume);
				// bool.TryParse accepts "true" or "false" in any letter case, with surrounding
				// spaces allowed. Anything else, such as "1" or "yes", gives false.
				bool.TryParse(element[4], out newData.IsLoop);

			SoundTemplate.msData.Add(newData.key, newData);
		}
	}

	public static List< SoundTemplate > Lis(params object[] keys)
	{
		SoundTemplate.Serialize();

		string elementKeys = string.Empty;
		foreach(var key in keys)
		{
			elementKeys += key.ToString() + ":";
		}

		List< SoundTemplate > td = new List< SoundTemplate >();
		foreach(KeyValuePair< string, SoundTemplate > data in SoundTemplate.msData)
		{
			if(( data.Key + ":" ).StartsWith(elementKeys) == false) continue;

			td.Add(data.Value);
		}
		return td;
	}

	public static Dictionary< string, SoundTemplate > Dic()
	{
		SoundTemplate.Serialize();

		return SoundTemplate.msData;
	}

	/// <summary>
	/// Joins the arguments with ":" and returns the matching sound, or null when none matches.
	/// </summary>
	public static SoundTemplate Tem(params object[] keys)
	{
		SoundTemplate.Serialize();

		string elementKeys = keys[0].ToString();
		if(keys.Length > 1)
		{
			for(int k = 1; k < keys.Length; ++k)
			{
				elementKeys += ":" + keys[k].ToString();
			}
		}

		SoundTemplate ret;
		if(SoundTemplate.msData.TryGetValue(elementKeys, out ret) == true)
		{
			return ret;
		}

		return null;
	}
}
