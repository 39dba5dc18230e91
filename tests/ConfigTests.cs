using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConfigTests : IDisposable
{
	public ConfigTests()
	{
		Dispose();
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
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
		Assert.Equal("W203", CarStuffTemplate.Tem(host.WL, 3).Weapon.key);
		Assert.Equal(3, (int)GlobalTemplate.Tem("CarCount").value);
		Assert.Equal("0002", AITemplate.Tem("A1").car.key);
		Assert.Null(HostTemplate.Tem("9999"));
	}

	[Fact]
	public void LisMatchesWholeKeyPartsAndTemJoinsThem()
	{
		ConfigManager.Initialize();
		CarStuffTemplate.SetSerializeCsv("F:1%^%W101%^%t%^%z%-%\nF:2%^%%^%t%^%z%-%\nFX:1%^%W102%^%t%^%z%-%\nF%^%W999%^%t%^%z");
		Assert.Equal(3, CarStuffTemplate.Lis("F").Count);
		Assert.Single(CarStuffTemplate.Lis("F", 2));
		Assert.Equal(4, CarStuffTemplate.Lis().Count);
		Assert.Equal("W102", CarStuffTemplate.Tem("FX", 1).Weapon.key);
		Assert.Null(CarStuffTemplate.Tem("F", 2).Weapon);
		Assert.Null(CarStuffTemplate.Tem("F").Weapon);
	}

	[Theory]
	[InlineData("ja_JP.UTF-8", "パワー")]
	[InlineData("ko_KR.UTF-8", "파워")]
	[InlineData("zh_CN.UTF-8", "动力")]
	[InlineData("zh_TW.UTF-8", "动力")]
	[InlineData("fr_FR.UTF-8", "Power")]
	public void StringsFollowTheSystemLanguage(string lang, string power)
	{
		Environment.SetEnvironmentVariable("LANG", lang);
		ConfigManager.Reset();
		Assert.Equal(power, StringTemplate.Tem("@2007").text);
	}

	[Fact]
	public void LanguageHookChoosesTheFile()
	{
		Environment.SetEnvironmentVariable("LANG", "zh_TW.UTF-8");
		string seen = null;
		ConfigManager.onLanguageConvert = delegate(string language) { seen = language; return "chinesetraditional"; };
		ConfigManager.Reset();
		Assert.Equal("chinese", seen);
		Assert.Equal("動力", StringTemplate.Tem("@2007").text);
	}
}
