using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using System;
using System.Linq;

using PlayerPrefCE;

public class Menu : MonoBehaviour {
	[SerializeField] [Header("Container")] [Space(5)] [Separator]
	private Container.SpriteContainer	sprite_container;	//スプライトコンテナ
	[SerializeField]
	private Container.AudioContainer	audio_container;	//オーディオコンテナ

	[SerializeField] [Header("Prefab")] [Space(5)] [Separator]
	private StageItem	stage_item;						//ステージアイテム

	[SerializeField] [Header("Publish")] [Space(5)] [Separator]
	private CustomText	stage_cnt_txt;
	[SerializeField]
	private ScrollRect	scrollview;						//スクロールビュー
	
	[SerializeField] [Header("UI")] [Space(5)] [Separator]
	private Image		stage_cnt;

	[SerializeField] [Header("Button")] [Space(5)] [Separator]
	private Button		btn_back;						//戻る

	public void UISetup() {
		stage_cnt.sprite = sprite_container.stage_number_bg;
		btn_back.image.sprite = sprite_container.btn_back;
		btn_back.spriteState = new SpriteState() { pressedSprite = sprite_container.btn_back_push };
	}

	/// <summary>
	/// Builds one item per stage; user_stage_data is read by the same index, so it needs at least
	/// as many entries as the stage list.
	/// </summary>
	private void Instance() {
		for(int i = 0 ; i < GameData.stage_list.stage.Count ; i++) {
			StageItem item = Instantiate(stage_item);
			item.transform.SetParent(scrollview.content, false);
			item.Init(sprite_container, GameData.stage_list.stage[i], GameData.game_data.user_stage_data[i]);
		}

		return;
	}

	/// <summary>
	/// 戻るボタンを押した時
	/// </summary>
	public void PushBack() {
		SceneController.LoadScene("Home");
	}

	private void Awake() {
		// The visit count is raised and saved before the advert check, so the first visit counts
		// as 1.
		GameData.game_data.MenuIn();
		GameData.SaveGameData();

		AD.AdManager.instance.rectangle.Hide();
		AD.AdManager.instance.trap_rectangle.Hide();

		// A full-screen advert is shown on every fifth menu visit; the banner is hidden while it
		// shows and comes back when it closes.
		if(GameData.game_data.menu_view_cnt % Config.TRAP_INTERSTITIAL == 0) {
			AD.AdManager.instance.banner.Hide();
			AD.AdManager.instance.interstitial.RequestView(GoogleMobileAds.Api.AdPosition.Center, () => {
				AD.AdManager.instance.interstitial.Show();
			}, null, () => {
				AD.AdManager.instance.banner.Show();
			});
		}
		else {
			AD.AdManager.instance.banner.Show();
		}
	}
	
	/// <summary>
	/// Start
	/// </summary>
	private void Start() {
		UISetup();
		Instance();
		
		// Shows the unlocked count over the total, such as 4/20.
		stage_cnt_txt.text = string.Format("{0}/{1}", GameData.game_data.user_stage_data.Where(p => !p.locked).Count(), GameData.stage_list.stage.Count);
	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update() {
		
	}

	private void OnEnable() {
		btn_back.onClick.AddListener(PushBack);
	}

	private void OnDisable() {
		btn_back.onClick.RemoveListener(PushBack);
	}	
}
