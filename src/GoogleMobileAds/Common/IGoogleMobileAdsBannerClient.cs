using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	// This is the entry point of the client library. The Google Mobile Ads Unity
	// plugin will use this interface to call native code for loading and showing
	// banners. It will also use AdRequest instances to obtain targeting information in
	// a platform-agnostic way.
	internal interface IGoogleMobileAdsBannerClient
	{
		// Creates the banner view and saves a reference to it.
		void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);
		
		// Loads the ad.
		void LoadAd(AdRequest request);
		
		// Show the banner.
		void ShowBannerView();
		
		// Hide the banner.
		void HideBannerView();
		
		// Destroys the banner.
		void DestroyBannerView();
	}
}
