/*
 * Parses a ten-column level table into a static dictionary on first lookup after SetSerializeCsv.
 * Every column except the key is kept as raw text; nothing here splits or converts AIs,
 * AIsDirection, FogColor or the other fields. Rows are read through Tem, Lis or the dictionary
 * returned by Dic.
 */
using System.Collections.Generic;

public class LevelInfoTemplate
{
    public string key;
    public string JsonName;
    public string TireEffectName;
    public string TraceEffectName;
    public string AIs;
    public string AIsDirection;
    public string SkyBox;
    public string FogColor;
    public string LevelType;
    public string Box;

	protected static Dictionary< string, LevelInfoTemplate > msData = new Dictionary< string, LevelInfoTemplate >();

	protected static string sCSV = string.Empty;
	protected static bool sInitialized = false;

	public static void SetSerializeCsv(string csv)
	{
		LevelInfoTemplate.sCSV = csv;
		LevelInfoTemplate.sInitialized = false;
	}

	protected static void Serialize()
	{
		if(LevelInfoTemplate.sInitialized) return;
		LevelInfoTemplate.sInitialized = true;

		ConfigManager.Initialize();

		LevelInfoTemplate.msData.Clear();
        // Each record needs ten fields. A short record throws IndexOutOfRangeException; a
        // trailing "%-%" plus LF is dropped.
        string[] temp = LevelInfoTemplate.sCSV.Split(new string[] { "%-%\n" }, System.StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < temp.Length; ++i)
		{
			string[] element = temp[i].Split(new string[] { "%^%" }, System.StringSplitOptions.None);

			LevelInfoTemplate newData = new LevelInfoTemplate();
			newData.key = element[0];
			newData.JsonName = element[1];
			newData.TireEffectName = element[2];
			newData.TraceEffectName = element[3];
			// Stored exactly as written in the table, commas included. Whatever reads these fields
			// has to do any splitting itself.
			newData.AIs = element[4];
			newData.AIsDirection = element[5];
			newData.SkyBox = element[6];
			newData.FogColor = element[7];
			newData.LevelType = element[8];
			newData.Box = element[9];

			// A duplicate level key throws ArgumentException.
			LevelInfoTemplate.msData.Add(newData.key, newData);
		}
	}

	public static List< LevelInfoTemplate > Lis(params object[] keys)
	{
		LevelInfoTemplate.Serialize();

		string elementKeys = string.Empty;
		foreach(var key in keys)
		{
			elementKeys += key.ToString() + ":";
		}

		List< LevelInfoTemplate > td = new List< LevelInfoTemplate >();
		foreach(KeyValuePair< string, LevelInfoTemplate > data in LevelInfoTemplate.msData)
		{
			// A trailing colon is added to both sides so that only whole key parts match. "lv:1:"
			// matches "lv:1" but not "lv:10".
			if(( data.Key + ":" ).StartsWith(elementKeys) == false) continue;

			td.Add(data.Value);
		}
		return td;
	}

	public static Dictionary< string, LevelInfoTemplate > Dic()
	{
		LevelInfoTemplate.Serialize();

		return LevelInfoTemplate.msData;
	}

	/// <summary>
	/// Returns null for an unknown key, so callers need to check the result before using it.
	/// </summary>
	public static LevelInfoTemplate Tem(params object[] keys)
	{
		LevelInfoTemplate.Serialize();

		string elementKeys = keys[0].ToString();
		if(keys.Length > 1)
		{
			for(int k = 1; k < keys.Length; ++k)
			{
				elementKeys += ":" + keys[k].ToString();
			}
		}

		LevelInfoTemplate ret;
		if(LevelInfoTemplate.msData.TryGetValue(elementKeys, out ret) == true)
		{
			return ret;
		}

		return null;
	}
}
