/*
 * Checks the tables ConfigManager loads: that rows resolve references into other tables, that
 * keyed lookups match whole key parts, that numbers parse the same under any culture, and that
 * string tables follow the LANG environment variable or the onLanguageConvert hook. LANG, the hook
 * and the loaded tables are shared static state, so every test starts and ends with LANG at
 * en_US.UTF-8, no hook and a fresh Reset.
 */
using System;
using System.Globalization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConfigTests : IDisposable
{
	public ConfigTests()
	{
		// xUnit builds a new instance for each test and disposes it afterwards, so calling Dispose
		// here gives each test the same starting state it leaves behind.
		Dispose();
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		// The hook is cleared before Reset so the reload does not go through a delegate left by an
		// earlier test.
		ConfigManager.onLanguageConvert = null;
		ConfigManager.Reset();
	}

	[Fact]
	public void TablesResolveTheirReferencesFromTheShippedData()
	{
		HostTemplate host = HostTemplate.Tem("0001");
		Assert.Equal("0001", host.car.key);
		Assert.Equal("c01", host.car.Characters.key);
		Assert.Equal(2, CarTemplate.Tem("0003").CharactersList.Count);
		Assert.Equal("T2", StoreTemplate.Tem("S03").Weapon.Helper);
		Assert.Equal("No ad is available now", MessageTemplate.Tem("M1").text.text);
		// Tem with a key and a number joins them into one key, so this reads the host's WL entry
		// at 3.
		Assert.Equal("W203", CarStuffTemplate.Tem(host.WL, 3).Weapon.key);
		Assert.Equal(3, (int)GlobalTemplate.Tem("CarCount").value);
		Assert.Equal("0002", AITemplate.Tem("A1").car.key);
		// A key that is not in the table yields null rather than throwing.
		Assert.Null(HostTemplate.Tem("9999"));
	}

	[Fact]
	public void LisMatchesWholeKeyPartsAndTemJoinsThem()
	{
		ConfigManager.Initialize();
		// Four records keyed F:1, F:2, FX:1 and F; the first three end with the record separator
		// and the last does not.
		CarStuffTemplate.SetSerializeCsv("F:1%^%W101%^%t%^%z%-%\nF:2%^%%^%t%^%z%-%\nFX:1%^%W102%^%t%^%z%-%\nF%^%W999%^%t%^%z");
		// FX:1 is left out because matching is on whole key parts, so F:1, F:2 and plain F make 3,
		// and Lis("F", 2) keeps only F:2.
		Assert.Equal(3, CarStuffTemplate.Lis("F").Count);
		Assert.Single(CarStuffTemplate.Lis("F", 2));
		Assert.Equal(4, CarStuffTemplate.Lis().Count);
		Assert.Equal("W102", CarStuffTemplate.Tem("FX", 1).Weapon.key);
		// An empty weapon field leaves the reference null.
		Assert.Null(CarStuffTemplate.Tem("F", 2).Weapon);
		Assert.Null(CarStuffTemplate.Tem("F").Weapon);
	}

	[Fact]
	public void RecordsMayEndWithTheSeparatorAndDecimalsReadTheSameInEveryLocale()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, so culture-dependent parsing of 1.5 or 0.6 would
		// fail here.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			ConfigManager.Reset();
			Assert.Equal(1.5f, CarTemplate.Tem("0003").CharacterFlyOutScale);
			Assert.Equal(0.6f, AITemplate.Tem("A1").waitScale);
			Assert.Equal(0.5f, WeaponHelper.GetFloat(WeaponTemplate.Tem("W101").CD, 1));
			Assert.Equal(0.3f, WeaponHelper.GetVector3(CarStuffTemplate.Tem("1F:1").Trans.Split('_')[0]).y);
			// The text ends with a separator and a newline, and the count of 2 shows that no empty
			// third record is added.
			GlobalTemplate.SetSerializeCsv("Scale%^%0.5%-%\nCarCount%^%3%-%\n");
			Assert.Equal(0.5f, GlobalTemplate.Tem("Scale").value);
			Assert.Equal(2, GlobalTemplate.Dic().Count);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Theory]
	[InlineData("ja_JP.UTF-8", "パワー")]
	[InlineData("ko_KR.UTF-8", "파워")]
	[InlineData("zh_CN.UTF-8", "动力")]
	[InlineData("zh_TW.UTF-8", "動力")]
	[InlineData("fr_FR.UTF-8", "Power")]
	public void StringsFollowTheSystemLanguage(string lang, string power)
	{
		Environment.SetEnvironmentVariable("LANG", lang);
		// LANG is read only when the tables reload, so Reset must follow the change.
		ConfigManager.Reset();
		Assert.Equal(power, StringTemplate.Tem("@2007").text);
	}

	[Fact]
	public void LanguageHookChoosesTheFile()
	{
		Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
		string seen = null;
		// The hook receives the language derived from LANG and returns the name of the file to
		// load, so zh_CN here gets the traditional text 動力 instead of 动力.
		ConfigManager.onLanguageConvert = delegate(string language) { seen = language; return "chinesetraditional"; };
		ConfigManager.Reset();
		Assert.Equal("chinese", seen);
		Assert.Equal("動力", StringTemplate.Tem("@2007").text);
	}
}
