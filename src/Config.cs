/*
 * Static app constants: reference layout size, integer settings, and Chinese UI and share strings.
 * It also records the persistent data path before the first scene loads.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Config {

	public const float Width = 640f;
	public const float Height = 1136f;

	public const int TRAP_RECTANGLE = 3;
	public const int TRAP_INTERSTITIAL = 5;
	public const int TRAP_HISTORY = 3;
	public const int STAGE_OPEN_CNT = 1;
	public const int HISTORY_MAX = 80;
	public const int MOVIE_AD = 10;
	public const int REVIEW_DIALOG = 10;

	public const string PLAY_SHARE_FILE_NAME = "play_screen.png";
	public const string PLAY_SHARE_MSG = "各种事死定了！大家玩吧哈！  #模糊的记忆画";
	/// <summary>
	/// {0} is a string.Format placeholder that callers fill in.
	/// </summary>
	public const string RESULT_SHARE_MSG = "这是{0}！ #模糊的记忆画 ";
	public const string HISTORY_SHARE_MSG = "这是{0}！ #模糊的记忆画 ";
	/// <summary>
	/// The \n splits the alert into two lines.
	/// </summary>
	public const string HISTORY_MAX_MSG_ALERT = "达到最大保存数了！\n从「历史」删除你不要的画！";
	public const string HISTORY_MAX_MSG_ERROR = "失败了保存到历史！\n从「历史」删除你不要的画！";
 
	public const string PLAY_TITLE = "问题";
	public const string HISTORY_DELETE_MSG = "你要删除吗？";
	public const string REVIEW_DIALOG_BTN_YES = "写！";
	public const string REVIEW_DIALOG_BTN_NO = "不要";
	public const string REVIEW_DIALOG_TITLE = "这个势头请明亮回顾";
	public const string REVIEW_DIALOG_DETAIL = "★谢谢玩★";
	public const string ANSWER_URL = "[出典]";
	public const string CONFIG_TITLE = "设定";
	public const string ANSWER_CHECK_TITLE = "这可以吗？";

	/// <summary>
	/// Set only by ReadConfig, and null until it runs; before then StreamingAssetPath returns just
	/// "/res".
	/// </summary>
	static public string dataPath
	{
		get;
		private set;
	}

	/// <summary>
	/// Builds a res folder path under the persistent data path, not under Unity's streaming assets
	/// folder.
	/// </summary>
	static public string StreamingAssetPath()
	{
		return dataPath+"/res";
	}

	/// <summary>
	/// Unity runs this once at startup before the first scene loads, so scene objects' Awake can
	/// already read dataPath.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	static public void ReadConfig()
	{
		dataPath = Application.persistentDataPath;
	}
}
