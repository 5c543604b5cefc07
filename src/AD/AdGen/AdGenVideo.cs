/*
 * Wraps the VAMP video SDK as one ad slot. Init hands the GameObject and the adgen_android_video
 * placement to initVAMP. RequestView stores the callbacks and starts a load. AdGenVideoShow waits
 * until the ad is ready before showing it. The VAMPDid* methods move status_ and fire the stored
 * callbacks. Each callback is cleared after it runs, and Refresh clears them all, so callbacks
 * must be set again for each request.
 */
using System.Collections;
using UnityEngine;

namespace AD.AdGen
{
	public class AdGenVideo : BaseAdObject,IAdGen
	{
		 protected System.EventHandler<System.EventArgs> onAdFailedToLoad;
		 protected System.EventHandler<System.EventArgs> onAdComplete;

		/// <summary>
		/// Coroutine that polls isReady once per frame. It gives up without showing only when
		/// status is failed; if the load never ends, it keeps waiting.
		/// </summary>
		public IEnumerator AdGenVideoShow()
		{
			while(!VAMPUnitySDK.isReady())
			{
				if(status == Status.failed)
				{
					yield break;
				}
				yield return null;
			}
			VAMPUnitySDK.show();
			status_ = Status.play;
		}
		
		public void Refresh()
		{
			onAdClosed = null;
			onAdFailedToLoad = null;
			onAdLoaded = null;
			onAdComplete = null;
		}

		public string GetAdUnitID()
		{
			return AdManager.instance.unit_id_container.adgen_android_video;
		}

		public void RequestView(System.Action onLoaded = null, System.Action onLoadFailed = null)
		{
			Refresh();
			if(onLoaded != null)
				OnLoaded(onLoaded);
			if(onLoadFailed != null)
				OnLoadFailed(onLoadFailed);
			if(VAMPUnitySDK.isReady())
			{
				VAMPUnitySDK.clearLoaded();
			}
			// status_ is reset before load so that AdGenVideoShow does not stop on a failure left
			// from an earlier request.
			status_ = Status.init;
			VAMPUnitySDK.load();
		}
		
		public bool isReady()
		{
			return VAMPUnitySDK.isReady();
		}

		public void OnLoaded(System.Action onLoaded)
		{
			 onAdLoaded = delegate(object s,System.EventArgs e) 
			 {
				onLoaded();
			 };
		}

		public void OnLoadFailed(System.Action onLoadFailed)
		{
			 onAdFailedToLoad = delegate(object s,System.EventArgs e) 
			 {
				onLoadFailed();
			 };
		}

		public void OnComplete(System.Action onComplete)
		{
			 onAdComplete = delegate(object s,System.EventArgs e) 
			 {
				onComplete();
			 };
		}
        public override void OnClose(System.Action onClose)
        {
			 onAdClosed = delegate(object s,System.EventArgs e) 
			 {
				onClose();
			 };
        }

		void VAMPDidReceive(string msg) {
			Debug.Log ("VAMPDidReceive:" + msg);
			status_ = Status.ready;
			if(onAdLoaded != null)
			{
				onAdLoaded(onAdLoaded,System.EventArgs.Empty);
				onAdLoaded = null;
			}
		}
		
		void VAMPDidFail(string msg) {
			Debug.Log("VAMPDidFail:" + msg);
			status_ = Status.failed;
			if(onAdFailedToLoad != null)
			{
				onAdFailedToLoad(onAdFailedToLoad,System.EventArgs.Empty);
				onAdFailedToLoad = null;
			}
		}
		
		void VAMPDidComplete(string msg) {
			Debug.Log("VAMPDidComplete:" + msg);
			// status_ becomes complete only while the SDK still reports a ready ad; otherwise it
			// keeps its last value, such as play after a normal show.
			if(VAMPUnitySDK.isReady())
				status_ = Status.complete;
			if(onAdComplete != null)
			{
				onAdComplete(onAdComplete,System.EventArgs.Empty);
				onAdComplete = null;
			}
		}
		
		void VAMPDidClose(string msg) {
			Debug.Log("VAMPDidClose:" + msg);
			status_ = Status.close;
			if(onAdClosed != null)
			{
				onAdClosed(onAdClosed,System.EventArgs.Empty);
				onAdClosed = null;
			}
		}
		
		void VAMPDidExpired(string str) {
		}
		
		void VAMPLoadStart(string str) {
		}
		
		protected override void Init ()
		{
			base.Init ();
			string placementId = GetAdUnitID();
			VAMPUnitySDK.initVAMP(gameObject, placementId);
			status_ = Status.init;
		}
	}
}
