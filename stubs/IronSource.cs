// Stand-in for the ironSource SDK, an ad service that is not rebuilt.
using System;

public class IronSource
{
	public static IronSource Agent { get; } = new IronSource();
	readonly string advertiserId = Guid.NewGuid().ToString();
	string appKey;
	bool ready;

	public void reportAppStarted() { }
	public string getAdvertiserId() => advertiserId;
	/// <summary>
	/// Does nothing here; the real call logs its integration checks.
	/// </summary>
	public void validateIntegration() { }
	public void setUserId(string userId) { }
	public void init(string appKey) => this.appKey = appKey;
	public bool isInterstitialReady() => ready;

	/// <summary>
	/// Loads at once and raises nothing on success; the real SDK loads asynchronously and raises a
	/// ready event.
	/// </summary>
	public void loadInterstitial()
	{
		ready = AdScreen.Fills("IronSource");
		if (!ready)
			IronSourceEvents.onInterstitialAdLoadFailedEvent?.Invoke(new IronSourceError(509, "No fill"));
	}

	public void showInterstitial()
	{
		if (!ready)
		{
			IronSourceEvents.onInterstitialAdShowFailedEvent?.Invoke(new IronSourceError(509, "No ad to show"));
			return;
		}
		ready = false;
		AdScreen.Show("IronSource " + appKey, () => IronSourceEvents.onInterstitialAdClosedEvent?.Invoke());
		IronSourceEvents.onInterstitialAdOpenedEvent?.Invoke();
		IronSourceEvents.onInterstitialAdShowSucceededEvent?.Invoke();
	}
}

public class IronSourceConfig
{
	public static IronSourceConfig Instance { get; } = new IronSourceConfig();
	public void setClientSideCallbacks(bool status) { }
}

public static class IronSourceEvents
{
	public static Action<IronSourceError> onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent;
	public static Action onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent, onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent;
}

public class IronSourceError
{
	readonly int code;
	readonly string description;

	public IronSourceError(int code, string description)
	{
		this.code = code;
		this.description = description;
	}

	public int getCode() => code;
	public string getDescription() => description;
}
