namespace GoogleMobileAds.Common
{
	// This is the entry point of the client library. The Google Mobile Ads Unity
	// plugin will use this interface to call native code for loading and showing
	// interstitials. It will also use AdRequest instances to obtain targeting
	// information in a platform-agnostic way.
	internal interface IGoogleMobileAdsInterstitialClient
	{
		// Creates an interstitial ad.
		void CreateInterstitialAd(string adUnitId);
		
		// Loads the interstitial ad.
		void LoadAd(GoogleMobileAds.Api.AdRequest request);
		
		// Checks if the interstitial ad has loaded.
		bool IsLoaded();
		
		// Shows the interstitial ad.
		void ShowInterstitial();
		
		// Destroys the interstitial ad.
		void DestroyInterstitial();
	}
}
