/*
 * Holds one row of AI tuning data per key, parsed lazily from a text table into a static
 * dictionary. SetSerializeCsv stores the raw text and clears the parsed flag. The next call to
 * Lis, Dic or Tem runs Serialize, which splits the text into records and fields, resolves the
 * comma-separated car keys through CarTemplate.Tem and fills msData. Lookups then read that shared
 * dictionary.
 */
using System.Collections.Generic;
using System.Globalization;

public class AITemplate
{
    public string key;
    public CarTemplate car;
    public string VehicleType;
    public string WL;
    public string WR;
    public string WF;
    public string WB;
    public string WT;
    public float HPBase;
    public float waitingDistance;
    public float mcf_accelerate_duration;
    public float approachDistance;
    public float approachSpeed;
    public float radarCastDistance;
    public float waitDistance;
    public float waitScale;
    public float idlingDistance;
    public float idlingScale;
    public float pursuitDistance;
    public float pursuitScale;
    public float sprintDistance;
    public float sprintScale;

	public List< CarTemplate > carList = new List< CarTemplate >();

	protected static Dictionary< string, AITemplate > msData = new Dictionary< string, AITemplate >();

	protected static string sCSV = string.Empty;
	protected static bool sInitialized = false;

	public static void SetSerializeCsv(string csv)
	{
		AITemplate.sCSV = csv;
		AITemplate.sInitialized = false;
	}

	protected static void Serialize()
	{
		if(AITemplate.sInitialized) return;
		// The flag is set before ConfigManager.Initialize runs, so a reentrant Serialize returns
		// at once. If Initialize is loading for the first time, it calls SetSerializeCsv, and the
		// text that call supplies is the text parsed below.
		AITemplate.sInitialized = true;

		ConfigManager.Initialize();

		AITemplate.msData.Clear();
        // Records end with "%-%" and a bare LF, and fields are split on "%^%". Every record needs
        // 22 fields, so a short record throws IndexOutOfRangeException; the empty entry after the
        // last separator is dropped.
        string[] temp = AITemplate.sCSV.Split(new string[] { "%-%\n" }, System.StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < temp.Length; ++i)
		{
			string[] element = temp[i].Split(new string[] { "%^%" }, System.StringSplitOptions.None);

			AITemplate newData = new AITemplate();
			newData.key = element[0];
			{
				// Field 1 is a comma list of car keys, and empty pieces are skipped, as in "a,,b".
				// A blank field therefore leaves carList empty and car null. A key CarTemplate.Tem
				// cannot find adds a null entry.
				string[] keys = element[1].Split(',');
				for(int k = 0; k < keys.Length; ++k)
				{
					if(keys[k] == string.Empty) continue;
					newData.carList.Add(CarTemplate.Tem(keys[k]));
				}
			}
			if(newData.carList.Count > 0) newData.car = newData.carList[0];

			newData.VehicleType = element[2];
			newData.WL = element[3];
			newData.WR = element[4];
			newData.WF = element[5];
			newData.WB = element[6];
			newData.WT = element[7];
				// A value that fails to parse leaves the field at 0 rather than throwing. The
				// invariant culture makes "1.5" read the same under any system locale.
				float.TryParse(element[8], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.HPBase);
				float.TryParse(element[9], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.waitingDistance);
				float.TryParse(element[10], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.mcf_accelerate_duration);
				float.TryParse(element[11], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.approachDistance);
				float.TryParse(element[12], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.approachSpeed);
				float.TryParse(element[13], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.radarCastDistance);
				float.TryParse(element[14], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.waitDistance);
				float.TryParse(element[15], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.waitScale);
				float.TryParse(element[16], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.idlingDistance);
				float.TryParse(element[17], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.idlingScale);
				float.TryParse(element[18], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.pursuitDistance);
				float.TryParse(element[19], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.pursuitScale);
				float.TryParse(element[20], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.sprintDistance);
				float.TryParse(element[21], NumberStyles.Float, CultureInfo.InvariantCulture, out newData.sprintScale);

			AITemplate.msData.Add(newData.key, newData);
		}
	}

	/// <summary>
	/// Each argument is followed by a colon, and a row is kept when its key plus a colon starts
	/// with that prefix. Lis("a", 1) builds "a:1:", which matches "a:1" and "a:1:2" but not "a:10".
	/// With no arguments the prefix is empty and every row is returned.
	/// </summary>
	public static List< AITemplate > Lis(params object[] keys)
	{
		AITemplate.Serialize();

		string elementKeys = string.Empty;
		foreach(var key in keys)
		{
			elementKeys += key.ToString() + ":";
		}

		List< AITemplate > td = new List< AITemplate >();
		foreach(KeyValuePair< string, AITemplate > data in AITemplate.msData)
		{
			if(( data.Key + ":" ).StartsWith(elementKeys) == false) continue;

			td.Add(data.Value);
		}
		return td;
	}

	public static Dictionary< string, AITemplate > Dic()
	{
		AITemplate.Serialize();

		return AITemplate.msData;
	}

	public static AITemplate Tem(params object[] keys)
	{
		AITemplate.Serialize();

		string elementKeys = keys[0].ToString();
		if(keys.Length > 1)
		{
			for(int k = 1; k < keys.Length; ++k)
			{
				elementKeys += ":" + keys[k].ToString();
			}
		}

		AITemplate ret;
		if(AITemplate.msData.TryGetValue(elementKeys, out ret) == true)
		{
			return ret;
		}

		return null;
	}
}
