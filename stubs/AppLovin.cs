// Stand-in for the AppLovin SDK, an ad service that is not rebuilt. Its events go to the listener
// object by name, as messages.
using UnityEngine;

public static class AppLovin
{
	static string listener;
	static bool preloaded;

	public static void InitializeSdk() => preloaded = false;
	public static void SetUnityAdListener(string gameObjectName) => listener = gameObjectName;
	public static bool HasPreloadedInterstitial() => preloaded;
	public static void PreloadInterstitial() => preloaded = AdScreen.Fills("AppLovin");

	public static void ShowInterstitial(string placement)
	{
		if (!preloaded)
			return;
		preloaded = false;
		AdScreen.Show("AppLovin " + placement, () => GameObject.Find(listener)?.Send("onAppLovinEventReceived", "HIDDENINTER"));
	}
}
