/*
 * Maps each key to an ordered list of StringTemplate rows, resolved through StringTemplate.Tem
 * when the table is parsed. The string table that ConfigManager loads depends on the system
 * language. Parsing first calls ConfigManager.Initialize, so the text resolved here comes from
 * that language-specific table.
 */
using System.Collections.Generic;

public class MessageTemplate
{
    public string key;
    public StringTemplate text;

	public List< StringTemplate > textList = new List< StringTemplate >();
	protected static Dictionary< string, MessageTemplate > msData = new Dictionary< string, MessageTemplate >();

	protected static string sCSV = string.Empty;
	protected static bool sInitialized = false;

	public static void SetSerializeCsv(string csv)
	{
		MessageTemplate.sCSV = csv;
		MessageTemplate.sInitialized = false;
	}

	protected static void Serialize()
	{
		if(MessageTemplate.sInitialized) return;
		MessageTemplate.sInitialized = true;

		ConfigManager.Initialize();

		MessageTemplate.msData.Clear();
        string[] temp = MessageTemplate.sCSV.Split(new string[] { "%-%\n" }, System.StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < temp.Length; ++i)
		{
			string[] element = temp[i].Split(new string[] { "%^%" }, System.StringSplitOptions.None);

			MessageTemplate newData = new MessageTemplate();
			newData.key = element[0];
			{
				// Field 1 is a comma list of string keys, and empty pieces are skipped. The
				// entries keep their listed order.
				string[] keys = element[1].Split(',');
				for(int k = 0; k < keys.Length; ++k)
				{
					if(keys[k] == string.Empty) continue;
					newData.textList.Add(StringTemplate.Tem(keys[k]));
				}
			}
			// text is the first resolved entry. It stays null when field 1 is blank.
			if(newData.textList.Count > 0) newData.text = newData.textList[0];

			// A repeated key throws ArgumentException from Add.
			MessageTemplate.msData.Add(newData.key, newData);
		}
	}

	public static List< MessageTemplate > Lis(params object[] keys)
	{
		MessageTemplate.Serialize();

		string elementKeys = string.Empty;
		foreach(var key in keys)
		{
			elementKeys += key.ToString() + ":";
		}

		List< MessageTemplate > td = new List< MessageTemplate >();
		foreach(KeyValuePair< string, MessageTemplate > data in MessageTemplate.msData)
		{
			if(( data.Key + ":" ).StartsWith(elementKeys) == false) continue;

			td.Add(data.Value);
		}
		return td;
	}

	/// <summary>
	/// Parses on first use, then returns the live dictionary. Edits to it change what Tem and Lis
	/// return.
	/// </summary>
	public static Dictionary< string, MessageTemplate > Dic()
	{
		MessageTemplate.Serialize();

		return MessageTemplate.msData;
	}

	public static MessageTemplate Tem(params object[] keys)
	{
		MessageTemplate.Serialize();

		string elementKeys = keys[0].ToString();
		if(keys.Length > 1)
		{
			for(int k = 1; k < keys.Length; ++k)
			{
				elementKeys += ":" + keys[k].ToString();
			}
		}

		MessageTemplate ret;
		if(MessageTemplate.msData.TryGetValue(elementKeys, out ret) == true)
		{
			return ret;
		}

		return null;
	}
}
