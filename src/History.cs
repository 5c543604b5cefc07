using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using PlayerPrefCE;

/// <summary>
/// 履歴
/// </summary>
public class History : MonoBehaviour {
	[SerializeField] [Header("Container")] [Space(5)] [Separator]
	private Container.SpriteContainer sprite_container;			//スプライトコンテナ
	[SerializeField]
	private Container.AudioContainer audio_container;			//オーディオコンテナ

	[SerializeField] [Header("Prefab")] [Space(5)] [Separator]
	private RawImage prefab;									//画像
	
	[SerializeField] [Header("Publish")] [Space(5)] [Separator]
	private ScrollRect scrollview;								//スクロールビュー
	[SerializeField]
	private GridLayoutGroup grid_group;							//グリッドの親
	[SerializeField]
	private Twitter twittr;										//twitter

	[SerializeField] [Header("Layer")] [Space(5)] [Separator]
	private CanvasGroup layer_list;								//レイヤー
	[SerializeField]
	private CanvasGroup layer_view;								//レイヤー
	[SerializeField]
	private CanvasGroup layer_delete_popup;						//レイヤー
	
	[SerializeField] [Header("UI")] [Space(5)] [Separator]
	private Image view_image;									//イメージ
	[SerializeField]
	private CustomText delete_msg;								//削除確認メッセージ
	
	[SerializeField]
	private Image loading;										//ロード中

	[SerializeField] [Header("Button")] [Space(5)] [Separator]
	private Button btn_back;									//戻る
	[SerializeField]
	private Button btn_list_back;								//戻る
	[SerializeField]
	private Button btn_share;									//シェア
	[SerializeField]
	private Button btn_ok;										//OK
	[SerializeField]
	private Button btn_cancel;									//キャンセル

	/// <summary>
	/// 行ごとの水平レイアウト
	/// </summary>
	HorizontalLayoutGroup[] hlg;

	/// <summary>
	/// スクロールビューに追加された画像
	/// </summary>
	HistoryImage[] images;

	/// <summary>
	/// テクスチャリストのスプライト
	/// </summary>
	private Sprite[] sprites;

	/// <summary>
	/// テクスチャリスト
	/// </summary>
	List<Texture2D> tex_list;

	/// <summary>
	/// 削除選択画像
	/// </summary>
	private int delete_select_index = -1;

	/// <summary>
	/// ボタンの長押し時間
	/// </summary>
	private float long_push_time;

	/// <summary>
	/// トラップ分岐
	/// </summary>
	private IEnumerator trap_ienumerator;

	/// <summary>
	/// 最大リストの数を返します。
	/// </summary>
	/// <value>The max image.</value>
	int max_image { get { return GameData.game_data.answer_list.Count + (3 - GameData.game_data.answer_list.Count % 3) % 3; } }

	/// <summary>
	/// Sets the normal and pressed sprites for every button from the sprite container.
	/// </summary>
	public void UISetup() {
		btn_back.image.sprite = sprite_container.btn_back;
		btn_back.spriteState = new SpriteState() { pressedSprite = sprite_container.btn_back_push };
		btn_list_back.image.sprite = sprite_container.btn_back;
		btn_list_back.spriteState = new SpriteState() { pressedSprite = sprite_container.btn_back_push };
		btn_share.image.sprite = sprite_container.btn_share;
		btn_share.spriteState = new SpriteState() { pressedSprite = sprite_container.btn_share_push };
		btn_ok.image.sprite = sprite_container.play_btn_answer_check_ok.normal;
		btn_ok.spriteState = new SpriteState() { pressedSprite = sprite_container.play_btn_answer_check_ok.pressed };
		btn_cancel.image.sprite = sprite_container.play_btn_answer_check_cancel.normal;
		btn_cancel.spriteState = new SpriteState() { pressedSprite = sprite_container.play_btn_answer_check_cancel.pressed };
	}

	/// <summary>
	/// 戻るボタンを押した時
	/// </summary>
	public void PushBack() {
		FBase.FirebaseAnalytics.LogEvent(string.Format("HISTORY CLOSE"));

		SceneController.LoadScene("Home");
	}

	/// <summary>
	/// 削除
	/// </summary>
	/// <param name="index"></param>
	public void DeleteImage(int index) {
		// The saved data is removed before the texture, so both lists drop the same index and stay
		// aligned.
		GameData.DeleteImage(index);

		// Destroy the texture before RemoveAt, because the reference is lost once it leaves the
		// list.
		Destroy(tex_list[index]);
		tex_list.RemoveAt(index);

		// Redraws every cell so that the textures after the removed one move back by one slot.
		StartCoroutine(UpdateList());
	}

	/// <summary>
	/// Hides the grid, shows the full view, then loads the drawing again from its saved bytes
	/// instead of reusing the halved grid texture.
	/// </summary>
	public void PushImage(int index) {
		layer_list.alpha = 0;
		layer_list.blocksRaycasts = false;
		layer_list.interactable = true;
		layer_view.alpha = 1;
		layer_view.blocksRaycasts = true;
		layer_view.interactable = true;

		// LoadImage replaces the 1x1 size and format with those of the decoded file.
		Texture2D tex = new Texture2D(1, 1, TextureFormat.ETC2_RGB, false);

		string file_name = GameData.game_data.answer_list[index].file_name;
		
		byte[] data = GameData.LoadImage(file_name);
		
		tex.LoadImage(data);

		view_image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f);

		// The image path is given to the share message only when the file exists; otherwise the
		// message is text only.
		if(File.Exists(file_name)) {
			twittr.SetMessage(string.Format("这是{0}！ #模糊的记忆画 ", GameData.game_data.answer_list[index].title), GameData.FilePath(GameData.game_data.answer_list[index].file_name));
		}
		else {
			twittr.SetMessage(string.Format("这是{0}！ #模糊的记忆画 ", GameData.game_data.answer_list[index].title), null);
		}
		
	}

	public void PushListBack() {
		// The full-view sprite and its texture are created anew on every open, so both are destroyed
		// here on close.
		Destroy(view_image.sprite.texture);
		Destroy(view_image.sprite);

		layer_list.alpha = 1;
		layer_list.blocksRaycasts = true;
		layer_list.interactable = true;
		layer_view.alpha = 0;
		layer_view.blocksRaycasts = false;
		layer_view.interactable = true;
	}

	public void PushShare() {


	}

	/// <summary>
	/// 削除確認してOK
	/// </summary>
	public void PushDeleteOK() {
		// Records how long the popup was open before the answer, measured from the long press;
		// Trap uses these times.
		GameData.game_data.AddTrapHistoryLog(Time.realtimeSinceStartup - long_push_time);

		// delete_select_index is set by the long press that opened this popup, and is reset to -1
		// after use.
		DeleteImage(delete_select_index);
		delete_select_index = -1;

		layer_delete_popup.alpha = 0;
		layer_delete_popup.blocksRaycasts = false;
	}

	/// <summary>
	/// 削除確認してキャンセル
	/// </summary>
	public void PushDeleteCancel() {
		GameData.game_data.AddTrapHistoryLog(Time.realtimeSinceStartup - long_push_time);

		layer_delete_popup.alpha = 0;
		layer_delete_popup.blocksRaycasts = false;
	}
	
	/// <summary>
	/// Does nothing when there are no cells; otherwise starts one coroutine for each
	/// cell, including the padding cells.
	/// </summary>
	public IEnumerator UpdateList() {
		if(images.Length == 0) {
			yield break;
		}

		for(int i = 0 ; i < images.Length ; i++) {
			StartCoroutine(ImageUpdate(i));
		}
	}

	/// <summary>
	/// Real cells wait for their own texture, while a loading icon turns 15 degrees per frame.
	/// </summary>
	private IEnumerator ImageUpdate(int index) {
		if(GameData.game_data.answer_list.Count > index) {
			while(images[index] == null) {
				yield return null;
			}
			images[index].loading_icon.gameObject.SetActive(true);
			while(tex_list[index] == null) {
				if(images[index] != null) {
					images[index].loading_icon.Rotate(Vector3.forward * 15);
				}
				yield return null;
			}
			images[index].image.texture = null;
			images[index].image.texture = tex_list[index];
			images[index].image.color = Color.white;
			
			images[index].button.interactable = true;
			images[index].loading_icon.gameObject.SetActive(false);
		}
		else {
			while(images[index] == null) {
				yield return null;
			}

			images[index].loading_icon.gameObject.SetActive(true);
			// Waits for texture 0, so padding cells stay hidden until the first drawing has
			// loaded.
			while(tex_list.Count > 0 && tex_list[0] == null) {
				if(images[index] != null) {
					images[index].loading_icon.Rotate(Vector3.forward * 15);
				}
				yield return null;
			}
			images[index].image.texture = null;
			images[index].image.texture = tex_list.FirstOrDefault();
			images[index].image.color = Color.clear;
		
			images[index].button.interactable = false;
			images[index].loading_icon.gameObject.SetActive(false);
		}

		Vector2 size_delta = images[index].rectTransform.sizeDelta;

		// Each cell is given the full screen width and a quarter of the screen height.
		size_delta.x = Screen.width;
		size_delta.y = Screen.height / 4;

		images[index].rectTransform.sizeDelta = size_delta;

		yield return null;
	}

	/// <summary>
	/// 保存された画像を読み込み、テクスチャリストに設定します。
	/// </summary>
	private IEnumerator CreateSprites() {
		int index = 0;

		while(index < GameData.game_data.answer_list.Count) {
			Texture2D tex = new Texture2D(1, 1, TextureFormat.ETC2_RGB, false);

			string file_path = GameData.game_data.answer_list[index].file_name;
			
			using (WWW www = new WWW("file://" + GameData.FilePath(file_path))) {
				yield return www;
				// Each texture is halved in place: a 1000x800 drawing becomes 500x400.
				tex.LoadImage(www.bytes);
				tex_list[index] = tex;

				TextureScale.Bilinear(tex_list[index], tex_list[index].width / 2, tex_list[index].height / 2);
			}

			index++;
		}
	}

	private void Awake() {
		FBase.FirebaseAnalytics.LogEvent(string.Format("HISTORY"));
		
		// Kept as an empty list so OnDestroy can loop over it when there are no drawings.
		tex_list = new List<Texture2D>();
		
		layer_list.alpha = 1;
		layer_list.blocksRaycasts = true;
		layer_list.interactable = true;
		layer_view.alpha = 0;
		layer_view.blocksRaycasts = false;
		layer_view.interactable = true;
		layer_delete_popup.alpha = 0;
		layer_delete_popup.blocksRaycasts = false;
	}

	private void OnEnable() {
		btn_back.onClick.AddListener(PushBack);
		btn_list_back.onClick.AddListener(PushListBack);
		btn_share.onClick.AddListener(PushShare);
		btn_ok.onClick.AddListener(PushDeleteOK);
		btn_cancel.onClick.AddListener(PushDeleteCancel);
	}

	private void OnDisable() {
		btn_back.onClick.RemoveListener(PushBack);
		btn_list_back.onClick.RemoveListener(PushListBack);
		btn_share.onClick.RemoveListener(PushShare);
		btn_ok.onClick.RemoveListener(PushDeleteOK);
		btn_cancel.onClick.RemoveListener(PushDeleteCancel);
	}

	/// <summary>
	/// Builds the grid only when drawings exist; otherwise images, hlg and sprites stay null.
	/// </summary>
	private void Start() {
		//保存されているメモリーをイメージに書き換える処理
		if(GameData.game_data.answer_list.Count > 0) {
			hlg = new HorizontalLayoutGroup[max_image / 3];

			images = new HistoryImage[max_image];
			
			delete_msg.text = "你要删除吗？";
			
			sprites = new Sprite[GameData.game_data.answer_list.Count];

			// Fills the list with nulls up to the drawing count, so CreateSprites can assign by
			// index and ImageUpdate can wait on null.
			tex_list = new List<Texture2D>(new Texture2D[GameData.game_data.answer_list.Count]);
			StartCoroutine(CreateSprites());
			
			// Safe to start before the cells exist, because ImageUpdate waits until images[index]
			// has been set.
			StartCoroutine(UpdateList());

			// Loads the centred advert in advance and keeps it hidden until Trap shows it.
			AD.AdManager.instance.trap_rectangle.RequestView(GoogleMobileAds.Api.AdPosition.Center);
			AD.AdManager.instance.trap_rectangle.Hide();

			for(int i = 0 ; i < max_image ; i++) {
				// A new row starts at every third cell: cells 0 to 2 go in Line 0, 3 to 5 in Line
				// 1, and so on.
				if(i % 3 == 0) {//1行ごとの処理 

					GameObject obj = new GameObject("Line " + i / 3, 
						new Type[] { typeof(HorizontalLayoutGroup), typeof(LayoutElement)});
					RectTransform rtransform = obj.GetComponent<RectTransform>();

					Vector2 vec = rtransform.pivot;
					// A left pivot with full screen width lines each row up with the left edge.
					vec.x = 0;
					rtransform.pivot = vec;
					vec = rtransform.sizeDelta;
					vec.x = Screen.width;
					rtransform.sizeDelta = vec;

					hlg[i / 3] = obj.GetComponent<HorizontalLayoutGroup>();
					hlg[i / 3].transform.SetParent(scrollview.content, false);
					
					hlg[i / 3].childControlWidth = true;
					hlg[i / 3].childControlHeight = true;
					hlg[i / 3].spacing = 10;

					LayoutElement le = obj.GetComponent<LayoutElement>();
					
					le.minHeight = 0;
					// Each row is about a third of the visible height, so three rows fit in the
					// view.
					le.preferredHeight = scrollview.viewport.rect.height / 3f;
					le.flexibleHeight = scrollview.viewport.rect.height / 3f;
				}

				//+++ 画像の処理

				RawImage rimg = Instantiate(prefab);
				rimg.transform.SetParent(hlg[i / 3].transform, false);
				rimg.texture = null;

				ButtonExtention btn_ext = rimg.transform.GetComponent<ButtonExtention>();
				
				btn_ext.interactable = false;

				// Copied so each closure keeps its own index rather than the loop variable.
				int k = i;
				
				btn_ext.onClick.AddListener(delegate{
					PushImage(k);
				});

				btn_ext.onLongPress.AddListener(delegate{
					long_push_time = Time.realtimeSinceStartup;
					
					layer_delete_popup.alpha = 1;
					layer_delete_popup.blocksRaycasts = true;
					
					delete_select_index = k;
					
					// The delete count is updated and saved before the check below, so the test
					// uses the new value.
					GameData.game_data.HistoryDelete();
					GameData.SaveGameData();
					
					// The advert is shown on every third count: with a count of 2, (2 + 1) % 3 ==
					// 0.
					if((GameData.game_data.history_delete_cnt + 1) % Config.TRAP_RECTANGLE == 0) {

						if(trap_ienumerator != null) trap_ienumerator = null;

						trap_ienumerator = Trap();
						StartCoroutine(trap_ienumerator);

						// When the advert closes, the banner comes back and the next advert is
						// loaded, still hidden.
						AD.AdManager.instance.trap_rectangle.OnClose(() => {
							AD.AdManager.instance.banner.Show();

							AD.AdManager.instance.trap_rectangle.RequestView(GoogleMobileAds.Api.AdPosition.Center);
							AD.AdManager.instance.trap_rectangle.Hide();
						});
					}
					else {
						// Resets the start time so the logged time for the popup starts now.
						long_push_time = Time.realtimeSinceStartup;
					}
				});

				images[i] = new HistoryImage();
				images[i].image = rimg;
				images[i].button = btn_ext;
				images[i].rectTransform = rimg.GetComponent<RectTransform>();
				images[i].loading_icon = rimg.GetComponentInChildren<Image>(true).rectTransform;
			}
		}
	}

	/// <summary>
	/// トラップ
	/// </summary>
	public IEnumerator Trap() {			
		// The delay is the average logged time less 0.2 s, kept between 0 and 1: an average of 0.9
		// gives 0.7 s. With no logs the delay is 0.5 s.
		float wait = GameData.game_data.trap_history_wait_time.Count > 0 ? 
			Mathf.Clamp01(GameData.game_data.trap_history_wait_time.Average() - 0.2f) : 0.5f;
		
		wait = Mathf.Clamp01(wait);

		yield return new WaitForSeconds(wait);

		AD.AdManager.instance.banner.Hide();
		AD.AdManager.instance.trap_rectangle.Show();
	}

	private void OnApplicationQuit() {
		Resources.UnloadUnusedAssets();
	}

	// ゲーム終了時、シーン遷移時にリソースを破棄する処理
	void OnDestroy() {
		Resources.UnloadUnusedAssets();
		StopAllCoroutines();

		foreach(var p in tex_list) {
			Destroy(p);
		}
		tex_list.Clear();

		if(images != null) {
			foreach(var p in images) {
				p.Release();
			}
		}
		images = null;

		if(sprites != null) {
			foreach(var p in sprites) {
				Destroy(p);
			}
		}
		sprites = null;
	}
}

/// <summary>
/// 履歴画像
/// </summary>
public class HistoryImage {
	/// <summary>
	/// レクトトランスフォーム
	/// </summary>
	public RectTransform rectTransform;
	
	/// <summary>
	/// ボタン
	/// </summary>
	public Button button;
	
	/// <summary>
	/// 履歴画像
	/// </summary>
	public RawImage image;
	
	/// <summary>
	/// ロード中アイコンのレクトトランスフォーム
	/// </summary>
	public RectTransform loading_icon;

	/// <summary>
	/// 解放
	/// </summary>
	public void Release() {
		rectTransform = null;
		button = null;
		UnityEngine.Object.Destroy(image);
		loading_icon = null;
	}
}
