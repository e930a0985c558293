/*
 * Tests check what game calls print to the console and how the shared serializer settings convert
 * JSON values.
 */
using System.Collections.Generic;
using System.IO;
using App.Data;
using Newtonsoft.Json;
using Xunit;

public class PlainCallTests
{
	static string Printed(System.Action call)
	{
		var output = new StringWriter();
		// The console is redirected to a fresh writer and never restored, so later output in the
		// process also lands in it.
		System.Console.SetOut(output);
		call();
		return output.ToString();
	}

	static T Read<T>(string json)
	{
		// The shared settings are passed so their converters apply.
		return JsonConvert.DeserializeObject<T>(json, GlobalSettings.SerializerSettings);
	}

	[Fact]
	public void TweetOpensTheIntentWithEscapedText()
	{
		// The expected text encodes the space as %20, @ as %40 and & as %26.
		Assert.Equal("open http://twitter.com/intent/tweet?text=Hey%20%40you%20%26%20me\n", Printed(() => Controller.Tweet("Hey @you & me")));
	}

	[Fact]
	public void AdShowsThePlacementWhenReady()
	{
		Assert.Equal("ad rewardedVideo\n", Printed(() => AdController.ShowAdIfReady(true)));
	}

	[Fact]
	public void ConfigNamesTheStaticDataReadFromText()
	{
		var data = StaticData.Load();
		Assert.Equal(1.5f, data.Params.HeroSpeed);
		Assert.Equal(new[] { 3, 6, 10 }, data.Params.BossesLevels);
		Assert.Equal(2, data.SpellsData["right"].Slot);
	}

	[Fact]
	public void ConvertersReadOneAsTrueAndUnparseableTextAsZero()
	{
		// Only the value one reads as true; the text 'true' yields false.
		Assert.Equal(new[] { true, false, true }, Read<Dictionary<string, bool>>("{'a':'1','b':'true','c':1}").Values);
		var spell = Read<Spell>("{'Slot':'1.5','Level':'x','PauseTime':'oops','Value1':'0.25'}");
		// '1.5' into an int gives 0, like 'x' and 'oops'.
		Assert.Equal(new object[] { 0, 0, 0f, 0.25f }, new object[] { spell.Slot, spell.Level, spell.PauseTime, spell.Value1 });
		Assert.Equal("1", JsonConvert.SerializeObject(true, GlobalSettings.SerializerSettings));
	}
}
