/*
 * Parses a store table into a static dictionary on first lookup after SetSerializeCsv. Each row
 * has a slot number, an index and a weapon list resolved through WeaponTemplate.Tem, with the
 * first weapon kept in Weapon.
 */
using System.Collections.Generic;

public class StoreTemplate
{
    public string key;
    public int Slot;
    public int Index;
    public WeaponTemplate Weapon;

	public List< WeaponTemplate > WeaponList = new List< WeaponTemplate >();
	protected static Dictionary< string, StoreTemplate > msData = new Dictionary< string, StoreTemplate >();

	protected static string sCSV = string.Empty;
	protected static bool sInitialized = false;

	public static void SetSerializeCsv(string csv)
	{
		StoreTemplate.sCSV = csv;
		StoreTemplate.sInitialized = false;
	}

	protected static void Serialize()
	{
		if(StoreTemplate.sInitialized) return;
		StoreTemplate.sInitialized = true;

		ConfigManager.Initialize();

		StoreTemplate.msData.Clear();
        string[] temp = StoreTemplate.sCSV.Split(new string[] { "%-%\n" }, System.StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < temp.Length; ++i)
		{
			string[] element = temp[i].Split(new string[] { "%^%" }, System.StringSplitOptions.None);

			StoreTemplate newData = new StoreTemplate();
			newData.key = element[0];
				// Slot and Index are parsed with the current culture. A non-integer cell such as
				// "2.0" or a blank one leaves the field at 0.
				int.TryParse(element[1], out newData.Slot);
				int.TryParse(element[2], out newData.Index);
			{
				// Field 3 is a comma list of weapon keys, and empty pieces are skipped. A blank
				// field leaves WeaponList empty and Weapon null.
				string[] keys = element[3].Split(',');
				for(int k = 0; k < keys.Length; ++k)
				{
					if(keys[k] == string.Empty) continue;
					newData.WeaponList.Add(WeaponTemplate.Tem(keys[k]));
				}
			}
			if(newData.WeaponList.Count > 0) newData.Weapon = newData.WeaponList[0];

			StoreTemplate.msData.Add(newData.key, newData);
		}
	}

	/// <summary>
	/// Keeps rows whose key plus ":" starts with the joined arguments plus ":". With no arguments,
	/// every row is returned.
	/// </summary>
	public static List< StoreTemplate > Lis(params object[] keys)
	{
		StoreTemplate.Serialize();

		string elementKeys = string.Empty;
		foreach(var key in keys)
		{
			elementKeys += key.ToString() + ":";
		}

		List< StoreTemplate > td = new List< StoreTemplate >();
		foreach(KeyValuePair< string, StoreTemplate > data in StoreTemplate.msData)
		{
			if(( data.Key + ":" ).StartsWith(elementKeys) == false) continue;

			td.Add(data.Value);
		}
		return td;
	}

	public static Dictionary< string, StoreTemplate > Dic()
	{
		StoreTemplate.Serialize();

		return StoreTemplate.msData;
	}

	public static StoreTemplate Tem(params object[] keys)
	{
		StoreTemplate.Serialize();

		string elementKeys = keys[0].ToString();
		if(keys.Length > 1)
		{
			for(int k = 1; k < keys.Length; ++k)
			{
				elementKeys += ":" + keys[k].ToString();
			}
		}

		StoreTemplate ret;
		if(StoreTemplate.msData.TryGetValue(elementKeys, out ret) == true)
		{
			return ret;
		}

		return null;
	}
}
