/*
 * Parses the strings text lazily into a static dictionary keyed by each record's first field.
 * SetSerializeCsv stores new text and clears the flag, and the next Lis, Dic or Tem call runs
 * Serialize to rebuild the dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// Localized text per key, read from the strings file of the chosen language.
/// </summary>
public class StringTemplate
{
    public string key;
    public string text;

	protected static Dictionary< string, StringTemplate > msData = new Dictionary< string, StringTemplate >();

	protected static string sCSV = string.Empty;
	protected static bool sInitialized = false;

	public static void SetSerializeCsv(string csv)
	{
		StringTemplate.sCSV = csv;
		StringTemplate.sInitialized = false;
	}

	protected static void Serialize()
	{
		if(StringTemplate.sInitialized) return;
		// The flag is set before parsing. If a record throws, later calls skip the reparse and see
		// only the records added so far, until SetSerializeCsv runs again.
		StringTemplate.sInitialized = true;

		ConfigManager.Initialize();

		StringTemplate.msData.Clear();
        // Records end with "%-%\n" and fields are split by "%^%". A record with no "%^%" throws
        // IndexOutOfRangeException at element[1], and a repeated key throws ArgumentException from
        // Add.
        string[] temp = StringTemplate.sCSV.Split(new string[] { "%-%\n" }, System.StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < temp.Length; ++i)
		{
			string[] element = temp[i].Split(new string[] { "%^%" }, System.StringSplitOptions.None);

			StringTemplate newData = new StringTemplate();
			newData.key = element[0];
			newData.text = element[1];

			StringTemplate.msData.Add(newData.key, newData);
		}
	}

	public static List< StringTemplate > Lis(params object[] keys)
	{
		StringTemplate.Serialize();

		string elementKeys = string.Empty;
		foreach(var key in keys)
		{
			elementKeys += key.ToString() + ":";
		}

		List< StringTemplate > td = new List< StringTemplate >();
		foreach(KeyValuePair< string, StringTemplate > data in StringTemplate.msData)
		{
			// Appending ":" makes the match cover whole segments: Lis("a") builds the prefix "a:",
			// which matches "a" and "a:b" but not "ab".
			if(( data.Key + ":" ).StartsWith(elementKeys) == false) continue;

			td.Add(data.Value);
		}
		return td;
	}

	public static Dictionary< string, StringTemplate > Dic()
	{
		StringTemplate.Serialize();

		return StringTemplate.msData;
	}

	public static StringTemplate Tem(params object[] keys)
	{
		StringTemplate.Serialize();

		// Tem("a", 2) looks up "a:2". With no arguments, keys[0] throws, and a missing key gives
		// null.
		string elementKeys = keys[0].ToString();
		if(keys.Length > 1)
		{
			for(int k = 1; k < keys.Length; ++k)
			{
				elementKeys += ":" + keys[k].ToString();
			}
		}

		StringTemplate ret;
		if(StringTemplate.msData.TryGetValue(elementKeys, out ret) == true)
		{
			return ret;
		}

		return null;
	}
}
