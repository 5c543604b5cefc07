/*
 * Plays stage scenes with scripted clicks and "draw x1 y1 x2 y2" strokes, then reads the paint
 * canvas texture pixel by pixel. Span turns a line's width into a number, so pen and eraser sizes
 * can be checked exactly. Saved reads the stored save to check the tutorial, review and mute
 * flags. The texture returned by Paint is still read after later strokes and undo, so each test
 * fetches it once.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
	Texture2D Paint()
	{
		return (Texture2D)Get<RawImage>("paint_canvas").texture;
	}

	/// <summary>
	/// The width of the run of one colour through the pixel, along its row.
	/// </summary>
	static int Span(Texture2D t, int x, int y)
	{
		// Span walks left and right from the pixel while neighbours match its colour, stopping at
		// the texture edges. For a run over pixels 58 to 62 it returns 62 - 58 + 1 = 5.
		Color c = t.GetPixel(x, y);
		int a = x, b = x;
		while(a > 0 && t.GetPixel(a - 1, y) == c) a--;
		while(b < t.width - 1 && t.GetPixel(b + 1, y) == c) b++;
		return b - a + 1;
	}

	[Fact]
	public void StrokePaintsAlongTheLineAndUndoRedrawsTheRest()
	{
		PlayStage(0);
		// A stroke at screen (300,800) lands on texture (160,200): screen x minus 140 and screen y
		// minus 600. The second draw is a single dot at texture (60,700).
		Run("click btn_tutorial_close", "draw 300 800 700 1200", "draw 200 1300 200 1300");
		var t = Paint();
		// The diagonal covers texture points where y = x + 40; (360,600) lies off it and stays
		// white.
		Assert.All(new[] { 160, 360, 560 }, x => Assert.Equal(Color.black, t.GetPixel(x, x + 40)));
		Assert.Equal(Color.white, t.GetPixel(360, 600));
		Assert.Equal(5, Span(t, 60, 700));

		// The first undo removes only the newest stroke, the dot, and the second undo removes the
		// line.
		Run("click btn_ando");
		Assert.Equal(Color.white, t.GetPixel(60, 700));
		Assert.Equal(Color.black, t.GetPixel(360, 400));
		Run("click btn_ando");
		Assert.Equal(Color.white, t.GetPixel(360, 400));
	}

	[Fact]
	public void PenSizeCyclesForPenAndEraser()
	{
		PlayStage(0);
		Run("click btn_tutorial_close");
		var t = Paint();
		var sprite = Get<Button>("btn_pen_size").image;
		// The pen starts on the middle size; the button steps 10, 3, then back to 5.
		int y = 100;
		foreach(var (size, index) in new[] { (5, 1), (10, 2), (3, 0) }) {
			Run($"draw 300 {600 + y} 300 {600 + y}");
			Assert.Equal(size, Span(t, 160, y));
			Assert.Equal("play_btn_pen_size" + index, sprite.sprite.name);
			Run("click btn_pen_size");
			y += 100;
		}
		// On three black lines, the eraser keeps the step and paints white: 10, 20, 6.
		Run(Enumerable.Range(0, 3).Select(i => $"draw 300 {600 + y + 100 * i} 400 {600 + y + 100 * i}").Append("click btn_eraser").ToArray());
		foreach(var (size, index) in new[] { (10, 1), (20, 2), (6, 0) }) {
			Run($"draw 350 {600 + y} 350 {600 + y}");
			Assert.Equal(Color.white, t.GetPixel(210, y));
			Assert.Equal(size, Span(t, 210, y));
			Assert.Equal("play_btn_eraser_size" + index, sprite.sprite.name);
			Run("click btn_pen_size");
			y += 100;
		}
		// Three more clicks bring the size index back to 1, so the pen again draws 5 wide.
		Run("click btn_pen", $"draw 300 {600 + y} 300 {600 + y}");
		Assert.Equal(Color.black, t.GetPixel(160, y));
		Assert.Equal(5, Span(t, 160, y));
	}

	[Fact]
	public void TutorialShowsOnFirstPlayAndCloses()
	{
		PlayStage(0);
		Assert.True(Active("tutorial"));
		Assert.DoesNotContain("[Dialog]", Run("click btn_tutorial_close"));
		Assert.False(Active("tutorial"));
		// Leaving through config and reopening stage 0 reloads Play, and the tutorial already seen
		// stays closed.
		Run("click btn_config", "click btn_back", "click stage_item(Clone) 0");
		Assert.Equal("Play", Engine.SceneName);
		Assert.False(Active("tutorial"));
	}

	[Fact]
	public void ReviewOnTenthStageUntilAgreed()
	{
		// Again leaves Play through config, reopens stage 9 and answers whatever dialog appears.
		string Again(string answer) => Run("click btn_config", "click btn_back", "click stage_item(Clone) 9", answer);
		PlayStage(9);
		// Asked on closing the tutorial, then in Awake once it has been seen; no changes nothing.
		foreach(string no in new[] { Run("click btn_tutorial_close", "no"), Again("no") }) {
			Assert.Contains("[Dialog] 这个势头请明亮回顾", no);
			Assert.DoesNotContain("OpenURL", no);
			Assert.False(Saved().already_done_review);
		}
		string yes = Again("yes");
		Assert.Contains("[Dialog] 这个势头请明亮回顾", yes);
		Assert.Contains("OpenURL: market://details?id=com.example.drawingquiz", yes);
		Assert.True(Saved().already_done_review);
		// Once the review is agreed, returning to stage 9 raises no dialog at all.
		Assert.DoesNotContain("[Dialog]", Again("no"));

		// After a new boot the tutorial stays seen, and the review is no longer asked.
		int mark = Log.Length;
		// Player.Start reboots from the same save folder, so the saved flags carry over.
		Player.Start(save);
		PlayStage(9);
		Assert.False(Active("tutorial"));
		Assert.DoesNotContain("[Dialog]", Log.Substring(mark));
	}

	[Fact]
	public void ConfigPanelSharesClosesAndGoesBackToMenu()
	{
		PlayStage(0);
		Run("click btn_tutorial_close", "click btn_config");
		Assert.True(Active("config"));
		Assert.Contains("OpenURL: https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString("各种事死定了！大家玩吧哈！  #模糊的记忆画"), Run("click btn_config_share"));
		Assert.Contains("OpenURL: market://details?id=com.example.drawingquiz", Run("click btn_config_review"));
		Run("click btn_config_close");
		Assert.False(Active("config"));
		Run("click btn_config", "click btn_back");
		Assert.Equal("Menu", Engine.SceneName);
	}

	[Fact]
	public void MusicSwitchMutesAndUnmutes()
	{
		PlayStage(0);
		Run("click btn_tutorial_close", "click btn_config");
		var sources = AudioController.instance.GetComponents<AudioSource>();
		// The config click itself played push_se.
		Assert.Contains(sources, s => s.isPlaying && s.clip.name == "push_se");
		var mixer = sources[0].outputAudioMixerGroup.audioMixer;

		Run("click btn_music_on");
		Assert.True(Saved().mute);
		Assert.True(mixer.GetFloat("MasterVolume", out float volume));
		// Muting drives MasterVolume to -80 dB, and unmuting returns it to 0.
		Assert.Equal(-80f, volume);
		Assert.False(Active("btn_music_on"));
		Assert.True(Active("btn_music_off"));

		Run("click btn_music_off");
		Assert.False(Saved().mute);
		mixer.GetFloat("MasterVolume", out volume);
		Assert.Equal(0f, volume);
		Assert.True(Active("btn_music_on"));
		Assert.False(Active("btn_music_off"));
	}
}
