using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 長押しできるボタン
/// </summary>
public class ButtonExtention : Button
{
	public UnityEvent onLongPress = new UnityEvent();

	const float LONG_PRESS_TIME = 1f;

	private int press_cnt;			// 押した回数, so a wait only counts for its own press
	private bool pressing;
	private bool long_pressed;

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		long_pressed = false;
		if (!interactable)
			return;
		pressing = true;
		StartCoroutine(LongPress(++press_cnt));
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		pressing = false;
	}

	/// <summary>
	/// The click that ends a long press is dropped.
	/// </summary>
	public override void OnPointerClick(PointerEventData eventData)
	{
		if (long_pressed) {
			long_pressed = false;
			return;
		}
		base.OnPointerClick(eventData);
	}

	IEnumerator LongPress(int cnt)
	{
		yield return new WaitForSeconds(LONG_PRESS_TIME);
		if (pressing && cnt == press_cnt) {
			long_pressed = true;
			onLongPress.Invoke();
		}
	}
}
