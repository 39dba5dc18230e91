/*
 * Weapon records, parsed lazily from a CSV string into a static dictionary keyed by the first
 * field. SetSerializeCsv stores the text and clears the flag. The next Lis, Dic or Tem call runs
 * Serialize, which calls ConfigManager.Initialize, empties the dictionary and rebuilds it.
 * Per-level columns are kept as raw strings, and WeaponHelper.GetFloat later picks the entry for a
 * level.
 */
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Weapon record. CD, AP, HP, Power and Duration hold one value per level, separated by ",".
/// </summary>
public class WeaponTemplate
{
    public string key;
    public string Helper;
    public string Icon;
    public string PrefabsName;
    public float ResumeTime;
    public string Duration;
    public string CD;
    public string AP;
    public string HP;
    public string Power;
    public string AttackArea;
    public string HitEffect;
    public string FireEffect;
    public string FireRotate;
    public float TargetRadius;

	protected static Dictionary< string, WeaponTemplate > msData = new Dictionary< string, WeaponTemplate >();

	protected static string sCSV = string.Empty;
	protected static bool sInitialized = false;

	public static void SetSerializeCsv(string csv)
	{
		WeaponTemplate.sCSV = csv;
		WeaponTemplate.sInitialized = false;
	}

	protected static void Serialize()
	{
		if(WeaponTemplate.sInitialized) return;
		// The flag is set first, so a record that throws leaves the earlier records in place and
		// later lookups don't retry.
		WeaponTemplate.sInitialized = true;

		ConfigManager.Initialize();

		WeaponTemplate.msData.Clear();
        // Each record needs fifteen fields, and a short one throws IndexOutOfRangeException.
        string[] temp = WeaponTemplate.sCSV.Split(new string[] { "%-%\n" }, System.StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < temp.Length; ++i)
		{
			string[] element = temp[i].Split(new string[] { "%^%" }, System.StringSplitOptions.None);

			WeaponTemplate newData = new WeaponTemplate();
			newData.key = element[0];
			newData.Helper = element[1];
			newData.Icon = element[2];
			newData.PrefabsName = element[3];
				// TryParse leaves the value at 0 when the field is empty or not a number. The
				// invariant culture reads "1.5" the same in every locale.
				float.TryParse(element[4], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.ResumeTime);
			newData.Duration = element[5];
			newData.CD = element[6];
			newData.AP = element[7];
			newData.HP = element[8];
			newData.Power = element[9];
			newData.AttackArea = element[10];
			newData.HitEffect = element[11];
			newData.FireEffect = element[12];
			newData.FireRotate = element[13];
				float.TryParse(element[14], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.TargetRadius);

			// A second record with the same key throws ArgumentException.
			WeaponTemplate.msData.Add(newData.key, newData);
		}
	}

	public static List< WeaponTemplate > Lis(params object[] keys)
	{
		WeaponTemplate.Serialize();

		string elementKeys = string.Empty;
		foreach(var key in keys)
		{
			elementKeys += key.ToString() + ":";
		}

		List< WeaponTemplate > td = new List< WeaponTemplate >();
		foreach(KeyValuePair< string, WeaponTemplate > data in WeaponTemplate.msData)
		{
			// Lis("T1") builds the prefix "T1:", which matches "T1" and "T1:x" but not "T10".
			if(( data.Key + ":" ).StartsWith(elementKeys) == false) continue;

			td.Add(data.Value);
		}
		return td;
	}

	/// <summary>
	/// Returns the dictionary itself, so a caller's changes stay until the next reparse.
	/// </summary>
	public static Dictionary< string, WeaponTemplate > Dic()
	{
		WeaponTemplate.Serialize();

		return WeaponTemplate.msData;
	}

	public static WeaponTemplate Tem(params object[] keys)
	{
		WeaponTemplate.Serialize();

		// Tem("T1", 2) looks up "T1:2". With no arguments, keys[0] throws, and a missing key gives
		// null.
		string elementKeys = keys[0].ToString();
		if(keys.Length > 1)
		{
			for(int k = 1; k < keys.Length; ++k)
			{
				elementKeys += ":" + keys[k].ToString();
			}
		}

		WeaponTemplate ret;
		if(WeaponTemplate.msData.TryGetValue(elementKeys, out ret) == true)
		{
			return ret;
		}

		return null;
	}
}
