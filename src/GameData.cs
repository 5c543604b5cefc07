using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// ステージデータとセーブデータ
/// </summary>
public static class GameData
{
	/// <summary>
	/// ステージ
	/// </summary>
	[Serializable]
	public class Stage
	{
		public int stage_id;
		public string title;
		public string quiz;
		public string answer;
		/// <summary>
		/// Web address of the answer picture.
		/// </summary>
		public string image;
	}

	/// <summary>
	/// stage_list.json の中身
	/// </summary>
	[Serializable]
	public class StageList
	{
		public List<Stage> stage = new List<Stage>();
	}

	/// <summary>
	/// ステージごとの進行, indexed by stage_id
	/// </summary>
	[Serializable]
	public class UserStageData
	{
		public bool locked;
		public bool cleared;
	}

	/// <summary>
	/// 履歴に保存した絵
	/// </summary>
	[Serializable]
	public class AnswerData
	{
		public int stage_id;
		public string title;
		public string file_name;
	}

	/// <summary>
	/// セーブデータ
	/// </summary>
	[Serializable]
	public class SaveData
	{
		public bool mute;
		public bool already_done_tutorial;
		public bool already_done_review;
		public int menu_view_cnt;
		public int answer_cnt;
		public int history_delete_cnt;
		public List<float> trap_history_wait_time = new List<float>();
		public List<UserStageData> user_stage_data = new List<UserStageData>();
		public List<AnswerData> answer_list = new List<AnswerData>();

		public void MenuIn() { menu_view_cnt++; }
		public void Answer() { answer_cnt++; }
		public void HistoryDelete() { history_delete_cnt++; }

		/// <summary>
		/// Keeps only the last Config.TRAP_HISTORY times.
		/// </summary>
		public void AddTrapHistoryLog(float seconds)
		{
			new AverageInstrumentation(Config.TRAP_HISTORY, trap_history_wait_time).Add(seconds);
		}

		/// <summary>
		/// One entry per stage: existing ones are kept, new ones come locked, and the first
		/// Config.STAGE_OPEN_CNT are always open.
		/// </summary>
		public void DataUpdate(StageList list)
		{
			int n = list.stage.Count;
			if (user_stage_data.Count > n)
				user_stage_data.RemoveRange(n, user_stage_data.Count - n);
			for (int i = 0 ; i < n ; i++) {
				if (i == user_stage_data.Count)
					user_stage_data.Add(new UserStageData { locked = true });
				if (i < Config.STAGE_OPEN_CNT)
					user_stage_data[i].locked = false;
			}
		}

		/// <summary>
		/// クリアして次のステージを開ける
		/// </summary>
		public void Clear(Stage stage)
		{
			int id = stage.stage_id;
			if (id < 0 || id >= user_stage_data.Count)
				return;
			user_stage_data[id].cleared = true;
			if (id + 1 < user_stage_data.Count)
				user_stage_data[id + 1].locked = false;
		}
	}

	const string STAGE_LIST_FILE = "stage_list.json";
	const string SAVE_FILE = "game_data.json";

	public static StageList stage_list;
	public static Stage current_stage;

	static SaveData game_data_;
	static string game_data_path;		// 読み込んだ時のパス

	static string SavePath { get { return Config.dataPath + "/" + SAVE_FILE; } }

	/// <summary>
	/// Read on first use, and again when Config.dataPath has changed; a new one where there is no file.
	/// </summary>
	public static SaveData game_data
	{
		get {
			if (game_data_ == null || game_data_path != SavePath) {
				game_data_path = SavePath;
				game_data_ = File.Exists(game_data_path) ? JsonUtility.FromJson<SaveData>(File.ReadAllText(game_data_path)) : new SaveData();
			}
			return game_data_;
		}
	}

	public static void SaveGameData()
	{
		string json = JsonUtility.ToJson(game_data);
		Directory.CreateDirectory(Config.dataPath);
		File.WriteAllText(SavePath, json);
	}

	/// <summary>
	/// Copies the shipped stage list into Config.StreamingAssetPath(); on Android the shipped files
	/// can only be read through UnityWebRequest.
	/// </summary>
	public static IEnumerator Download()
	{
		using (UnityWebRequest www = UnityWebRequest.Get(Path.Combine(Application.streamingAssetsPath, STAGE_LIST_FILE))) {
			yield return www.Send();

			if (www.isError) {
				Debug.Log(www.error);
				yield break;
			}
			Directory.CreateDirectory(Config.StreamingAssetPath());
			File.WriteAllBytes(FilePath(STAGE_LIST_FILE), www.downloadHandler.data);
			Debug.Log("stage data copied to " + FilePath(STAGE_LIST_FILE));
		}
	}

	public static void LoadStageData()
	{
		stage_list = JsonUtility.FromJson<StageList>(File.ReadAllText(FilePath(STAGE_LIST_FILE)));
	}

	/// <summary>
	/// Keeps the drawing that ScreenCapture wrote at path in the history.
	/// </summary>
	public static string SaveImage(int stage_id, string title, string path)
	{
		game_data.answer_list.Add(new AnswerData { stage_id = stage_id, title = title, file_name = path });
		SaveGameData();
		return path;
	}

	public static void DeleteImage(int index)
	{
		string file_name = game_data.answer_list[index].file_name;
		if (File.Exists(file_name))
			File.Delete(file_name);
		game_data.answer_list.RemoveAt(index);
		SaveGameData();
	}

	public static byte[] LoadImage(string file_name)
	{
		return File.ReadAllBytes(file_name);
	}

	public static string FilePath(string file_name)
	{
		return Path.Combine(Config.StreamingAssetPath(), file_name);
	}
}
