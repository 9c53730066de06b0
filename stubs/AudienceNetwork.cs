// Stand-in for Meta's Audience Network SDK, an ad service that is not rebuilt.
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public class InterstitialAd
	{
		readonly string placementId;
		bool loaded, disposed;

		public Action interstitialAdDidLoad, interstitialAdDidClose;
		public Action<string> interstitialAdDidFailWithError;

		public InterstitialAd(string placementId) => this.placementId = placementId;

		public void Register(GameObject gameObject) { }

		/// <summary>
		/// Calls back before returning; the real SDK loads over the network and calls back later.
		/// </summary>
		public void LoadAd()
		{
			loaded = AdScreen.Fills("AudienceNetwork");
			if (loaded)
				interstitialAdDidLoad?.Invoke();
			else
				interstitialAdDidFailWithError?.Invoke("No fill");
		}

		public void Show()
		{
			if (!loaded || disposed)
				return;
			loaded = false;
			AdScreen.Show("AudienceNetwork " + placementId, () =>
			{
				if (!disposed)
					interstitialAdDidClose?.Invoke();
			});
		}

		public void Dispose() => disposed = true;
	}
}
