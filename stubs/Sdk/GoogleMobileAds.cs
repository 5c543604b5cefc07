// Stand-in for the Google Mobile Ads SDK: banners and interstitials that load on the next frame (or fail
// for an empty or "unexpected_platform" unit id) and print what they are asked to do.
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize MediumRectangle = new AdSize(300, 250);
		public int Width { get; private set; }
		public int Height { get; private set; }
		public AdSize(int width, int height) { Width = width; Height = height; }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	// 共通部分: イベントと読み込み
	public abstract class AdBase
	{
		protected readonly string unit_id;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		protected AdBase(string adUnitId) { unit_id = adUnitId; }

		// The SDK answers later, on the next frame, through a runner that lives across scenes; a
		// destroyed ad answers no more.
		class Runner : MonoBehaviour { }
		static Runner runner;
		bool destroyed;

		protected void Later(Action action)
		{
			if (runner == null) {
				var go = new GameObject("[Ads]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			runner.StartCoroutine(NextFrame(action));
		}

		IEnumerator NextFrame(Action action)
		{
			yield return null;
			if (!destroyed) action();
		}

		protected void Print(string what) { Debug.Log(string.Format("[Ads] {0} {1} ({2})", GetType().Name, what, unit_id)); }

		public void LoadAd(AdRequest request) { Later(Load); }

		void Load()
		{
			if (string.IsNullOrEmpty(unit_id) || unit_id == "unexpected_platform") {
				Print("failed to load");
				if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill: invalid ad unit id" });
				return;
			}
			Print("loaded");
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		// The viewer opens the ad and closes it.
		protected void OpenAndClose()
		{
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			Later(() => {
				Print("closed by the viewer");
				if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
			});
		}

		public void Destroy() { Print("destroyed"); destroyed = true; }
	}

	public class BannerView : AdBase
	{
		public BannerView(string adUnitId, AdSize size, AdPosition position) : base(adUnitId)
		{
			Print(string.Format("created {0}x{1} at {2}", size.Width, size.Height, position));
		}
		public void Show() { Print("shown"); }
		public void Hide() { Print("hidden"); }
	}

	public class InterstitialAd : AdBase
	{
		public InterstitialAd(string adUnitId) : base(adUnitId) { }
		public void Show()
		{
			Print("shown full screen");
			OpenAndClose();
		}
	}
}
