using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メニューのステージボタン
/// </summary>
public class StageItem : MonoBehaviour
{
	[SerializeField] Button button;
	[SerializeField] CustomText stage_number;

	private GameData.Stage stage;

	public void Init(Container.SpriteContainer sprite_container, GameData.Stage stage, GameData.UserStageData data)
	{
		this.stage = stage;
		// stage_id counts from 0, so stage 0 is labelled "1".
		stage_number.text = (stage.stage_id + 1).ToString();
		button.image.sprite = data.locked ? sprite_container.stage_btn_lock : sprite_container.stage_btn;
		// A locked stage cannot be pressed.
		button.interactable = !data.locked;
	}

	public void PushStage()
	{
		// Pressed before Init, there is no stage to open, so nothing happens.
		if (stage == null)
			return;
		GameData.current_stage = stage;
		SceneController.LoadScene("Play");
	}

	void OnEnable()
	{
		button.onClick.AddListener(PushStage);
	}

	void OnDisable()
	{
		button.onClick.RemoveListener(PushStage);
	}
}
