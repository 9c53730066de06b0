/*
 * xUnit tests that play the example through Program.Command and check scenes, the ad screen, files
 * and console output. The constructor gives each test a new temporary working directory, so
 * PlayerPrefs.txt and screenshots start absent, clears NO_FILL so every network fills, and
 * restarts the engine. Many tests open with wait 6.5 and click, by which time the next button is
 * shown, so the click loads Game.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so the tests run one at a time: the engine's state is static.
public class GameTests
{
	public GameTests()
	{
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		Environment.SetEnvironmentVariable("NO_FILL", null);
		Program.Start();
	}

	static string Do(params string[] commands)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			foreach (var command in commands)
				Program.Command(command);
		}
		finally
		{
			// Restored in finally, so a throwing command cannot leave later output going into this
			// buffer.
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>
	/// Find sees only objects active in the hierarchy, so one that exists but is inactive counts as
	/// not shown.
	/// </summary>
	static bool Shown(string name) => GameObject.Find(name) != null;

	static GameObject Marker(string screen) => GameObject.Find(screen).transform.GetChild(0).gameObject;

	[Fact]
	public void SplashFadesThenShowsLoadingThenNextButton()
	{
		var alpha = GameObject.Find("Splash").GetComponent<Image>().canvasRenderer;
		Do("wait 2");
		Assert.Equal(1f, alpha.GetAlpha());
		Assert.False(Shown("LoadingPanel") || Shown("NextButton"));
		// The clock is now 3.2 s, 96 frames at 1/30 s each, where the fade is expected halfway at
		// 0.5.
		Do("wait 1.2");
		Assert.Equal(0.5f, alpha.GetAlpha());
		Assert.True(Shown("LoadingPanel"));
		Do("wait 3");
		Assert.False(Shown("LoadingPanel"));
		Assert.True(Shown("NextButton"));
	}

	[Fact]
	public void NextButtonShowsEntranceAdThenLoadsLevelOneKeepingAds()
	{
		Assert.Contains("not shown", Do("wait 5", "click"));
		Assert.Equal("Splash", Application.loadedLevelName);
		Do("wait 1.5", "click");
		Assert.Equal("AudienceNetwork fb_1", AdScreen.Top);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.True(Shown("Ads"));
	}

	[Fact]
	public void HomeScreenShowsAudienceNetworkThreeAndTurnsItsMarkerOff()
	{
		// wait 0.04 is 1.2 frames, rounded to one, so the check comes one frame after show.
		Do("wait 6.5", "click", "show home", "wait 0.04");
		Assert.Equal("AudienceNetwork fb_3", AdScreen.Top);
		Assert.False(Marker("Home").activeInHierarchy);
	}

	[Fact]
	public void RestartScreenWaitsForHomeAndFiveSecondsAfterTheLastAd()
	{
		Do("wait 6.5", "click", "show home", "show restart", "wait 0.04");
		Assert.Equal("AudienceNetwork fb_3", AdScreen.Top);
		// At timeScale 1, 4.9 s is 147 frames and 0.2 s six more, straddling the five seconds.
		Do("wait 4.9");
		Assert.Equal("AudienceNetwork fb_3", AdScreen.Top);
		Do("wait 0.2");
		Assert.Equal("AudienceNetwork fb_2", AdScreen.Top);
		Assert.False(Marker("Restart").activeInHierarchy);
	}

	[Fact]
	public void EmptyNetworksAreReloadedAndTheNextInLineAsked()
	{
		Environment.SetEnvironmentVariable("NO_FILL", "AudienceNetwork,AdMob");
		Do("wait 6.5", "click");
		Assert.Equal("IronSource ironsource_key", AdScreen.Top);
		Assert.False(IronSource.Agent.isInterstitialReady());
		Do("close");
		Assert.True(IronSource.Agent.isInterstitialReady());
		Do("show home", "wait 0.04");
		Assert.Equal("AppLovin 3", AdScreen.Top);
	}

	[Fact]
	public void ClosedAdIsReplacedSoItsScreenShowsItAgain()
	{
		Do("wait 6.5", "click", "show home", "wait 0.04", "close", "wait 5", "show home", "wait 0.04");
		Assert.Equal("AudienceNetwork fb_3", AdScreen.Top);
	}

	[Fact]
	public void NoNetworkFillingShowsNoAdAndEachDisplayPointLoadsAnew()
	{
		Environment.SetEnvironmentVariable("NO_FILL", "AudienceNetwork,AdMob,IronSource,AppLovin");
		var output = Do("wait 6.5", "click", "close");
		Assert.Contains("InterstitialAdLoadFailedEvent", output);
		Assert.Contains("no ad on screen", output);
		Assert.Equal("Game", Application.loadedLevelName);
		Environment.SetEnvironmentVariable("NO_FILL", "AudienceNetwork");
		Do("show home", "wait 0.04");
		Assert.Null(AdScreen.Top);
		Do("wait 5", "show home", "wait 0.04");
		Assert.Equal("AdMob admob_1", AdScreen.Top);
	}

	[Fact]
	public void SKeyWritesNumberedScreenshotsAndRStepsBack()
	{
		// Each key command is one frame with that key down; after R the counter reads 3, so the
		// next S rewrites 3.png and 4.png never appears.
		var output = Do("key S", "key S", "key R", "key S");
		Assert.Equal(new[] { "Screenshot 2.png", "Screenshot 3.png", "3", "Screenshot 3.png" }, output.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
		var png = File.ReadAllBytes("2.png");
		// A PNG's IHDR chunk follows the 8-byte signature, its 4-byte length and 4-byte type, so
		// width is the big-endian int at offset 16 and height at 20.
		Assert.Equal(1080, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
		Assert.Equal(1920, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
		Assert.False(File.Exists("4.png"));
	}

	[Fact]
	public void LevelLoadLooksTheCameraUpAgain()
	{
		var output = Do("wait 6.5", "click", "key S");
		var camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		Assert.Same(camera, GameObject.Find("Screenshots").GetComponent<HiResScreenshot>().camera);
		Assert.Contains("Main Camera (UnityEngine.Camera)", output);
		Assert.True(File.Exists("2.png"));
	}

	[Fact]
	public void EqualsAndMinusStepTheTimeScale()
	{
		var output = Do("key =", "key =");
		Assert.Contains("Time Scale is: 2", output);
		Assert.Contains("Time Scale is: 3", output);
		var time = Time.time;
		// From timeScale 1, two presses give 3, so wait 1 runs 30 frames of 3/30 s each and adds 3
		// s.
		Do("wait 1");
		Assert.Equal(time + 3, Time.time, 3);
		Do("key -");
		Assert.Equal(2, Time.timeScale);
	}

	[Fact]
	public void StartSetsCoinsTo5000()
	{
		// Start messages go out on the first frame, so one frame is enough for the coins to be
		// saved.
		Do("wait 0.04");
		Assert.Contains("MyCoins=5000", File.ReadAllLines("PlayerPrefs.txt"));
	}

	[Fact]
	public void EscapeClosesTheInfoPanelAndShowsTheMenu()
	{
		Do("wait 6.5", "click", "key Escape");
		Assert.True(Shown("Menu"));
		Assert.False(Shown("Info"));
		Do("show info");
		Assert.False(Shown("Menu"));
		Do("key Escape");
		Assert.True(Shown("Menu"));
		Assert.False(Shown("Info"));
	}

	[Fact]
	public void LogoEasesBackUprightSlowingNearIt()
	{
		Do("wait 6.5", "click");
		var logo = GameObject.Find("Logo");
		var angles = new double[3];
		for (int i = 0; i < 3; i++)
		{
			angles[i] = Program.LogoAngle(logo);
			Do("wait 1");
		}
		// Nothing has turned the logo yet, as click loaded Game within its own call, so the first
		// sample is the 90 degrees Game set.
		Assert.Equal(90, angles[0], 3);
		Assert.True(angles[0] - angles[1] > angles[1] - angles[2] && angles[2] > 0);
	}
}
