// Stand-in for the house ad SDK: prints each ad request with its registration id.
using UnityEngine;

public class HouseAdManager
{
	static HouseAdManager instance;
	public static HouseAdManager Instance { get { return instance ?? (instance = new HouseAdManager()); } }

	public string AdRegistrationId { get; set; }

	public void SendAdRequest() { Debug.Log("[HouseAd] request " + AdRegistrationId); }
}
