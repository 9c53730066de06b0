// Stand-in for Google's AdMob SDK (GoogleMobileAds.Api), an ad service that is not rebuilt.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded, destroyed;

		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

		/// <summary>
		/// Loads at once and raises no load events; the real SDK loads asynchronously and raises
		/// them.
		/// </summary>
		public void LoadAd(AdRequest request) => loaded = AdScreen.Fills("AdMob");

		public bool IsLoaded() => loaded && !destroyed;

		public void Show()
		{
			if (!IsLoaded())
				return;
			loaded = false;
			AdScreen.Show("AdMob " + adUnitId, () =>
			{
				if (!destroyed)
					OnAdClosed?.Invoke(this, EventArgs.Empty);
			});
		}

		public void Destroy() => destroyed = true;
	}
}
