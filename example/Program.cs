// The engine's part of the game: builds the two scenes in code, runs frames and takes the player's
// commands from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main calls Start, which registers Splash and Game with the engine so Splash loads first, then
/// passes each input line to Command. The Game build stores the menu and info panel in static
/// fields that show info swaps, and gives Home and Restart each an inactive first child. Command
/// switches on the first word: wait N runs N times 30 frames, rounded (wait 1.2 gives 36), and
/// click and show refuse while the next button is hidden or Game is not loaded. LogoAngle reads the
/// turn about z as 2·atan2(z, w) in degrees, so Euler(0, 0, 90) gives 90.
/// </summary>
public static class Program
{
	static GameObject menu, info;

	public static void Main()
	{
		Start();
		for (string line; (line = Console.ReadLine()) != null;)
			Command(line);
	}

	public static void Start() => Engine.Start(("Splash", Splash), ("Game", Game));

	static void Splash()
	{
		var camera = MainCamera();
		var ads = new GameObject("Ads").AddComponent<AdsManager>();
		ads.AdMobInterstitialID_1 = "admob_1";
		ads.AdMobInterstitialID_2 = "admob_2";
		ads.FacebookInterstitialID_1 = "fb_1";
		ads.FacebookInterstitialID_2 = "fb_2";
		ads.FacebookInterstitialID_3 = "fb_3";
		ads.IronSourceAppKey = "ironsource_key";
		var shots = new GameObject("Screenshots").AddComponent<HiResScreenshot>();
		shots.Resolution = HiResScreenshot.Device._1080x1920;
		shots.camera = camera;
		var splash = new GameObject("Splash");
		var hide = splash.AddComponent<Hide_Splash>();
		hide.splash = splash.AddComponent<Image>();
		hide.LoadingPanel = Inactive("LoadingPanel");
		hide.nextButton = Inactive("NextButton");
	}

	static void Game()
	{
		MainCamera();
		Inactive("HomeAdsTime").transform.parent = new GameObject("Home").transform;
		Inactive("RestartAdsTime").transform.parent = new GameObject("Restart").transform;
		menu = new GameObject("Menu");
		info = Inactive("Info");
		info.AddComponent<InfoMenuHide>().menuWindow = menu;
		new GameObject("Logo").AddComponent<SimpleRotation>().transform.rotation = Quaternion.Euler(0, 0, 90);
	}

	static Camera MainCamera() => new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

	static GameObject Inactive(string name)
	{
		var g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	public static void Command(string line)
	{
		var words = line.Trim().Split(' ', 2, StringSplitOptions.TrimEntries);
		var arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "":
				break;
			case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
				for (int i = (int)Math.Round(seconds * 30); i > 0; i--)
					Engine.Frame();
				break;
			case "key" when arg != "":
				Engine.Frame(arg);
				break;
			case "click" when GameObject.Find("NextButton") == null:
				Console.WriteLine("the next button is not shown");
				break;
			case "click":
				GameObject.Find("Splash").GetComponent<Hide_Splash>().StartGame();
				break;
			case "show" when Application.loadedLevelName != "Game":
				Console.WriteLine("the game is not loaded yet");
				break;
			case "show" when arg == "info":
				menu.SetActive(false);
				info.SetActive(true);
				break;
			case "show" when arg == "home" || arg == "restart":
				GameObject.Find(arg == "home" ? "Home" : "Restart").transform.GetChild(0).gameObject.SetActive(true);
				break;
			case "close":
				AdScreen.Close();
				break;
			case "look":
				Look();
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	static void Look()
	{
		var report = new List<string>
		{
			"scene " + Application.loadedLevelName,
			FormattableString.Invariant($"time {Time.time:0.00} s, timeScale {Time.timeScale}"),
			"active: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<GameObject>().Select(g => g.name))
		};
		var splash = GameObject.Find("Splash")?.GetComponent<Image>();
		if (splash != null)
			report.Add(FormattableString.Invariant($"splash alpha {splash.canvasRenderer.GetAlpha():0.00}"));
		var logo = GameObject.Find("Logo");
		if (logo != null)
			report.Add(FormattableString.Invariant($"logo at {LogoAngle(logo):0.0} degrees"));
		Console.WriteLine(string.Join("; ", report));
	}

	public static double LogoAngle(GameObject logo) => 2 * Math.Atan2(logo.transform.rotation.z, logo.transform.rotation.w) * 180 / Math.PI;
}
