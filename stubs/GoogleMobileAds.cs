// Stand-in for the rest of the Google Mobile Ads plug-in; an ad service is not rebuilt. There is no network:
// the ad network's stand-in has an interstitial loaded as soon as it is asked for, and showing it prints one line.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize { }

	public class InterstitialAd
	{
		readonly IGoogleMobileAdsInterstitialClient client = new AdNetworkClient();

		public InterstitialAd(string adUnitId) => client.CreateInterstitialAd(adUnitId);
		public void LoadAd(AdRequest request) => client.LoadAd(request);
		public bool IsLoaded() => client.IsLoaded();
		public void Show() => client.ShowInterstitial();
		public void Destroy() => client.DestroyInterstitial();
	}
}

namespace GoogleMobileAds.Common
{
	// The ad network's stand-in.
	internal class AdNetworkClient : IGoogleMobileAdsInterstitialClient
	{
		string adUnit;
		bool loaded;

		public void CreateInterstitialAd(string adUnitId) => adUnit = adUnitId;
		public void LoadAd(GoogleMobileAds.Api.AdRequest request) => loaded = true;
		public bool IsLoaded() => loaded;
		public void ShowInterstitial() => Console.WriteLine("ad: interstitial " + adUnit);
		public void DestroyInterstitial() => loaded = false;
	}
}
