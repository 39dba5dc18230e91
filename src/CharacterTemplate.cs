/*
 * Parses a four-column character table, keyed by the first column, into a static dictionary the
 * first time it is read after SetSerializeCsv. Its fields refer to no other table. CarTemplate
 * resolves its character lists through Tem here.
 */
using System.Collections.Generic;

public class CharacterTemplate
{
    public string key;
    public string PrefabsName;
    public string AniLayerName;
    public string Trans;

	protected static Dictionary< string, CharacterTemplate > msData = new Dictionary< string, CharacterTemplate >();

	protected static string sCSV = string.Empty;
	protected static bool sInitialized = false;

	public static void SetSerializeCsv(string csv)
	{
		CharacterTemplate.sCSV = csv;
		CharacterTemplate.sInitialized = false;
	}

	protected static void Serialize()
	{
		if(CharacterTemplate.sInitialized) return;
		CharacterTemplate.sInitialized = true;

		ConfigManager.Initialize();

		CharacterTemplate.msData.Clear();
        string[] temp = CharacterTemplate.sCSV.Split(new string[] { "%-%\n" }, System.StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < temp.Length; ++i)
		{
			string[] element = temp[i].Split(new string[] { "%^%" }, System.StringSplitOptions.None);

			CharacterTemplate newData = new CharacterTemplate();
			// Fields are read by position, so a record needs at least four "%^%"-separated parts.
			// Extra parts are ignored.
			newData.key = element[0];
			newData.PrefabsName = element[1];
			newData.AniLayerName = element[2];
			newData.Trans = element[3];

			// A repeated key throws ArgumentException from Add.
			CharacterTemplate.msData.Add(newData.key, newData);
		}
	}

	public static List< CharacterTemplate > Lis(params object[] keys)
	{
		CharacterTemplate.Serialize();

		string elementKeys = string.Empty;
		foreach(var key in keys)
		{
			elementKeys += key.ToString() + ":";
		}

		List< CharacterTemplate > td = new List< CharacterTemplate >();
		foreach(KeyValuePair< string, CharacterTemplate > data in CharacterTemplate.msData)
		{
			if(( data.Key + ":" ).StartsWith(elementKeys) == false) continue;

			td.Add(data.Value);
		}
		return td;
	}

	public static Dictionary< string, CharacterTemplate > Dic()
	{
		CharacterTemplate.Serialize();

		return CharacterTemplate.msData;
	}

	/// <summary>
	/// A null argument throws NullReferenceException on ToString, and an empty argument list throws
	/// IndexOutOfRangeException. A key that is not found returns null rather than throwing.
	/// </summary>
	public static CharacterTemplate Tem(params object[] keys)
	{
		CharacterTemplate.Serialize();

		string elementKeys = keys[0].ToString();
		if(keys.Length > 1)
		{
			for(int k = 1; k < keys.Length; ++k)
			{
				elementKeys += ":" + keys[k].ToString();
			}
		}

		CharacterTemplate ret;
		if(CharacterTemplate.msData.TryGetValue(elementKeys, out ret) == true)
		{
			return ret;
		}

		return null;
	}
}
