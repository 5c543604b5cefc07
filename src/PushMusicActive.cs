/*
 * Mutes and unmutes game sound with a pair of buttons, only one of which is shown at a time. Awake
 * skins both buttons from the sprite container and wires each click to the opposite state. It then
 * syncs volume and button visibility with the saved mute flag. Each press writes the flag to
 * GameData, reapplies volume and visibility, then saves.
 */
using Container;
using UnityEngine;
using UnityEngine.UI;

public class PushMusicActive : MonoBehaviour
{
	[Space(5)]
	[Separator(4)]
	[Header("Container")]
	[SerializeField, ReadOnly] SpriteContainer sprite_container;

	/// <summary>
	/// One index into all four sprite arrays, so it must be in range for each of them.
	/// </summary>
	[SerializeField] int btn_texture_index;
	[SerializeField] Button btn_music_on;
	[SerializeField] Button btn_music_off;

	public void PushSoundOn()
	{
		GameData.game_data.mute = false;
		MusicIconUpdate();
		GameData.SaveGameData();
	}

	public void PushSoundOff()
	{
		GameData.game_data.mute = true;
		MusicIconUpdate();
		GameData.SaveGameData();
	}

	void MusicIconUpdate()
	{
		// A muted game gets master volume 0; otherwise it gets 1.
		AudioController.instance.masterVolume = GameData.game_data.mute ? 0 : 1;
		// Shows exactly one button: "on" while sound plays, "off" while muted.
		btn_music_on.gameObject.SetActive(!GameData.game_data.mute);
		btn_music_off.gameObject.SetActive(GameData.game_data.mute);
	}

	void UISetup()
	{
		btn_music_on.image.sprite             = sprite_container.btn_music_on[btn_texture_index];
		btn_music_on.spriteState              = new SpriteState { pressedSprite = sprite_container.btn_music_on_push[btn_texture_index] };
		btn_music_off.image.sprite            = sprite_container.btn_music_off[btn_texture_index];
		btn_music_off.spriteState             = new SpriteState { pressedSprite = sprite_container.btn_music_off_push[btn_texture_index] };
	}

	void Awake()
	{
		UISetup();
		// The visible "on" button mutes and the visible "off" button unmutes, which swaps which
		// button is shown.
		btn_music_on.onClick.AddListener(PushSoundOff);
		btn_music_off.onClick.AddListener(PushSoundOn);

		// Applies the stored mute flag at startup without saving it again.
		MusicIconUpdate();
	}
}
