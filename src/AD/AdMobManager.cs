using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

namespace AD
{
	public class AdMobManager : MonoBehaviour
	{
		BannerView bannerView;
		InterstitialAd interstitial;
		AdRequest request;
		CallBack callback;
		public delegate void CallBack();

		[SerializeField]
		string android_banner;
		[SerializeField]
		string android_interstitial;
		[SerializeField]
		string ios_banner;
		[SerializeField]
		string ios_interstitial;
		
		public void RequestBanner(AdSize banner_size,AdPosition position,System.Action<System.EventArgs> onAdClosed)
		{
			#if UNITY_ANDROID
			string adUnitId = android_banner;
			#elif UNITY_IPHONE
			string adUnitId = ios_banner;
			#else
			string adUnitId = "unexpected_platform";
			#endif
			
			if(bannerView != null)
				DestroyBanner();
			bannerView = new BannerView(adUnitId, banner_size, position);
			bannerView.OnAdLoaded += delegate(object sender, System.EventArgs e) {
				bannerView.Show ();
			};
			bannerView.OnAdClosed += delegate(object sender, System.EventArgs e) {
				DestroyBanner();
			};
			bannerView.OnAdFailedToLoad += delegate(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs e) {
				DestroyBanner ();
			};
			AdRequest request = new AdRequest.Builder().Build();
			bannerView.LoadAd(request);
		}
		public void DestroyBanner()
		{
			bannerView.Destroy();
		}
		public void RequestInterstitial()
		{
			#if UNITY_ANDROID
			string adUnitId = android_interstitial;
			#elif UNITY_IPHONE
			string adUnitId = ios_interstitial;
			#else
			string adUnitId = "unexpected_platform";
			#endif
			
			// Initialize an InterstitialAd.
			interstitial = new InterstitialAd(adUnitId);
		}

		public void DestroyInterstitial()
		{
			interstitial.Destroy();
		}

		void Awake()
		{
			DontDestroyOnLoad(this);
		}
	}
}
