using UnityEngine;

/// <summary>
/// シーン遷移で破棄されないオブジェクト
/// </summary>
public class DontDestroyOnLoadObject : MonoBehaviour
{
	/// <summary>
	/// Overrides must call base.Awake, or the object is destroyed on the next scene load.
	/// </summary>
	protected virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
