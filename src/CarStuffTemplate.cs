/*
 * Maps each key to a row naming a list of weapons plus two raw text fields, Trans and Zone. The
 * row is parsed on first lookup after SetSerializeCsv, with the weapon keys resolved through
 * WeaponTemplate.Tem.
 */
using System.Collections.Generic;

public class CarStuffTemplate
{
    public string key;
    public WeaponTemplate Weapon;
    public string Trans;
    public string Zone;

	/// <summary>
	/// Weapons are stored in the order listed in field 1, and Weapon is set to the first of them.
	/// An empty field leaves the list empty and Weapon null.
	/// </summary>
	public List< WeaponTemplate > WeaponList = new List< WeaponTemplate >();
	protected static Dictionary< string, CarStuffTemplate > msData = new Dictionary< string, CarStuffTemplate >();

	protected static string sCSV = string.Empty;
	protected static bool sInitialized = false;

	public static void SetSerializeCsv(string csv)
	{
		CarStuffTemplate.sCSV = csv;
		CarStuffTemplate.sInitialized = false;
	}

	protected static void Serialize()
	{
		if(CarStuffTemplate.sInitialized) return;
		CarStuffTemplate.sInitialized = true;

		ConfigManager.Initialize();

		CarStuffTemplate.msData.Clear();
        // Each record needs four fields. A short record throws IndexOutOfRangeException; the
        // empty entry left by a trailing separator is dropped.
        string[] temp = CarStuffTemplate.sCSV.Split(new string[] { "%-%\n" }, System.StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < temp.Length; ++i)
		{
			string[] element = temp[i].Split(new string[] { "%^%" }, System.StringSplitOptions.None);

			CarStuffTemplate newData = new CarStuffTemplate();
			newData.key = element[0];
			{
				string[] keys = element[1].Split(',');
				for(int k = 0; k < keys.Length; ++k)
				{
					if(keys[k] == string.Empty) continue;
					newData.WeaponList.Add(WeaponTemplate.Tem(keys[k]));
				}
			}
			if(newData.WeaponList.Count > 0) newData.Weapon = newData.WeaponList[0];

			newData.Trans = element[2];
			newData.Zone = element[3];

			// Two records with the same key make Add throw ArgumentException, which stops the
			// parse partway.
			CarStuffTemplate.msData.Add(newData.key, newData);
		}
	}

	public static List< CarStuffTemplate > Lis(params object[] keys)
	{
		CarStuffTemplate.Serialize();

		string elementKeys = string.Empty;
		foreach(var key in keys)
		{
			elementKeys += key.ToString() + ":";
		}

		List< CarStuffTemplate > td = new List< CarStuffTemplate >();
		foreach(KeyValuePair< string, CarStuffTemplate > data in CarStuffTemplate.msData)
		{
			if(( data.Key + ":" ).StartsWith(elementKeys) == false) continue;

			td.Add(data.Value);
		}
		return td;
	}

	/// <summary>
	/// Returns the shared dictionary itself rather than a copy. Edits made through it are seen by
	/// Tem and Lis, and a later reparse clears it in place.
	/// </summary>
	public static Dictionary< string, CarStuffTemplate > Dic()
	{
		CarStuffTemplate.Serialize();

		return CarStuffTemplate.msData;
	}

	/// <summary>
	/// Looks up the exact colon-joined key, so Tem("x", 2) finds "x:2". It returns null when the
	/// key is absent and throws IndexOutOfRangeException when called with no arguments.
	/// </summary>
	public static CarStuffTemplate Tem(params object[] keys)
	{
		CarStuffTemplate.Serialize();

		string elementKeys = keys[0].ToString();
		if(keys.Length > 1)
		{
			for(int k = 1; k < keys.Length; ++k)
			{
				elementKeys += ":" + keys[k].ToString();
			}
		}

		CarStuffTemplate ret;
		if(CarStuffTemplate.msData.TryGetValue(elementKeys, out ret) == true)
		{
			return ret;
		}

		return null;
	}
}
