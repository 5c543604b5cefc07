/*
 * Drives the History scene through player commands and checks what it shows and saves. Drawings
 * come from playing stages to the result, or from Keep, which writes gray PNGs and adds answers
 * straight to the game data. The tests cover the cells with their empty filler, the full-size view
 * and its share link, and the delete popup opened by holding a cell. They also cover the counts
 * and times that popup saves, and the trap screen whose delay follows the delete count and logged
 * waits.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HistoryTests : GameTest
{
	/// <summary>
	/// Name of each cloned cell; a number after it in a command, or the n of Get, picks which one.
	/// </summary>
	const string Cell = "history_cell(Clone)";

	/// <summary>
	/// Kept drawings without playing: a 40x20 PNG of that gray for each, in the save folder.
	/// </summary>
	void Keep(params float[] grays)
	{
		foreach(var gray in grays) {
			var tex = new Texture2D(40, 20);
			tex.SetPixels(Enumerable.Repeat(new Color(gray, gray, gray), 40 * 20).ToArray());
			// The file name carries the gray, so the delete test can tell the kept drawing by its
			// name, kept0.5.png.
			string file = Path.Combine(save, "res", "kept" + gray + ".png");
			File.WriteAllBytes(file, tex.EncodeToPNG());
			GameData.game_data.answer_list.Add(new GameData.AnswerData { stage_id = 0, title = "猫", file_name = file });
		}
	}

	static RawImage Image(int n) => Get<RawImage>(Cell, n);

	[Fact]
	public void HistoryShowsTheDrawingsInRowsOfThreeAndOneFullSize()
	{
		Run("click btn_history");
		Assert.Equal("History", Engine.SceneName);
		Assert.False(Active(Cell));
		Run("click btn_back");

		PlayToResult(0);
		Run("click btn_result_next", "draw 200 700 800 700", "click btn_answer", "click btn_answer_check_ok", "click btn_answer_result", "click btn_result_list", "click btn_back", "click btn_history");

		// Two drawings fill a row of three, so the third cell is an empty filler.
		Assert.Equal(3, Engine.Objects.Count(p => p.name == Cell && p.activeInHierarchy));
		for(int i = 0 ; i < 2 ; i++) {
			var tex = (Texture2D)Image(i).texture;
			Assert.Equal((400, 400, Color.white, true), (tex.width, tex.height, Image(i).color, Image(i).GetComponent<Button>().interactable));
		}
		Assert.Equal((Color.clear, false), (Image(2).color, Image(2).GetComponent<Button>().interactable));

		Run("click " + Cell + " 1");
		Assert.Equal((0f, 1f), (Get<CanvasGroup>("layer_list").alpha, Get<CanvasGroup>("layer_view").alpha));
		var full = Get<Image>("view_image").sprite.texture;
		// The full view is 800 by 800, twice the 400 of a cell.
		Assert.Equal((800, 800, Color.black, Color.white), (full.width, full.height, full.GetPixel(300, 100), full.GetPixel(300, 300)));
		// The address shows up in the printed log because OpenURL here prints it instead of
		// opening a browser.
		Assert.Contains("OpenURL: https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString("这是香蕉！ #模糊的记忆画 "), Run("click btn_share"));

		Run("click btn_list_back");
		// Leaving the view destroys the full-size texture.
		Assert.True(full == null);
		Assert.Equal((1f, 0f), (Get<CanvasGroup>("layer_list").alpha, Get<CanvasGroup>("layer_view").alpha));
		Run("click btn_back");
		Assert.Equal("Home", Engine.SceneName);
	}

	[Fact]
	public void HoldingACellDeletesItsDrawingOnOk()
	{
		PlayToResult(0);
		Keep(0.5f);
		string drawn = GameData.game_data.answer_list[0].file_name;
		Run("click btn_result_list", "click btn_back", "click btn_history");

		var popup = Get<CanvasGroup>("layer_delete_popup");
		// The hold opens the popup at once, before any wait.
		Run("hold " + Cell + " 0");
		Assert.Equal(1f, popup.alpha);
		Run("wait 1", "click btn_cancel");
		Assert.Equal((0f, 2), (popup.alpha, GameData.game_data.answer_list.Count));

		Run("hold " + Cell + " 0", "wait 2", "click btn_ok");
		Assert.Equal(0f, popup.alpha);
		Assert.False(File.Exists(drawn));
		var saved = Saved();
		// The played drawing, first in the list, is the one deleted, leaving the kept one.
		Assert.Equal("kept0.5.png", Path.GetFileName(saved.answer_list.Single().file_name));
		// Each hold counts, whether the answer was cancel or ok.
		Assert.Equal(2, saved.history_delete_cnt);
		// Both answers log how long the popup was open: 0.5 s of the hold, then the waits.
		Assert.Equal(2, saved.trap_history_wait_time.Count);
		// 0.5 s of hold plus the 1 s wait gives 1.5 s; the next, 0.5 plus the 2 s wait, gives at
		// least 2.5 s.
		Assert.Equal(1.5f, saved.trap_history_wait_time[0], 0.05f);
		Assert.InRange(saved.trap_history_wait_time[1], 2.5f, 3.1f);
		// Gray 0.5 is stored as round(127.5) = 128, which reads back as 0.502, equal to 0.5 at two
		// decimals.
		Assert.Equal(0.5f, ((Texture2D)Image(0).texture).GetPixel(5, 5).r, 2);
		Assert.Equal((Color.clear, false), (Image(1).color, Image(1).GetComponent<Button>().interactable));

		// Deleting the last drawing leaves only empty cells.
		Run("hold " + Cell + " 0", "click btn_ok");
		Assert.Equal((Color.clear, false), (Image(0).color, Image(0).GetComponent<Button>().interactable));
	}

	/// <summary>
	/// Each row gives the delete count before the hold, the waits already logged, and the expected
	/// seconds from long press to trap; -1 means no trap appears.
	/// </summary>
	[Theory]
	[InlineData(1, new float[0], 0.5f)]
	[InlineData(4, new[] { 0.9f }, 0.7f)]
	[InlineData(7, new[] { 2.5f, 3.5f }, 1f)]
	[InlineData(1, new[] { 0.1f }, 0f)]
	[InlineData(2, new float[0], -1f)]
	public void TrapRectangleFollowsTheLongPressCount(int count, float[] logged, float delay)
	{
		Keep(0.5f);
		GameData.game_data.history_delete_cnt = count;
		GameData.game_data.trap_history_wait_time.AddRange(logged);
		Run("click btn_history");

		float pressed = -1, shown = -1;
		// Time of the long press, the start of the measured delay.
		Get<ButtonExtention>(Cell).onLongPress.AddListener(() => pressed = Time.time);
		IEnumerator Watch()
		{
			// Polls once a frame, so shown is the first frame in which the close button is active.
			while(!Active("btn_trap_close"))
				yield return null;
			shown = Time.time;
		}
		// Started only when a trap is expected; otherwise shown stays -1 and is never checked.
		if(delay >= 0)
			Get<History>("History").StartCoroutine(Watch());
		string printed = Run("hold " + Cell, "wait 2");

		// The hold alone adds one to the count, with no popup answer given.
		Assert.Equal(count + 1, Saved().history_delete_cnt);
		Assert.True(pressed > 0);
		if(delay < 0) {
			Assert.False(Active("btn_trap_close"));
			Assert.DoesNotContain("BannerView hidden (admob_android_banner)", printed);
			return;
		}
		Assert.Equal(delay, shown - pressed, 0.05f);
		// The banner ad is hidden while the trap shows.
		Assert.Contains("BannerView hidden (admob_android_banner)", printed);

		printed = Run("click btn_trap_close");
		Assert.False(Active("btn_trap_close"));
		int banner = printed.IndexOf("BannerView shown (admob_android_banner)");
		int next = printed.IndexOf("created 300x250 at Center (admob_android_rectangle)");
		// Closing the trap shows the banner again before creating the rectangle ad, which is then
		// hidden.
		Assert.True(banner >= 0 && next > banner);
		Assert.Contains("BannerView hidden (admob_android_rectangle)", printed.Substring(next));
	}
}
