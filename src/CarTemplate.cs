/*
 * Parses the car table into a static dictionary on first use after SetSerializeCsv. Each row
 * carries display and prefab names, unlock numbers, effect names, stats and a list of characters
 * resolved through CharacterTemplate.Tem. AITemplate and HostTemplate look cars up here while they
 * parse, so this table is usually parsed during their first parse.
 */
using System.Collections.Generic;
using System.Globalization;

public class CarTemplate
{
    public string key;
    public int Index;
    public string Name;
    public string Icon;
    public int OpenLevel;
    public int UnlockAds;
    public string PrefabsName;
    public string accelerateEffect;
    public string driveEffect;
    public CharacterTemplate Characters;
    public float CharacterFlyOutScale;
    public int Star;
    public float HP;
    public float Power;

	public List< CharacterTemplate > CharactersList = new List< CharacterTemplate >();
	protected static Dictionary< string, CarTemplate > msData = new Dictionary< string, CarTemplate >();

	protected static string sCSV = string.Empty;
	protected static bool sInitialized = false;

	public static void SetSerializeCsv(string csv)
	{
		CarTemplate.sCSV = csv;
		CarTemplate.sInitialized = false;
	}

	protected static void Serialize()
	{
		if(CarTemplate.sInitialized) return;
		CarTemplate.sInitialized = true;

		ConfigManager.Initialize();

		CarTemplate.msData.Clear();
        string[] temp = CarTemplate.sCSV.Split(new string[] { "%-%\n" }, System.StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < temp.Length; ++i)
		{
			string[] element = temp[i].Split(new string[] { "%^%" }, System.StringSplitOptions.None);

			CarTemplate newData = new CarTemplate();
			newData.key = element[0];
				// int.TryParse is given no culture here, so it uses the current one. Text such as
				// "3.0" or an empty field fails, and the field stays 0.
				int.TryParse(element[1], out newData.Index);
			newData.Name = element[2];
			newData.Icon = element[3];
				int.TryParse(element[4], out newData.OpenLevel);
				int.TryParse(element[5], out newData.UnlockAds);
			newData.PrefabsName = element[6];
			newData.accelerateEffect = element[7];
			newData.driveEffect = element[8];
			{
				// Field 9 lists character keys separated by commas, and empty pieces are skipped.
				// An unknown key adds a null entry, because CharacterTemplate.Tem returns null for
				// a missing key. Characters is the first entry, or null when the list is empty.
				string[] keys = element[9].Split(',');
				for(int k = 0; k < keys.Length; ++k)
				{
					if(keys[k] == string.Empty) continue;
					newData.CharactersList.Add(CharacterTemplate.Tem(keys[k]));
				}
			}
			if(newData.CharactersList.Count > 0) newData.Characters = newData.CharactersList[0];

				float.TryParse(element[10], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.CharacterFlyOutScale);
				int.TryParse(element[11], out newData.Star);
				float.TryParse(element[12], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.HP);
				float.TryParse(element[13], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.Power);

			// A duplicate key throws ArgumentException here.
			CarTemplate.msData.Add(newData.key, newData);
		}
	}

	public static List< CarTemplate > Lis(params object[] keys)
	{
		CarTemplate.Serialize();

		string elementKeys = string.Empty;
		foreach(var key in keys)
		{
			elementKeys += key.ToString() + ":";
		}

		List< CarTemplate > td = new List< CarTemplate >();
		foreach(KeyValuePair< string, CarTemplate > data in CarTemplate.msData)
		{
			if(( data.Key + ":" ).StartsWith(elementKeys) == false) continue;

			td.Add(data.Value);
		}
		return td;
	}

	public static Dictionary< string, CarTemplate > Dic()
	{
		CarTemplate.Serialize();

		return CarTemplate.msData;
	}

	/// <summary>
	/// Returns the row for the colon-joined key, or null. HostTemplate and AITemplate pass single
	/// keys through this method while they parse.
	/// </summary>
	public static CarTemplate Tem(params object[] keys)
	{
		CarTemplate.Serialize();

		string elementKeys = keys[0].ToString();
		if(keys.Length > 1)
		{
			for(int k = 1; k < keys.Length; ++k)
			{
				elementKeys += ":" + keys[k].ToString();
			}
		}

		CarTemplate ret;
		if(CarTemplate.msData.TryGetValue(elementKeys, out ret) == true)
		{
			return ret;
		}

		return null;
	}
}
