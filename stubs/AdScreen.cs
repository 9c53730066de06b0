// Shared by the ad SDK stand-ins: the device's screen, with the interstitials shown and not yet closed
// (the last shown on top), and NO_FILL, which names the networks that have no ad to give.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AdScreen
{
	static List<(string ad, Action closed)> shown = new List<(string, Action)>();

	public static string Top => shown.Count > 0 ? shown[^1].ad : null;

	internal static bool Fills(string network) =>
		!(Environment.GetEnvironmentVariable("NO_FILL") ?? "").Split(',', StringSplitOptions.TrimEntries).Contains(network, StringComparer.OrdinalIgnoreCase);

	internal static void Show(string ad, Action closed)
	{
		shown.Add((ad, closed));
		Console.WriteLine("ad shown: " + ad);
	}

	public static void Close()
	{
		if (shown.Count == 0)
		{
			Console.WriteLine("no ad on screen");
			return;
		}
		var (ad, closed) = shown[^1];
		shown.RemoveAt(shown.Count - 1);
		Console.WriteLine("ad closed: " + ad);
		closed();
	}

	internal static void Clear() => shown.Clear();
}
