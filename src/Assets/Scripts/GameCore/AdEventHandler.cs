/*
 * Wraps Google Mobile Ads interstitials. Start registers the first instance as Instance, which
 * stays null until then. RequestInterstitial builds and loads a new interstitial whose event
 * handlers only log. ShowInterstitial calls a static Java SDK method to show an ad instead of
 * using that object. Both return early when ZCStoreEventHandler reports that ads are off.
 */
using UnityEngine;

using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdEventHandler : MonoBehaviour
{
		private static AdEventHandler _instance;
		InterstitialAd interstitial;
		const string INTERSTITIAL_ID = "interstitial-ad-unit";
	
	public static AdEventHandler Instance {
		get {
			return _instance;
		}
	}
	
	void Start ()
	{
			if (_instance == null) {
					_instance = this;
			}
	}
		

		public void RequestInterstitial ()
		{
				if (!ZCStoreEventHandler.Instance.IsShowAds ()) return; //已去除广告
				// Each request replaces the previous ad object. Handlers are attached before
				// LoadAd so they receive that load's events.
				interstitial = new InterstitialAd (INTERSTITIAL_ID);
				interstitial.OnAdLoaded += HandleInterstitialLoaded;
				interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
				interstitial.OnAdOpening += HandleInterstitialOpened;
				interstitial.OnAdClosing += HandleInterstitialClosing;
				interstitial.OnAdClosed += HandleInterstitialClosed;
				interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
				interstitial.LoadAd (createAdRequest ());
		}
	
	
	private AdRequest createAdRequest ()
	{
			// The request carries the "game" keyword, is not tagged as child-directed, and passes
			// a background color extra.
			return new AdRequest.Builder ()
					.AddKeyword ("game")
					.TagForChildDirectedTreatment (false)
					.AddExtra ("color_bg", "9B30FF")
					.Build ();
	}
	
	public void ShowInterstitial ()
	{
		if (!ZCStoreEventHandler.Instance.IsShowAds ()) return; //已去除广告
		// AndroidJavaClass works only in an Android player.
		AndroidJavaClass jc = new AndroidJavaClass("com.gamemenu.engine.SDK");
		jc.CallStatic("onShowInteristitial");
	}
	
	public void HandleInterstitialLoaded (object sender, System.EventArgs args)
	{
			print ("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
			print ("HandleInterstitialFailedToLoad event received with message: "
			     + args.Message);
	}
	
	public void HandleInterstitialOpened (object sender, System.EventArgs args)
	{
			print ("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing (object sender, System.EventArgs args)
	{
			print ("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed (object sender, System.EventArgs args)
	{
			print ("HandleInterstitialClosed event received");
	}
	
	public void HandleInterstitialLeftApplication (object sender, System.EventArgs args)
	{
			print ("HandleInterstitialLeftApplication event received");
	}
}
