using System.Collections.Generic;

/// <summary>
/// Theme record per key. The text is kept here; nothing looks a theme up yet.
/// </summary>
public class ThemeTemplate
{
    public string key;

	protected static Dictionary< string, ThemeTemplate > msData = new Dictionary< string, ThemeTemplate >();

	protected static string sCSV = string.Empty;
	protected static bool sInitialized = false;

	public static void SetSerializeCsv(string csv)
	{
		ThemeTemplate.sCSV = csv;
		ThemeTemplate.sInitialized = false;
	}
}
