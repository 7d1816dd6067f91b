/*
 * Checks the SDK layer. Config runs rewrite keys and orientation in a copied Android manifest and
 * iOS header and write the share image. The two line rewriters are also checked on small files,
 * and there are checks for the demo scene's buttons, the SSWPlatform leaderboard and the object
 * pool. Plugins has to run before Start in the config tests, because it points
 * Application.dataPath at the copy.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SdkTests : GameTest
{
	/// <summary>A copy of the shipped Plugins/ folder, which Application.dataPath then names.</summary>
	string Plugins()
	{
		// Walks up from the binaries folder to the first ancestor that holds src/Plugins; if none
		// has it, repo becomes null and the next check throws.
		var repo = new DirectoryInfo(System.AppContext.BaseDirectory);
		while (!Directory.Exists(Path.Combine(repo.FullName, "src", "Plugins"))) repo = repo.Parent;
		var from = Path.Combine(repo.FullName, "src");
		// Recreates every directory under src whose path contains "Plugins", because File.Copy
		// creates no directories.
		foreach (var dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories).Where(d => d.Contains("Plugins")))
			Directory.CreateDirectory(dir.Replace(from, folder));
		// File.Copy without overwrite throws on an existing file, so the copy can run only once
		// into a given folder.
		foreach (var file in Directory.GetFiles(Path.Combine(from, "Plugins"), "*", SearchOption.AllDirectories))
			File.Copy(file, file.Replace(from, folder));
		// From here on, config writes into the copy rather than into src.
		Application.dataPath = folder;
		return Path.Combine(folder, "Plugins");
	}

	[Fact]
	public void DemoButtonsReachShareFeedbackAndBilling()
	{
		Runtime.Load(Scenes.Demo);
		Do("wait 0.1");
		// Three buttons in one column at x = -2.05; the assertions below look for each one's log
		// line.
		Tap(-2.05f, 2.8f);
		Tap(-2.05f, 1.9f);
		Tap(-2.05f, 1);
		Assert.Contains("分享内容", Output);
		Assert.Contains("UnityShareCallBack", Output);
		Assert.Contains("[feedback] the feedback screen opens", Output);
		Assert.Contains("[billing] order PAYCODE_01: not paid", Output);
	}

	[Theory]
	[InlineData("LandscapeLeft", "landscape")]
	[InlineData("Portrait", "portrait")]
	public void ConfigWritesTheKeysTheOrientationAndTheShareImage(string orientation, string written)
	{
		var plugins = Plugins();
		Start(Scenes.Menu);
		// The orientation name given to config becomes the manifest value: LandscapeLeft is
		// written as landscape and Portrait as portrait.
		Do("config " + orientation);
		var manifest = File.ReadAllText(Path.Combine(plugins, "Android", "AndroidManifest.xml"));
		// The trailing \n makes the value end the line.
		Assert.Contains("android:screenOrientation=\"" + written + "\"\n", manifest);
		Assert.Contains("<meta-data android:name=\"qqAppSecret\" android:value=\"YOUR_QQ_APP_SECRET\"/>", manifest);
		Assert.Contains("NSString *adsMogokey = @\"YOUR_ADSMOGO_KEY\";", File.ReadAllText(Path.Combine(plugins, "iOS", "MyParameters.h")));
		var image = File.ReadAllBytes(Path.Combine(plugins, "Android", "res", "drawable-ldpi", "shareimg.jpg"));
		// Only the first four bytes of the written image are compared.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, image.Take(4));
	}

	[Fact]
	public void ConfigWithoutAShareImageLogsAnError()
	{
		var plugins = Plugins();
		Start(Scenes.Menu);
		// With no share image, config logs an error and writes no image file.
		EasySDK.Instance.shareimg = null;
		Do("config Portrait");
		Assert.Contains("Error: ", Output);
		Assert.False(File.Exists(Path.Combine(plugins, "Android", "res", "drawable-ldpi", "shareimg.jpg")));
	}

	[Fact]
	public void AndroidRewriteEmptiesNullKeysKeepsQqLinesWithoutValuesAndMapsOrientations()
	{
		var manifest = Path.Combine(folder, "AndroidManifest.xml");
		File.WriteAllLines(manifest, new[] { "<meta-data android:name=\"UMENG_APPKEY\" android:value=\"old\"/>", "<meta-data android:name=\"qqAppID\" android:value=\"old\"/>", "android:screenOrientation=\"old\"" });
		// The null key still empties the UMENG_APPKEY value, while the qqAppID line keeps "old"
		// because no value is given for it; AutoRotation becomes landscape.
		var text = SDKUtil.readAndroidFile(manifest, null, "", "", null, null, "AutoRotation");
		Assert.Equal("<meta-data android:name=\"UMENG_APPKEY\" android:value=\"\"/>\n<meta-data android:name=\"qqAppID\" android:value=\"old\"/>\nandroid:screenOrientation=\"landscape\"\n", text);
		// PortraitUpsideDown becomes portrait, while an unknown name such as Sensor is written
		// through unchanged.
		Assert.EndsWith("android:screenOrientation=\"portrait\"\n", SDKUtil.readAndroidFile(manifest, "k", "", "", "", "", "PortraitUpsideDown"));
		Assert.EndsWith("android:screenOrientation=\"Sensor\"\n", SDKUtil.readAndroidFile(manifest, "k", "", "", "", "", "Sensor"));
	}

	[Fact]
	public void IosRewriteLeavesLinesWithNullOrEmptyValuesAsTheyWere()
	{
		var header = Path.Combine(folder, "MyParameters.h");
		File.WriteAllLines(header, new[] { "NSString *umengAppKey = @\"old\";", "NSString *weixinAppId = @\"old\";", "NSString *qqAppId = @\"old\";" });
		// Only the fourth value, "qq", is non-empty, so only qqAppId changes. Unlike the Android
		// rewrite, a null value here leaves umengAppKey as it was.
		var text = SDKUtil.readIOSFile(header, null, "", "", "qq", "", "", "", "");
		Assert.Equal("NSString *umengAppKey = @\"old\";\nNSString *weixinAppId = @\"old\";\nNSString *qqAppId = @\"qq\";\n", text);
	}

	[Fact]
	public void LeaderboardKeepsReportedScoresAndShowsThemRanked()
	{
		SSWPlatform.InitSSW("app", "secret");
		SSWPlatform.ReportScore("300");
		SSWPlatform.ReportScore("1200");
		// With no arguments the scores are listed high to low, false lists them low to high, and
		// the second argument names the period shown in brackets.
		SSWPlatform.ShowRank();
		SSWPlatform.ShowRank(false);
		SSWPlatform.ShowRank(true, "week");
		Assert.Contains("[leaderboard] score 1200 reported for app", Output);
		// Carriage returns are removed so that the multi-line match does not depend on the
		// platform's line endings.
		Assert.Contains("[leaderboard] rank (all): 1200, 300\n[leaderboard] rank (all): 300, 1200\n[leaderboard] rank (week): 1200, 300", Output.Replace("\r", ""));
	}

	[Fact]
	public void PoolReusesRecycledInstancesAndDestroysStrays()
	{
		var prefab = new GameObject("Shot").transform;
		// The object has to be registered as a prefab before CreatePool can pool it.
		Runtime.MakePrefab(prefab.gameObject);
		prefab.CreatePool();
		var a = prefab.Spawn(new Vector3(1, 2, 0), Quaternion.identity);
		var b = prefab.Spawn(new Vector3(3, 0, 0));
		var c = prefab.Spawn();
		Assert.Equal(new Vector3(1, 2, 0), a.position);
		Assert.Equal(new Vector3(3, 0, 0), b.position);
		Assert.Equal("Shot(Clone)", c.gameObject.name);
		a.Recycle();
		Assert.False(a.gameObject.activeSelf);
		// Count gives the recycled instances that are waiting: recycling a makes it 1, and the
		// next Spawn hands back that same object and makes it 0.
		Assert.Equal(1, ObjectPoolExtensions.Count(prefab));
		Assert.Same(a, prefab.Spawn(Vector3.zero));
		Assert.True(a.gameObject.activeSelf);
		Assert.Equal(0, ObjectPoolExtensions.Count(prefab));
		var stray = new GameObject("Stray").transform;
		// Stray came from no pool, so Recycle destroys it; the destruction finishes at the end of
		// the frame, which is why Runtime.Frame runs before the Unity null check.
		stray.Recycle();
		Runtime.Frame();
		Assert.False(stray);
	}
}
