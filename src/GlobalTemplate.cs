/*
 * Parses a two-column table of named float values into a static dictionary on first lookup after
 * SetSerializeCsv. Each key maps to one number.
 */
using System.Collections.Generic;
using System.Globalization;

public class GlobalTemplate
{
    public string key;
    public float value;

	protected static Dictionary< string, GlobalTemplate > msData = new Dictionary< string, GlobalTemplate >();

	protected static string sCSV = string.Empty;
	protected static bool sInitialized = false;

	public static void SetSerializeCsv(string csv)
	{
		GlobalTemplate.sCSV = csv;
		GlobalTemplate.sInitialized = false;
	}

	protected static void Serialize()
	{
		if(GlobalTemplate.sInitialized) return;
		GlobalTemplate.sInitialized = true;

		ConfigManager.Initialize();

		GlobalTemplate.msData.Clear();
        string[] temp = GlobalTemplate.sCSV.Split(new string[] { "%-%\n" }, System.StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < temp.Length; ++i)
		{
			string[] element = temp[i].Split(new string[] { "%^%" }, System.StringSplitOptions.None);

			GlobalTemplate newData = new GlobalTemplate();
			newData.key = element[0];
				// The number uses the invariant culture, so "0.5" parses under any system locale.
				// Text that fails to parse, or an empty field, leaves value at 0.
				float.TryParse(element[1], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.value);

			GlobalTemplate.msData.Add(newData.key, newData);
		}
	}

	/// <summary>
	/// Returns every row whose key starts with the given keys, joined with colons and ending in a
	/// colon. With Lis("speed"), "speed" and "speed:max" match but "speedup" does not.
	/// </summary>
	public static List< GlobalTemplate > Lis(params object[] keys)
	{
		GlobalTemplate.Serialize();

		string elementKeys = string.Empty;
		foreach(var key in keys)
		{
			elementKeys += key.ToString() + ":";
		}

		List< GlobalTemplate > td = new List< GlobalTemplate >();
		foreach(KeyValuePair< string, GlobalTemplate > data in GlobalTemplate.msData)
		{
			if(( data.Key + ":" ).StartsWith(elementKeys) == false) continue;

			td.Add(data.Value);
		}
		return td;
	}

	public static Dictionary< string, GlobalTemplate > Dic()
	{
		GlobalTemplate.Serialize();

		return GlobalTemplate.msData;
	}

	/// <summary>
	/// Returns the row stored under the arguments joined with ":", or null when no row has that
	/// exact key.
	/// </summary>
	public static GlobalTemplate Tem(params object[] keys)
	{
		GlobalTemplate.Serialize();

		string elementKeys = keys[0].ToString();
		if(keys.Length > 1)
		{
			for(int k = 1; k < keys.Length; ++k)
			{
				elementKeys += ":" + keys[k].ToString();
			}
		}

		GlobalTemplate ret;
		if(GlobalTemplate.msData.TryGetValue(elementKeys, out ret) == true)
		{
			return ret;
		}

		return null;
	}
}
