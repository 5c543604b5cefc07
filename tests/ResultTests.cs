/*
 * Takes stages through to the answer and result panels. Answer closes the tutorial, declines any
 * review dialog, draws one line and confirms the answer. The tests check the answer picture loaded
 * from the stage's image path, the error picture for a missing file, the capture saved under
 * save/res, the video step on the tenth stage, and the history cap. Panels are switched by
 * CanvasGroup alpha rather than by turning objects on and off.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultTests : GameTest
{
	/// <summary>
	/// The rectangle unit's id name, as it appears in the ad log lines.
	/// </summary>
	const string Rectangle = "(admob_android_rectangle)";

	void Answer()
	{
		// "no" answers the review dialog that stage 9 raises after the tutorial closes.
		Run("click btn_tutorial_close", "no", "draw 300 800 700 1200", "click btn_answer", "click btn_answer_check_ok");
	}

	[Fact]
	public void AnswerShowsThePictureFromTheStageAddress()
	{
		// A 30×60 red PNG in the save folder becomes stage 0's image, so the loaded sprite can be
		// checked by size and colour.
		string picture = Path.Combine(save, "answer.png");
		var red = new Texture2D(30, 60);
		red.SetPixels(Enumerable.Repeat(Color.red, 30 * 60).ToArray());
		File.WriteAllBytes(picture, red.EncodeToPNG());
		GameData.stage_list.stage[0].image = picture;
		PlayStage(0);

		Run("click btn_tutorial_close", "draw 300 800 700 1200", "click btn_answer");
		Assert.True(Active("answer_check"));
		// Cancel closes the check dialog without revealing the answer.
		Run("click btn_answer_check_cancel");
		Assert.False(Active("answer_check"));

		string printed = Run("click btn_answer", "click btn_answer_check_ok");
		// Confirming hides the play panel and shows the answer panel through alpha.
		Assert.Equal((0f, 1f), (Get<CanvasGroup>("play").alpha, Get<CanvasGroup>("answer").alpha));
		Assert.Equal("[出典]" + picture, Get<Text>("answer_image_url").text);
		var shown = Get<Image>("answer_image").sprite.texture;
		Assert.Equal((30, 60, Color.red), (shown.width, shown.height, shown.GetPixel(10, 40)));
		Assert.Contains("[Ads] BannerView shown " + Rectangle, printed);
		Assert.False(Active("alert"));
	}

	[Fact]
	public void AnswerShowsTheErrorPictureWhereTheAddressFails()
	{
		string url = Path.Combine(save, "missing.png");
		GameData.stage_list.stage[0].image = url;
		PlayStage(0);
		Answer();

		// When the file is missing, both the answer image and the result image fall back to
		// result_error, while the caption still shows the address.
		Assert.Equal(1f, Get<CanvasGroup>("answer").alpha);
		Assert.Equal("[出典]" + url, Get<Text>("answer_image_url").text);
		Assert.Equal("result_error", Get<Image>("answer_image").sprite.name);
		Assert.Equal("result_error", Get<Image>("result_answer_image").sprite.name);
	}

	[Fact]
	public void ResultCapturesTheDrawingAndUnlocksTheNextStage()
	{
		PlayToResult(0);

		Assert.Equal(1f, Get<CanvasGroup>("result").alpha);
		var drawing = (Texture2D)Get<RawImage>("result_canvas_image").texture;
		// (360,400) lies on the drawn line and (360,300) does not.
		Assert.Equal((Color.black, Color.white), (drawing.GetPixel(360, 400), drawing.GetPixel(360, 300)));
		var kept = GameData.game_data.answer_list.Single();
		Assert.Equal((0, "猫"), (kept.stage_id, kept.title));
		Assert.Equal(Path.Combine(save, "res"), Path.GetDirectoryName(kept.file_name));
		var capture = new Texture2D(1, 1);
		capture.LoadImage(File.ReadAllBytes(kept.file_name));
		// The saved PNG decodes to the same red channel as the result drawing, pixel for pixel.
		Assert.Equal(drawing.GetPixels().Select(p => p.r), capture.GetPixels().Select(p => p.r));

		var saved = Saved();
		// Clearing stage 0 unlocks stage 1, and the saved answer list holds the same capture file.
		Assert.Equal((true, false), (saved.user_stage_data[0].cleared, saved.user_stage_data[1].locked));
		Assert.Equal(kept.file_name, saved.answer_list.Single().file_name);

		Assert.Contains("OpenURL: https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString("这是猫！ #模糊的记忆画 "), Run("click btn_result_share"));
		Run("click btn_result_next");
		// Next opens stage 1 in Play with the play panel visible.
		Assert.Equal(("Play", 1, 1f), (Engine.SceneName, GameData.current_stage.stage_id, Get<CanvasGroup>("play").alpha));
	}

	[Fact]
	public void TenthStageShowsTheVideoBeforeTheResult()
	{
		PlayStage(9);
		Answer();
		Assert.True(Active("btn_answer_video"));
		Assert.False(Active("btn_answer_result"));

		string printed = Run("click btn_answer_video");
		// The banner must be hidden before the video plays and shown again after it.
		int hidden = printed.IndexOf("[Ads] BannerView hidden " + Rectangle), played = printed.IndexOf("[VAMP] show");
		Assert.True(hidden >= 0 && played > hidden);
		Assert.Contains("[Ads] BannerView shown " + Rectangle, printed.Substring(played));
		Assert.False(Active("btn_answer_video"));
		Assert.True(Active("btn_answer_result"));

		// The tenth stage is the last: next shows the end popup, whose close opens Menu.
		Assert.False(Active("popup"));
		// Next on the last stage opens the popup instead of loading a new stage.
		Run("click btn_answer_result", "click btn_result_next");
		Assert.Equal("Play", Engine.SceneName);
		Assert.True(Active("popup"));
		Run("click btn_popup_Close");
		Assert.Equal("Menu", Engine.SceneName);
	}

	[Fact]
	public void TenthStageGoesStraightToTheResultWhenTheVideoFailed()
	{
		// With an empty id the video load fails, so Answer skips the video button.
		VAMPUnitySDK.initVAMP(AD.AdManager.instance.adgen_video.gameObject, "");
		PlayStage(9);
		Answer();

		Assert.Equal(AD.Status.failed, AD.AdManager.instance.adgen_video.status);
		Assert.False(Active("btn_answer_video"));
		Assert.True(Active("btn_answer_result"));

		// A new request clears the failure: a show started while it loads plays the video.
		var video = AD.AdManager.instance.adgen_video;
		// The video is set up again with an id and a new request; a show coroutine started during
		// loading plays once a second passes.
		VAMPUnitySDK.initVAMP(video.gameObject, "adgen_android_video");
		video.RequestView();
		video.StartCoroutine(video.AdGenVideoShow());
		Assert.Contains("[VAMP] show", Run("wait 1"));
	}

	[Theory]
	[InlineData(78, null, 1)]
	[InlineData(79, "达到最大保存数了！", 1)]
	[InlineData(80, "失败了保存到历史！", 0)]
	public void HistoryCapRules(int kept, string alert, int captured)
	{
		var list = GameData.game_data.answer_list;
		for(int i = 0 ; i < kept ; i++)
			list.Add(new GameData.AnswerData { stage_id = 0, title = "猫", file_name = "old" + i + ".png" });
		PlayStage(0);
		Answer();

		Assert.Equal(alert != null, Active("alert"));
		if(alert != null) {
			Assert.StartsWith(alert, Get<Text>("alert_msg").text);
			Run("click btn_alert_close");
			Assert.False(Active("alert"));
		}

		Run("click btn_answer_result");
		Assert.Equal(kept + captured, list.Count);
		// The preset entries name files that were never written, so the PNG count shows only this
		// test's capture.
		Assert.Equal(captured, Directory.GetFiles(Path.Combine(save, "res"), "*.png").Length);
		Assert.True(GameData.game_data.user_stage_data[0].cleared);
		Assert.False(GameData.game_data.user_stage_data[1].locked);
		Run("click btn_result_list");
		Assert.Equal("Menu", Engine.SceneName);
	}
}
