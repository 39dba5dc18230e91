/*
 * Holds the tuning data for a player-controlled car per key, parsed on first lookup after
 * SetSerializeCsv. Each row resolves a comma list of car keys through CarTemplate.Tem, keeps five
 * raw wheel strings, and parses a health scale and motor, rpm and brake numbers. Callers read rows
 * through Tem, Lis or the shared dictionary from Dic.
 */
using System.Collections.Generic;
using System.Globalization;

public class HostTemplate
{
    public string key;
    public CarTemplate car;
    public string WL;
    public string WR;
    public string WF;
    public string WB;
    public string WT;
    public float HPScale;
    public float mcf_accelerate_sprintForce;
    public float mcf_accelerate_duration;
    public float mcf_idle_drive_rpm;
    public float mcf_accelerate_max_rpm;
    public float mcf_max_rpm;
    public float mcf_max_motorTorque;
    public float mcf_accelerate_max_motorTorque;
    public float mcf_max_brakeTorque;

	/// <summary>
	/// Filled in the order listed in field 1, skipping empty pieces. A key with no CarTemplate row
	/// adds null. car is the first entry, or null when the list is empty.
	/// </summary>
	public List< CarTemplate > carList = new List< CarTemplate >();
	protected static Dictionary< string, HostTemplate > msData = new Dictionary< string, HostTemplate >();

	protected static string sCSV = string.Empty;
	protected static bool sInitialized = false;

	public static void SetSerializeCsv(string csv)
	{
		HostTemplate.sCSV = csv;
		HostTemplate.sInitialized = false;
	}

	protected static void Serialize()
	{
		if(HostTemplate.sInitialized) return;
		HostTemplate.sInitialized = true;

		ConfigManager.Initialize();

		HostTemplate.msData.Clear();
        string[] temp = HostTemplate.sCSV.Split(new string[] { "%-%\n" }, System.StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < temp.Length; ++i)
		{
			string[] element = temp[i].Split(new string[] { "%^%" }, System.StringSplitOptions.None);

			HostTemplate newData = new HostTemplate();
			newData.key = element[0];
			{
				string[] keys = element[1].Split(',');
				for(int k = 0; k < keys.Length; ++k)
				{
					if(keys[k] == string.Empty) continue;
					newData.carList.Add(CarTemplate.Tem(keys[k]));
				}
			}
			if(newData.carList.Count > 0) newData.car = newData.carList[0];

			newData.WL = element[2];
			newData.WR = element[3];
			newData.WF = element[4];
			newData.WB = element[5];
			newData.WT = element[6];
				// Each number is parsed with the invariant culture. A field that fails to parse
				// keeps 0, so a blank HPScale cell reads as 0, not 1.
				float.TryParse(element[7], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.HPScale);
				float.TryParse(element[8], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.mcf_accelerate_sprintForce);
				float.TryParse(element[9], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.mcf_accelerate_duration);
				float.TryParse(element[10], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.mcf_idle_drive_rpm);
				float.TryParse(element[11], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.mcf_accelerate_max_rpm);
				float.TryParse(element[12], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.mcf_max_rpm);
				float.TryParse(element[13], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.mcf_max_motorTorque);
				float.TryParse(element[14], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.mcf_accelerate_max_motorTorque);
				float.TryParse(element[15], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.mcf_max_brakeTorque);

			// Two records with the same key throw ArgumentException here. Records already added
			// stay in msData.
			HostTemplate.msData.Add(newData.key, newData);
		}
	}

	/// <summary>
	/// Matches key prefixes on whole colon-separated parts. Lis("host", 1) matches "host:1" and
	/// "host:1:x" but not "host:12".
	/// </summary>
	public static List< HostTemplate > Lis(params object[] keys)
	{
		HostTemplate.Serialize();

		string elementKeys = string.Empty;
		foreach(var key in keys)
		{
			elementKeys += key.ToString() + ":";
		}

		List< HostTemplate > td = new List< HostTemplate >();
		foreach(KeyValuePair< string, HostTemplate > data in HostTemplate.msData)
		{
			if(( data.Key + ":" ).StartsWith(elementKeys) == false) continue;

			td.Add(data.Value);
		}
		return td;
	}

	public static Dictionary< string, HostTemplate > Dic()
	{
		HostTemplate.Serialize();

		return HostTemplate.msData;
	}

	/// <summary>
	/// Joins the arguments with ":" and returns the exact match or null. Tem() with no arguments
	/// throws IndexOutOfRangeException.
	/// </summary>
	public static HostTemplate Tem(params object[] keys)
	{
		HostTemplate.Serialize();

		string elementKeys = keys[0].ToString();
		if(keys.Length > 1)
		{
			for(int k = 1; k < keys.Length; ++k)
			{
				elementKeys += ":" + keys[k].ToString();
			}
		}

		HostTemplate ret;
		if(HostTemplate.msData.TryGetValue(elementKeys, out ret) == true)
		{
			return ret;
		}

		return null;
	}
}
