using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

namespace AD.AdMob
{
	public class AdMobBanner : BaseAdObject,IAdMobView
	{
		BannerView bannerView_;
		
		public void DestroyView()
		{
			FrameActive(false);
			if(bannerView_ == null)
				return;
			bannerView_.OnAdLoaded -= onAdLoaded;
			bannerView_.OnAdFailedToLoad -= onAdFailed;
			bannerView_.OnAdClosed -= onAdClosed;
			bannerView_.Destroy();
			isActive = false;
		}
		public void RequestView(AdPosition position = AdPosition.Bottom,System.Action onLoaded = null,System.Action onFailedToLoad = null,System.Action onClose = null)
		{
			DestroyView();
			FrameActive(true);
			Debug.Log(GetAdUnitID());
			bannerView_ = new BannerView(GetAdUnitID(), GetBannerSize(), position);
			onAdLoaded = delegate(object sender, System.EventArgs e) {
				Debug.Log("OnAdLoaded");
				if(onLoaded != null)
					onLoaded();
				bannerView_.OnAdLoaded -= onAdLoaded;
			};
			bannerView_.OnAdLoaded += onAdLoaded;
			bannerView_.OnAdOpening += delegate(object sender, System.EventArgs e) {
				Debug.Log("OnAdOpening");
			};
				bannerView_.OnAdClosed += delegate(object sender, System.EventArgs e) {
					Debug.Log("OnAdClosed");
					if(onClose != null)
						onClose();
				};
			bannerView_.OnAdLeavingApplication += delegate(object sender, System.EventArgs e) {
				Debug.Log("OnAdLeavingApplication");
			};
			onAdFailed = delegate(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs e) {
				Debug.Log("OnAdFailedToLoad");
				if(onFailedToLoad != null)
					onFailedToLoad();
				bannerView_.OnAdFailedToLoad -= onAdFailed;
				isActive = false;
			};
			bannerView_.OnAdFailedToLoad += onAdFailed;
			AdRequest request = new AdRequest.Builder().Build();
			bannerView_.LoadAd(request);
			isActive = true;
		}
		public override void OnClose (System.Action onClose)
		{
			base.OnClose (()=>{
				onClose();
				this.Hide();
			});
		}
		public virtual string GetAdUnitID()
		{
			#if UNITY_IOS
			return AdManager.instance.unit_id_container.admob_ios_banner;
			#elif UNITY_ANDROID
			return AdManager.instance.unit_id_container.admob_android_banner;
			#else
			return "unexpected_platform";
			#endif
		}

		public virtual AdType GetAdType()
		{
			return AdType.banner;
		}

		public void Show(System.Action onClose = null)
		{
			Debug.Log("Show");
			if(onClose != null && bannerView_ != null)
			{
				System.EventHandler<System.EventArgs> onAdClosed = null;
				onAdClosed = delegate(object sender, System.EventArgs e) {
					Debug.Log("OnAdClosed");
					onClose();
					bannerView_.OnAdClosed -= onAdClosed;
					isActive = false;
				};
				bannerView_.OnAdClosed += onAdClosed;
			}
			FrameActive(true);
			if(bannerView_ == null)
				return;
			bannerView_.Show();
			isActive = true;
		}
		public void Hide()
		{
			FrameActive(false);
			if(bannerView_ == null)
				return;
			bannerView_.Hide();
			isActive = false;
		}
		public BannerView bannerView
		{
			get {return bannerView_;}
		}
		protected virtual AdSize GetBannerSize()
		{
			return AdSize.Banner;
		}
	}
}
