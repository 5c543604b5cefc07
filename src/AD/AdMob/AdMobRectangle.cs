namespace AD.AdMob
{
	public class AdMobRectangle : AdMobBanner
	{
		public override string GetAdUnitID()
		{
			#if UNITY_IOS
			return AdManager.instance.unit_id_container.admob_ios_rectangle;
			#elif UNITY_ANDROID
			return AdManager.instance.unit_id_container.admob_android_rectangle;
			#else
			return "unexpected_platform";
			#endif
		}
		public override AdType GetAdType()
		{
			return AdType.rectangle;
		}

		protected override GoogleMobileAds.Api.AdSize GetBannerSize ()
		{
			return GoogleMobileAds.Api.AdSize.MediumRectangle;
		}
	}
}
