/*
 * Loads the text of every template table from Unity Resources and hands it to each template's
 * SetSerializeCsv. Each template then reparses on its next lookup. The string table is chosen from
 * the system language, after an optional hook has had a chance to change it.
 */
using UnityEngine;
using System;

public class ConfigManager
{
	private static bool sInitialized;

	private ConfigManager()
	{
	}

	private static string GetConfigText(string name)
	{
		// A missing resource leaves asset null, so reading text throws NullReferenceException. The
		// text is copied out before the asset is unloaded.
		TextAsset asset = Resources.Load<TextAsset>(name);
		string result = asset.text;
		Resources.UnloadAsset(asset);
		return result;
	}

	/// <summary>
	/// Clears the flag and reloads every table. Each SetSerializeCsv clears its template's flag, so
	/// every table is parsed again on its next access.
	/// </summary>
	public static void Reset()
	{
		ConfigManager.sInitialized = false;
		ConfigManager.Initialize();
	}

	public static void Initialize()
	{
		if(ConfigManager.sInitialized) return;
		ConfigManager.sInitialized = true;

		string language = Application.systemLanguage.ToString().ToLower();
		// Chinese variants other than traditional are folded to "chinese" before the hook sees the
		// name. Whatever the hook returns selects the strings file below.
		language = language.Contains("chinese") && language != "chinesetraditional" ? "chinese" : language;

		if(ConfigManager.onLanguageConvert != null)
		{
			language = ConfigManager.onLanguageConvert(language);
		}

		AITemplate.SetSerializeCsv(GetConfigText("AITemplate"));
		CarStuffTemplate.SetSerializeCsv(GetConfigText("CarStuffTemplate"));
		CarTemplate.SetSerializeCsv(GetConfigText("CarTemplate"));
		CharacterTemplate.SetSerializeCsv(GetConfigText("CharacterTemplate"));
		GlobalTemplate.SetSerializeCsv(GetConfigText("GlobalTemplate"));
		HostTemplate.SetSerializeCsv(GetConfigText("HostTemplate"));
		LevelInfoTemplate.SetSerializeCsv(GetConfigText("LevelInfoTemplate"));
		MessageTemplate.SetSerializeCsv(GetConfigText("MessageTemplate"));
		SoundTemplate.SetSerializeCsv(GetConfigText("SoundTemplate"));
		StoreTemplate.SetSerializeCsv(GetConfigText("StoreTemplate"));
		// "chinesesimplified" has already become "chinese" above. Any other value, including a
		// hook result that matches none of these branches, loads the default "StringTemplate".
		if(language == "chinese")
		{
			StringTemplate.SetSerializeCsv(GetConfigText("StringTemplate_Chinese"));
		}
		else if(language == "chinesetraditional")
		{
			StringTemplate.SetSerializeCsv(GetConfigText("StringTemplate_ChineseTraditional"));
		}
		else if(language == "japanese")
		{
			StringTemplate.SetSerializeCsv(GetConfigText("StringTemplate_Japanese"));
		}
		else if(language == "korean")
		{
			StringTemplate.SetSerializeCsv(GetConfigText("StringTemplate_Korean"));
		}
		else
		{
			StringTemplate.SetSerializeCsv(GetConfigText("StringTemplate"));
		}
		ThemeTemplate.SetSerializeCsv(GetConfigText("ThemeTemplate"));
		WeaponTemplate.SetSerializeCsv(GetConfigText("WeaponTemplate"));
	}

	/// <summary>
	/// The hook is read only inside Initialize. Setting it after the first load has no effect until
	/// Reset runs.
	/// </summary>
	public static Func< string, string > onLanguageConvert = null;
}
