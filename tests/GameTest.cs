using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through player/ on a save folder of its own, and keeps what it prints.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string save = Path.Combine(Path.GetTempPath(), "drawing-quiz-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter log = new StringWriter();
	readonly TextWriter stdout = Console.Out;

	protected GameTest()
	{
		Console.SetOut(log);
		Player.Start(save);
	}

	/// <summary>
	/// All that the game has printed.
	/// </summary>
	protected string Log => log.ToString();

	/// <summary>
	/// Runs the player's commands and returns what the game printed meanwhile.
	/// </summary>
	protected string Run(params string[] commands)
	{
		int from = log.GetStringBuilder().Length;
		foreach(var command in commands)
			Player.Command(command);
		return log.ToString().Substring(from);
	}

	/// <summary>
	/// A fresh read of the save file.
	/// </summary>
	protected GameData.SaveData Saved()
	{
		return JsonUtility.FromJson<GameData.SaveData>(File.ReadAllText(Path.Combine(save, "game_data.json")));
	}

	protected static T Get<T>(string name, int n = 0) where T : Component
	{
		return Player.Find(name, n)?.GetComponent<T>();
	}

	protected static bool Active(string name)
	{
		return Player.Find(name) != null;
	}

	/// <summary>
	/// From Home to Play on the stage of that index, unlocked for the test.
	/// </summary>
	protected void PlayStage(int index)
	{
		GameData.game_data.user_stage_data[index].locked = false;
		Run("click btn_start", "click stage_item(Clone) " + index);
	}

	/// <summary>
	/// PlayStage, then a drawn line, the answer and the result.
	/// </summary>
	protected void PlayToResult(int index)
	{
		PlayStage(index);
		Run("click btn_tutorial_close", "draw 300 800 700 1200", "click btn_answer", "click btn_answer_check_ok", "click btn_answer_result");
	}

	public void Dispose()
	{
		Console.SetOut(stdout);
		Engine.Reset();
		if(Directory.Exists(save))
			Directory.Delete(save, true);
	}
}
