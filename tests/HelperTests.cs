// The helpers return what their headers say for a caller's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Serialize;
using TapjoyUnity;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises the static helpers directly, without starting the game: app strings and store links,
/// device detection, number and duration formatting, string encoding, brace-text parsing, table
/// building, MsgPack save files and the Tapjoy exit flow. The platform and maker are fed in through
/// environment variables. DeviceHelper and AppStringHelper cache what they first read behind _init
/// flags, so Device clears the device flags before every switch. Dispose restores the variables and
/// flags so that the next test reads everything afresh.
/// </summary>
public class HelperTests : GameTest
{
	public override void Dispose()
	{
		Device(null, null);
		Environment.SetEnvironmentVariable("UNITY_APP_VERSION", null);
		AppStringHelper._init = false;
		base.Dispose();
	}

	static void Device(string platform, string maker)
	{
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", platform);
		Environment.SetEnvironmentVariable("UNITY_DEVICE_MANUFACTURER", maker);
		// Both cached fields are cleared because DeviceHelper reads the variables only once;
		// without this, the first platform set in a test would stick for the rest of it.
		DeviceHelper._init = DeviceHelper._isKindle = false;
	}

	[Fact]
	public void AppStringsComeFromTheServerListAndLinksFollowThePlatform()
	{
		// Clearing the flag and the loaded data makes the helper fetch its list again; the Remove
		// on LoadedData further down relies on this fetch having filled it.
		AppStringHelper._init = false;
		AppStringHelper.LoadedData = null;
		Assert.Equal("Party Game", AppStringHelper.AppName);
		Assert.Equal("https://social.example/gamestudio.fb", AppStringHelper.FacebookURL);
		Device("Android", "unknown");
		Assert.Equal("https://play.store.example/apps/gkgirl", AppStringHelper.ReviewURL);
		Device("Android", "Amazon");
		Assert.Equal("https://www.gamestudio.example/?from=kindle", AppStringHelper.CompanyURL);
		Device("IPhonePlayer", "Amazon");
		Assert.Equal("https://apps.store.example/dev/gamestudio", AppStringHelper.RecommendURL);
		// An editor platform gets an empty review link rather than falling back to another
		// platform's link.
		Device("WindowsEditor", null);
		Assert.Equal("", AppStringHelper.ReviewURL);
		// With the AppSite key gone, the lookup gives an empty string instead of throwing.
		AppStringHelper.LoadedData.Remove("AppSite");
		Assert.Equal("", AppStringHelper.AppSiteURL);
	}

	[Fact]
	public void KindleIsAnAndroidMadeByAmazonReadOnce()
	{
		Device("Android", "Amazon");
		Assert.Equal((true, "Kindle"), (DeviceHelper.IsKindle, DeviceHelper.PlatformString));
		// The maker changes here without a cache reset, and IsKindle stays true, because the value
		// was already read.
		Environment.SetEnvironmentVariable("UNITY_DEVICE_MANUFACTURER", "Other");
		Assert.True(DeviceHelper.IsKindle);
		// The maker match is case-sensitive, so a lower-case amazon counts as plain Android.
		Device("Android", "amazon");
		Assert.Equal((false, "Android"), (DeviceHelper.IsKindle, DeviceHelper.PlatformString));
		Device("IPhonePlayer", "Amazon");
		Assert.Equal((false, "IPhonePlayer"), (DeviceHelper.IsKindle, DeviceHelper.PlatformString));
		Environment.SetEnvironmentVariable("UNITY_APP_VERSION", "2.3.4");
		Assert.Equal("2.3.4", new AndroidVersionCheck().GetAppVersionName_Android());
	}

	[Fact]
	public void NumbersGetJapaneseUnitsAndDurationsShortLabels()
	{
		// 123450006 splits into four-digit groups from the right: 1 億, 2345 万 and 6. Empty groups,
		// such as the zero 万 group in 100000001, are left out.
		Assert.Equal("1億2345万6", NumberFormatHelper.toJPNumber(123450006));
		Assert.Equal(("1億1", "0"), (NumberFormatHelper.toJPNumber(100000001), NumberFormatHelper.toJPNumber(0)));
		Assert.Equal("1844京6744兆737億955万1615", NumberFormatHelper.toJPNumber(ulong.MaxValue));
		// The values are seconds. Anything under 60, negatives included, reads <1m; 3599 floors to
		// 59m and 86399 floors to 23h.
		Assert.Equal(new[] { "<1m", "<1m", "59m", "1h", "23h", "1d" }, new long[] { -5, 59, 3599, 3600, 86399, 86400 }.Select(TimeHelper.ShortTime));
		// TickSec drops the sub-second part, so 10 s 999 ms gives 10.
		Assert.Equal(10L, TimeHelper.TickSec(new DateTime(1, 1, 1, 0, 0, 10, 999)));
		// The range allows one second of drift between the two clock reads.
		Assert.InRange(TimeHelper.TickSec() - DateTime.Now.Ticks / 10000000, -1L, 0L);
	}

	[Fact]
	public void StringsAreHashedEncodedAndBrokenIntoLines()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", StringHelper.MD5("abc"));
		Assert.Equal("44GC", StringHelper.ToBase64("あ"));
		Assert.Equal("あいう", StringHelper.FromBase64(StringHelper.ToBase64("あいう")));
		Assert.Throws<FormatException>(() => StringHelper.FromBase64("%%"));
		Assert.Equal("a\r\nb\r\nc", StringHelper.RepString("a:b:c"));
	}

	[Fact]
	public void BracedTextParsesSkippingBadPiecesAndKeepingTheLastValue()
	{
		// Only A and B survive. C} has no opening brace, and D's value holds a second opening
		// brace. The line break inside B's value is dropped, and the repeated A keeps its last
		// value, 3.
		Hashtable t = HashtableHelper.ParseStrToTable("A{1}\r\n\tB{x\ny}C}A{3}D{e{f}");
		Assert.Equal(2, t.Count);
		Assert.Equal(("3", "xy"), ((string)t["A"], (string)t["B"]));
		// Custom separator and key-value characters replace the brace format.
		Hashtable u = HashtableHelper.ParseStrToTable("k=v;n=1", ';', '=');
		Assert.Equal(("v", "1"), ((string)u["k"], (string)u["n"]));
	}

	[Fact]
	public void TableBaseTurnsItsListIntoADictionary()
	{
		var table = new TableBase<string, int, KeyAndValue<string, int>>();
		// The list is filled through Engine.SetMember, with entries made by both KeyAndValue
		// constructors.
		Engine.SetMember(table, "list", new List<KeyAndValue<string, int>> { new("a", 1), new(new KeyValuePair<string, int>("b", 2)) });
		Assert.Equal(new Dictionary<string, int> { ["a"] = 1, ["b"] = 2 }, table.GetTable());
		var twice = new TableBase<string, int, KeyAndValue<string, int>>();
		Engine.SetMember(twice, "list", new List<KeyAndValue<string, int>> { new("a", 1), new("a", 2) });
		// GetTable does not merge duplicate keys; a second a throws ArgumentException.
		Assert.Throws<ArgumentException>(() => twice.GetTable());
	}

	[Fact]
	public void MsgPackSavesAndLoadsUnderTheDataFolder()
	{
		// Loading a file that does not exist returns null rather than throwing.
		Assert.Null(MsgPackHelper.Load("none.dat", typeof(UserSaveData)));
		MsgPackHelper.Save("u.dat", new UserSaveData { stage = 7, inChar = new List<int> { 3 } });
		// The second save replaces the first, so the load below sees stage 8 and char 4.
		MsgPackHelper.Save("u.dat", new UserSaveData { stage = 8, inChar = new List<int> { 4 } });
		Assert.True(File.Exists(Path.Combine(SaveDir, "u.dat")));
		UserSaveData back = (UserSaveData)MsgPackHelper.Load("u.dat", typeof(UserSaveData));
		Assert.Equal((8, 4), (back.stage, back.inChar.Single()));
	}

	[Fact]
	public void TapjoyQuitShowsAReadyExitAdAndQuitsWhenItCloses()
	{
		// With no exit placement, Quit does nothing on iPhone and quits at once on Android.
		TapjoyIntegration.placementAppClose = null;
		Device("IPhonePlayer", null);
		TapjoyIntegration.Quit();
		Assert.False(Engine.QuitRequested);
		Device("Android", null);
		TapjoyIntegration.Quit();
		Assert.True(Engine.QuitRequested);
		Engine.QuitRequested = false;
		TapjoyIntegration.Init();
		(TapjoyIntegration.placementAppClose = TJPlacement.CreatePlacement("APP_CLOSE")).RequestContent();
		Engine.Run(0.1f);
		TapjoyIntegration.Quit();
		Assert.True(Printed("placement APP_CLOSE") && !Engine.QuitRequested);
		Engine.Run(0.2f);
		Assert.True(Engine.QuitRequested);
	}
}
