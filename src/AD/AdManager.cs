using System.Collections.Generic;
using AD.AdMob;
using AD.AdGen;
using AD.HouseAd;
using UnityEngine;
using GoogleMobileAds.Api;

namespace AD
{
	public class AdManager : MonoBehaviour
	{
		private static AdManager instance_;
		[SerializeField]
		private AdUnitIdContainer unit_id_container_;
		[SerializeField]
		private AD.AdMob.AdMobBanner banner_;
		[SerializeField]
		private AD.AdMob.AdMobRectangle rectangle_;
		[SerializeField]
		private AD.AdMob.AdMobRectangle trap_rectangle_;
		[SerializeField]
		private AD.AdMob.AdMobInterstitial interstitial_;
		[SerializeField]
		private AD.AdGen.AdGenVideo adgen_video_;
		[SerializeField,ReadOnly]
		private List<AD.IAdView> ad_list = new List<AD.IAdView>();
		public static AdManager instance
		{
			get
			{
				return instance_;
			}
		}
		public AD.AdMob.AdMobBanner banner
		{
			get {return banner_;}
		}
		public AD.AdMob.AdMobRectangle rectangle
		{
			get {return rectangle_;}
		}
		public AD.AdMob.AdMobRectangle trap_rectangle
		{
			get {return trap_rectangle_;}
		}
		public AD.AdMob.AdMobInterstitial interstitial
		{
			get {return interstitial_;}
		}
		public AD.AdGen.AdGenVideo adgen_video
		{
			get {return adgen_video_;}
		}
		public AdUnitIdContainer unit_id_container
		{
			get {return unit_id_container_;}
		}
		public void SetupHouseAd()
		{
#if !UNITY_EDITOR
			#if UNITY_IOS
			HouseAdManager.Instance.AdRegistrationId = unit_id_container_.ttad_ios;
			#elif UNITY_ANDROID
			HouseAdManager.Instance.AdRegistrationId = unit_id_container_.ttad_android;
			#endif	
#endif
		}
		public bool IsAdView()
		{
			return banner_.isActive || rectangle_.isActive || trap_rectangle_.isActive || interstitial_.isActive;
		}
		public void HideAll()
		{
			if(banner.isActive)
			{
				banner_.RequestView();
				banner_.Hide();
			}
			if(rectangle_.isActive)
			{
				rectangle_.RequestView();
				rectangle_.Hide();
			}
			if(trap_rectangle_.isActive)
			{
				trap_rectangle_.RequestView(AdPosition.Center);
				trap_rectangle_.Hide();
			}
			if(interstitial_.isActive)
			{
				interstitial_.RequestView(AdPosition.Center);
			}

		}
		private void Awake()
		{
			DontDestroyOnLoad(this);
			instance_ = this;
		}
	}

}
