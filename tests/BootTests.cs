/*
 * Checks the state right after the game starts. Home is the scene, a looping background track
 * plays, and the save file exists. The stage list is copied from StreamingAssets into the save
 * folder, and only the first stage starts unlocked. Clearing the first stage unlocks the second
 * but not the third. Saving then gives a file that reads back equal to the data in memory.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void StartLoadsHomeWithMusicAndSaveFile()
	{
		Assert.Equal("Home", Engine.SceneName);
		Assert.Contains(AudioController.instance.GetComponents<AudioSource>(), s => s.isPlaying && s.loop && s.clip.name == "bgm");
		Assert.True(File.Exists(Path.Combine(save, "game_data.json")));
		Assert.Contains("btn_history", Run("show"));
	}

	[Fact]
	public void BootDataRulesThroughGameData()
	{
		string copy = Path.Combine(save, "res", "stage_list.json");
		Assert.Equal(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "stage_list.json")), File.ReadAllText(copy));

		Assert.Equal(10, GameData.stage_list.stage.Count);
		var user = GameData.game_data.user_stage_data;
		Assert.Equal(10, user.Count);
		Assert.Equal(new[] { false, true, true }, user.Take(3).Select(p => p.locked));

		GameData.game_data.Clear(GameData.stage_list.stage[0]);
		Assert.True(user[0].cleared);
		Assert.False(user[1].locked);
		Assert.True(user[2].locked);

		GameData.SaveGameData();
		var read = Saved();
		// Comparing the JSON of both sides checks that every field survives the round trip, not
		// just the one asserted next.
		Assert.Equal(JsonUtility.ToJson(GameData.game_data), JsonUtility.ToJson(read));
		Assert.False(read.user_stage_data[1].locked);
	}
}
