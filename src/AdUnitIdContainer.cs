/*
 * Asset that stores ad-network unit IDs, keys and numeric IDs for each platform as serialized
 * fields, grouped in the Inspector by Header and Separator. AdManager exposes it, and the ad
 * classes read their IDs from it when a request is made.
 */
using UnityEngine;

/// <summary>
/// CreateAssetMenu lets an instance be made from the editor's Create menu, so the field values come
/// from that asset, not from code.
/// </summary>
[CreateAssetMenu(menuName = "Assets/Create AD Unit ID Container")]
public class AdUnitIdContainer : ScriptableObject
{
    //AdMob
	    public string admob_android_banner;
	    public string admob_android_rectangle;
	    public string admob_android_interstitial;
	    public string admob_android_video;
	    public string admob_ios_banner;
	    public string admob_ios_rectangle;
	    public string admob_ios_interstitial;
	    public string admob_ios_video;

	//AdGen
	[Separator(4),Header("AdGen")]
	    public string adgen_android_video;
	    public string adgen_ios_video;

	[Separator(4),Header("自社広告")]
	    public string ttad_android;
	    public string ttad_ios;

	//IGAWorks
	[Separator(4),Header("IGAWorks")]
	    public string igaworks_android_appkey;
	    public string igaworks_android_hashkey;
	    public string igaworks_ios_appkey;
	    public string igaworks_ios_hashkey;

	//Nend
	[Separator(4),Header("Nend")]
	    public string nend_android_native_api_key;
	    public int    nend_android_native_spot_id;
	    public string nend_ios_native_api_key;
	    public int    nend_ios_native_spot_id;
 
 	//PartyTrack
	[Separator(4),Header("PartyTrack")]
		public int    partytrack_android_app_id;
		public string partytrack_android_app_key;
		public int    partytrack_ios_app_id;
		public string partytrack_ios_app_key;
 
	[Separator(4)]
	public string admob_demo_banner = "ca-app-pub-3940256099942544/6300978111";
	public string admob_demo_rectangle = "ca-app-pub-3940256099942544/6300978111";
	public string admob_demo_interstitial = "ca-app-pub-3940256099942544/1033173712";
	public string admob_demo_video = "unexpected_platform";
	
	public static void Setup(ref AdUnitIdContainer container)
	{	
	}
	
	public static AdUnitIdContainer Setup()
	{
		return null;
	}
}
