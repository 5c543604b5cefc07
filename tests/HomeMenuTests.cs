/*
 * Drives the Home and Menu scenes through the GameTest harness, where Run sends scripted clicks
 * and returns the log text they print. Engine.SceneName and Player.Find then report where the UI
 * ended up. The tests cover Home's buttons, the help pager, the stage list, entering Play, and the
 * interstitial shown on the fifth Menu visit. GameData and the ad manager are static and keep
 * their state between tests, so some tests reset that state before they run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeMenuTests : GameTest
{
	[Fact]
	public void HomeButtonsOpenMenuAndHistory()
	{
		// The SDK stand-in outlives the boot: Home's next Start must set the id again.
		HouseAdManager.Instance.AdRegistrationId = null;
		Assert.Contains("OpenURL: market://details?id=com.example.drawingquiz", Run("click btn_review"));
		Run("click btn_start");
		Assert.Equal("Menu", Engine.SceneName);
		Assert.Contains("[HouseAd] request " + AD.AdManager.instance.unit_id_container.ttad_android, Run("click btn_back"));
		Assert.Equal("Home", Engine.SceneName);
		Run("click btn_history");
		Assert.Equal("History", Engine.SceneName);
	}

	[Fact]
	public void HelpStepsThroughPagesAndReopensOnFirst()
	{
		void Page(int page, bool left, bool right)
		{
			// The visible page is the one drawn last, so a page counts as shown when its sibling
			// index is the highest of the three pages.
			var pages = Enumerable.Range(0, 3).Select(i => Player.Find("page" + i).transform.GetSiblingIndex()).ToArray();
			Assert.Equal(pages.Max(), pages[page]);
			Assert.Equal(left, Active("left"));
			Assert.Equal(right, Active("right"));
		}
		Run("click btn_help");
		Page(0, false, true);
		Run("click right");
		Page(1, true, true);
		Run("click right");
		Page(2, true, false);
		Run("click left");
		Page(1, true, true);
		Run("click close");
		Assert.False(Active("help"));
		Run("click btn_help");
		Page(0, false, true);
	}

	[Fact]
	public void MenuListsEveryStageWithUnlockedCount()
	{
		Run("click btn_start");
		// Ten items are expected, labelled 1 to 10 but indexed 0 to 9, and the next line confirms
		// that no eleventh clone exists.
		Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString()), Enumerable.Range(0, 10).Select(i => Get<CustomText>("stage_number", i).text));
		Assert.Null(Player.Find("stage_item(Clone)", 10));
		// "1/10" means only the first stage is unlocked on a fresh save.
		Assert.Equal("1/10", Get<CustomText>("stage_cnt_txt").text);
	}

	[Fact]
	public void FirstStageItemOpensPlayOnStageOne()
	{
		GameData.current_stage = null;		// static: earlier tests leave theirs
		Run("click btn_start", "click stage_item(Clone) 0");
		Assert.Equal("Play", Engine.SceneName);
		Assert.Equal(0, GameData.current_stage.stage_id);
		Assert.Equal("【问题.1】\n" + GameData.stage_list.stage[0].quiz, Get<CustomText>("question_msg").text);
	}

	[Fact]
	public void MenuRulesFifthVisitInterstitialAndLockedItem()
	{
		// Four round trips to Menu each show a banner but no interstitial. The count splits on the
		// banner marker, so four occurrences give five pieces.
		string four = string.Concat(Enumerable.Range(0, 4).Select(i => Run("click btn_start", "click btn_back")));
		Assert.Equal(4, four.Split("BannerView shown").Length - 1);
		Assert.DoesNotContain("InterstitialAd", four);

		// On the fifth entry the banner is hidden, the interstitial runs until the viewer closes
		// it, and the banner shows again, in that order.
		Assert.Matches("BannerView hidden[\\s\\S]*InterstitialAd shown full screen[\\s\\S]*closed by the viewer[\\s\\S]*BannerView shown", Run("click btn_start"));
		var saved = Saved();
		Assert.Equal(5, saved.menu_view_cnt);

		// Stage item 1 is still locked, so clicking it must leave Menu open and keep the same
		// current_stage object.
		var stage = GameData.current_stage;
		Run("click stage_item(Clone) 1");
		Assert.Equal("Menu", Engine.SceneName);
		Assert.Same(stage, GameData.current_stage);
	}
}
