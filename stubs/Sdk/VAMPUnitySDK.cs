// Stand-in for the VAMP video ad SDK: answers by SendMessage to the GameObject given to initVAMP, as
// the SDK does; a load is answered on the next frame.
using System.Collections;
using UnityEngine;

public static class VAMPUnitySDK
{
	static GameObject target;
	static string placement;
	static bool ready;

	public static void initVAMP(GameObject obj, string placementId)
	{
		target = obj;
		placement = placementId;
		ready = false;
		Debug.Log("[VAMP] init " + placementId);
	}

	public static void load()
	{
		Debug.Log("[VAMP] load " + placement);
		target.GetComponent<MonoBehaviour>().StartCoroutine(Answer(string.IsNullOrEmpty(placement) ? "VAMPDidFail" : "VAMPDidReceive"));
	}

	static IEnumerator Answer(string message)
	{
		yield return null;
		ready = message == "VAMPDidReceive";
		target.SendMessage(message, placement);
	}

	public static bool isReady() { return ready; }

	// The viewer watches the video to its end and closes it.
	public static void show()
	{
		if (!ready) return;
		Debug.Log("[VAMP] show " + placement);
		target.SendMessage("VAMPDidComplete", placement);
		ready = false;
		target.SendMessage("VAMPDidClose", placement);
	}

	public static void clearLoaded()
	{
		Debug.Log("[VAMP] clearLoaded");
		ready = false;
	}
}
