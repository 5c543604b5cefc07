/*
 * Shared base for ad slots. It holds the handler fields and status that subclasses fill, tracks
 * the loaded and isActive flags, and toggles an optional frame object and close button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AD
{
	public class BaseAdObject : MonoBehaviour
	{

		protected System.EventHandler<System.EventArgs> onAdLoaded;
		protected System.EventHandler<System.EventArgs> onAdClosed;
		protected System.EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> onAdFailed;
		[SerializeField,ReadOnly]
		protected Status status_;
		[SerializeField]
		GameObject frame;
		[SerializeField]
		Button close;

		public Status status
		{
			get {return status_;}
		}

		public bool loaded {get;protected set;}
		public bool isActive {get;protected set;}

		public virtual void OnClose(System.Action onClose)
		{
			if(close == null)
				return;
			// Removing all listeners after the first click makes this one-shot, so OnClose must be
			// called again to catch another close.
			close.onClick.AddListener(()=>{
				Debug.Log("OnAdClosed");
				onClose();
				isActive = false;
				close.onClick.RemoveAllListeners();
			});
		}
		protected void FrameActive(bool active)
		{
			if(frame == null)
				return;
			frame.SetActive(active);
		}
		protected virtual void Init()
		{
			isActive = false;
		}
		void Awake()
		{
			Init();
		}
	}
}
