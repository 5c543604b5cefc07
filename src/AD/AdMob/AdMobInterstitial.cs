using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;

namespace AD.AdMob
{
	public class AdMobInterstitial : BaseAdObject,IAdMobView
	{
		InterstitialAd interstitial_;

		public void RequestView(AdPosition position = AdPosition.Center,System.Action onLoaded = null,System.Action onFailedToLoad = null,System.Action onClose = null)
		{
			DestroyView();
			Debug.Log(GetAdUnitID());
			interstitial_ = new InterstitialAd(GetAdUnitID());
			loaded = false;
			onAdLoaded = delegate(object sender, System.EventArgs e) {
				Debug.Log("OnAdLoaded");
				if(onLoaded != null)
					onLoaded();
				loaded = true;
				interstitial_.OnAdLoaded -= onAdLoaded;
			};
			interstitial_.OnAdLoaded += onAdLoaded;
			onAdFailed = delegate(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs e) {
				Debug.Log("OnAdFailedToLoad");
				if(onFailedToLoad != null)
					onFailedToLoad();
				FrameActive(false);
				loaded = true;
				interstitial_.OnAdFailedToLoad -= onAdFailed;
				isActive = false;
			};
			interstitial_.OnAdFailedToLoad += onAdFailed;
			onAdClosed = delegate(object sender, System.EventArgs e) {
				Debug.Log("OnAdClosed");
				if(onClose != null)
					onClose();
				interstitial_.OnAdClosed -= onAdClosed;
				FrameActive(false);
				isActive = false;
			};
			interstitial_.OnAdClosed += onAdClosed;
			AdRequest request = new AdRequest.Builder().Build();
			interstitial_.LoadAd(request);
			isActive = true;
		}
		public void DestroyView()
		{
			if(interstitial_ == null)
				return;
			FrameActive(false);
			interstitial_.OnAdLoaded -= onAdLoaded;
			interstitial_.OnAdFailedToLoad -= onAdFailed;
			interstitial_.OnAdClosed -= onAdClosed;
			interstitial_.Destroy();
			interstitial_ = null;
			isActive = false;
		}
        public override void OnClose (System.Action onClose)
        {
			if(onClose == null || interstitial_ == null)
				return;
			System.EventHandler<System.EventArgs> onAdClosed = null;
			onAdClosed = delegate(object sender, System.EventArgs e) {
				Debug.Log("OnAdClosed");
				onClose();
				FrameActive(false);
				interstitial_.OnAdClosed -= onAdClosed;
				isActive = false;
			};
			interstitial_.OnAdClosed += onAdClosed;
        }
		public void Show(System.Action onClose = null)
		{
			if(onClose != null && interstitial_ != null)
			{
				System.EventHandler<System.EventArgs> onAdClosed = null;
				onAdClosed = delegate(object sender, System.EventArgs e) {
					Debug.Log("OnAdClosed");
					onClose();
					interstitial_.OnAdClosed -= onAdClosed;
					isActive = false;
				};
				interstitial_.OnAdClosed += onAdClosed;
			}
			FrameActive(true);
			if(interstitial_ == null)
				return;
			StartCoroutine(LoadingWait(()=>{
				// A failed load leaves isActive false: there is no ad to show.
				if(!isActive)
					return;
				interstitial_.Show();
				isActive = true;
			}));
		}
		public void Hide()
		{
		}
		public virtual string GetAdUnitID()
		{
			#if UNITY_IOS
			return AdManager.instance.unit_id_container.admob_ios_interstitial;
			#elif UNITY_ANDROID
			return AdManager.instance.unit_id_container.admob_android_interstitial;
			#else
			return "unexpected_platform";
			#endif
		}
		public virtual AdType GetAdType()
		{
			return AdType.interstitial;
		}
		public InterstitialAd interstitial
		{
			get {return interstitial_;}
		}
		IEnumerator LoadingWait(System.Action loaded_event)
		{
			while(!loaded)
				yield return null;
			loaded_event();
		}
	}
}
