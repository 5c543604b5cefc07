/*
 * Calls the audio controller, paint canvas, running average, ad wrappers and screen scaling
 * directly instead of through clicks. Set writes a private instance field by reflection, to shrink
 * the undo limit or to set ad unit ids. The ad checks compare exact log lines, so the order of
 * requests and callbacks matters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The public calls of src/ that the screens rest on.
/// </summary>
public class RulesTests : GameTest
{
	static void Set(object target, string field, object value)
	{
		// If no such field exists, GetField returns null and SetValue throws, so a renamed field
		// fails the test at once.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	[Fact]
	public void AudioControllerPlaysStopsAndSetsVolume()
	{
		var audio = AudioController.instance;
		int pool = audio.GetComponents<AudioSource>().Length;
		var se = AudioClip.Create("se", 44100, 1, 44100, false);
		var other = AudioClip.Create("other", 44100, 1, 44100, false);
		// At start exactly one source is playing, the BGM.
		var bgm = audio.GetComponents<AudioSource>().Single(s => s.isPlaying).clip;

		// Idle sources are reused; one is added only when all are busy.
		for(int i = audio.GetComponents<AudioSource>().Count(s => !s.isPlaying) ; i > 0 ; i--)
			audio.Play(se);
		Assert.Equal(pool, audio.GetComponents<AudioSource>().Length);
		// All sources are busy now, so "other" adds one source; null clips add none, which gives
		// pool + 1.
		audio.Play(other);
		audio.Play(null);
		audio.PlayBGM(null, true);
		Assert.Equal(pool + 1, audio.GetComponents<AudioSource>().Length);

		Assert.True(audio.IsPlaying(other, AudioController.SoundType.SE));
		Assert.False(audio.IsPlaying(other, AudioController.SoundType.BGM));
		Assert.False(audio.IsPlaying(null));

		// Neither call stops anything: the null stop leaves every clip running, and "other" plays
		// as SE, not BGM.
		audio.Stop(null);
		audio.Stop(other, AudioController.SoundType.BGM);
		Assert.True(audio.IsPlaying(other) && audio.IsPlaying(se) && audio.IsPlaying(bgm));
		audio.Stop(other, AudioController.SoundType.SE);
		Assert.False(audio.IsPlaying(other));
		audio.Stop(se);
		Assert.False(audio.IsPlaying(se));
		Assert.True(audio.IsPlaying(bgm));
		// A null clip with BGM stops the music.
		audio.Stop(null, AudioController.SoundType.BGM);
		Assert.False(audio.IsPlaying(bgm));

		var mixer = audio.GetComponent<AudioSource>().outputAudioMixerGroup.audioMixer;
		// For these three points, volume maps to decibels as -80 + 80 × volume.
		foreach(var (volume, db) in new[] { (0f, -80f), (0.5f, -40f), (1f, 0f) }) {
			audio.masterVolume = volume;
			mixer.GetFloat("MasterVolume", out float value);
			Assert.Equal(db, value);
		}
	}

	[Fact]
	public void PaintCanvasDrawsEncodesAndKeepsOnlyTheLastStrokes()
	{
		PlayStage(0);
		var canvas = Object.FindObjectOfType<Paint.Canvas>();
		var texture = canvas.GetTexture();
		canvas.SetColor(Color.red);
		canvas.SetPenSize(1);
		// A size-1 dot at screen (150,610) lands on texture (10,10), and (12,10) stays white.
		Run("draw 150 610 150 610");
		Assert.Equal(Color.red, texture.GetPixel(10, 10));
		Assert.Equal(Color.white, texture.GetPixel(12, 10));

		var decoded = new Texture2D(1, 1);
		decoded.LoadImage(canvas.GetImageData());
		// The encoded image is 800×800 and matches the live texture exactly.
		Assert.Equal((800, 800), (decoded.width, decoded.height));
		Assert.Equal(texture.GetPixels(), decoded.GetPixels());

		canvas.Clear();
		Assert.Equal(Color.white, texture.GetPixel(10, 10));

		// With a limit of 2, the oldest of three strokes leaves the log: one undo keeps only the
		// middle one.
		Set(canvas, "limit", 2);
		// The dots fall at texture x 10, 20 and 30.
		Run("draw 150 610 150 610", "draw 160 610 160 610", "draw 170 610 170 610");
		canvas.Undo();
		// The expected pixels show that undo repaints the canvas from the kept log. The dot at x
		// 10, dropped from the log, disappears together with the undone dot at x 30.
		Assert.Equal(new[] { Color.white, Color.red, Color.white }, new[] { 10, 20, 30 }.Select(x => texture.GetPixel(x, 10)));
	}

	[Fact]
	public void AverageKeepsTheLastValues()
	{
		var list = new List<float>();
		var average = new AverageInstrumentation(3, list);
		Assert.Equal(0f, average.average);
		foreach(var v in new[] { 1f, 2f, 3f, 4f })
			average.Add(v);
		Assert.Equal(new[] { 2f, 3f, 4f }, list);
		Assert.Equal(3f, average.average);
	}

	[Fact]
	public void AdRules()
	{
		var ads = AD.AdManager.instance;
		// The banner is showing from boot.
		Assert.True(ads.banner.isActive && ads.IsAdView());
		ads.HideAll();
		Assert.False(ads.banner.isActive || ads.rectangle.isActive || ads.trap_rectangle.isActive);
		// After HideAll, IsAdView depends only on the interstitial.
		Assert.Equal(ads.interstitial.isActive, ads.IsAdView());

		// An empty unit id fails, and the failure callback runs.
		ads.unit_id_container.admob_android_rectangle = "";
		bool failed = false;
		ads.rectangle.RequestView(GoogleMobileAds.Api.AdPosition.Bottom, null, () => failed = true);
		Engine.RunUntilIdle(1);
		Assert.True(failed);
		Assert.False(ads.rectangle.isActive);

		// A close callback before any request, and a show after a failed load, show nothing.
		new GameObject("banner", typeof(AD.AdMob.AdMobBanner)).GetComponent<AD.AdMob.AdMobBanner>().Show(() => { });
		ads.interstitial.DestroyView();
		ads.interstitial.Show(() => { });
		ads.unit_id_container.admob_android_interstitial = "";
		ads.interstitial.RequestView(GoogleMobileAds.Api.AdPosition.Center);
		ads.interstitial.Show();
		Engine.RunUntilIdle(1);
		Assert.False(ads.interstitial.isActive);
		Assert.DoesNotContain("InterstitialAd shown", Log);

		// Builds a separate manager with its ids written into private fields. In the expected
		// lines a second banner request destroys the first banner before creating a new one. A
		// banner with an empty id fails to load and is then destroyed.
		var manager = new GameObject("admob", typeof(AD.AdMobManager)).GetComponent<AD.AdMobManager>();
		Set(manager, "android_banner", "banner-id");
		Set(manager, "android_interstitial", "interstitial-id");
		int mark = Log.Length;
		manager.RequestBanner(GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Top, null);
		Engine.RunUntilIdle(1);
		manager.RequestInterstitial();
		manager.DestroyInterstitial();
		Set(manager, "android_banner", "");
		manager.RequestBanner(GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Top, null);
		Engine.RunUntilIdle(1);
		// Lines are trimmed and empty ones dropped before comparison.
		Assert.Equal(new[] {
			"[Ads] BannerView created 320x50 at Top (banner-id)", "[Ads] BannerView loaded (banner-id)", "[Ads] BannerView shown (banner-id)",
			"[Ads] InterstitialAd destroyed (interstitial-id)", "[Ads] BannerView destroyed (banner-id)",
			"[Ads] BannerView created 320x50 at Top ()", "[Ads] BannerView failed to load ()", "[Ads] BannerView destroyed ()",
		}, Log.Substring(mark).Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
	}

	[Fact]
	public void CameraAndCanvasFitThePhone()
	{
		// The expected size is the base 5 scaled by the ratio of the two aspect values, where
		// 0.5625 is 360/640. It is compared to four decimal places.
		Assert.Equal(5f * 0.5633803f / 0.5625f, Camera.main.orthographicSize, 4);
		var scaler = Object.FindObjectOfType<CanvasScaler>();
		Assert.Equal(new Vector2(360, 640), scaler.referenceResolution);
		// A match of 1 scales the canvas by height only.
		Assert.Equal(1f, scaler.matchWidthOrHeight);
	}
}
