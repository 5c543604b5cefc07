/*
 * On a pointer click on this object, plays the push sound effect at clip_index from the audio
 * container through AudioController as a sound effect.
 */
using Container;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PushSE : MonoBehaviour,IPointerClickHandler
{
	[SerializeField, ReadOnly] AudioContainer audio_container;
	/// <summary>
	/// Must be a valid index into audio_container.push_se, or the click throws.
	/// </summary>
	[SerializeField]           int            clip_index;

	public void OnPointerClick(PointerEventData eventData)
	{
		AudioController.instance.Play(audio_container.push_se[clip_index], AudioController.SoundType.SE, false);
	}
}
