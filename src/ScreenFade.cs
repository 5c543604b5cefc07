using System.Collections;
using UnityEngine;

/// <summary>
/// 画面全体のフェード
/// </summary>
public class ScreenFade : MonoBehaviour
{
	public static ScreenFade instance;

	[SerializeField] CanvasGroup canvas_group;

	/// <summary>
	/// While true, the fade panel takes every touch.
	/// </summary>
	public bool blocksRaycasts
	{
		get { return canvas_group.blocksRaycasts; }
		set { canvas_group.blocksRaycasts = value; }
	}

	/// <summary>
	/// Moves the alpha from `from` to `to` over the seconds and ends exactly at `to`.
	/// </summary>
	public IEnumerator Fade(float from, float to, float seconds, bool block)
	{
		blocksRaycasts = block;
		for (float t = 0 ; t < seconds ; t += Time.deltaTime) {
			canvas_group.alpha = from + (to - from) * (t / seconds);
			yield return null;
		}
		canvas_group.alpha = to;
	}

	void Awake()
	{
		instance = this;
	}
}
