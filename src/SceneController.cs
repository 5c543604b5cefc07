using UnityEngine.SceneManagement;

/// <summary>
/// シーン遷移
/// </summary>
public static class SceneController
{
	/// <summary>
	/// Replaces the current scene; the name must be a scene added to the build.
	/// </summary>
	public static void LoadScene(string name)
	{
		SceneManager.LoadScene(name);
	}
}
