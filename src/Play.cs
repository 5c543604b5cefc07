/*
 * Runs one quiz stage in Unity: the player draws on a Paint.Canvas, reveals the answer, then sees
 * a result screen. Three CanvasGroup layers (play, answer, result) are switched inside Fade, so
 * each swap happens while the screen is covered. Awake sets the starting layer state and requests
 * ads, OnEnable wires every button to a Push method, and Start begins the answer-image download
 * and sets up the pen. Control runs from the answer button through a confirm box to PushAnswer,
 * then an optional video, then PushResult, which captures the drawing and saves progress through
 * GameData before the list or next buttons leave the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System.Collections;

public class Play : MonoBehaviour {

	[Space(5)][Separator, Header ("Container")]
	[SerializeField, ReadOnly] Container.SpriteContainer sprite_container;
	[SerializeField, ReadOnly] Container.AudioContainer audio_container;
	[SerializeField, ReadOnly] AppLink app_link;
	/// <summary>
	/// The eraser flag declared below picks which size array and sprite set PushPenSize uses, and
	/// which of the pen and eraser buttons shows its pressed sprite.
	/// </summary>
	[Space(5)][Separator, Header ("Publish")]
	[SerializeField]
	private bool eraser = false;
	[SerializeField] Paint.Canvas paint_canvas;
	/// <summary>
	/// Index 0..2 into pen_size, eraser_size and the size-button sprite arrays; pen and eraser
	/// share it, so switching tools keeps the same size step.
	/// </summary>
	private int pensize = 1;
	/// <summary>
	/// Indexed by pensize, which wraps with % 3, so this array and eraser_size need at least three
	/// entries.
	/// </summary>
	[SerializeField]
	int[] pen_size = new int[3] {
		3, 5, 10
	};
	[SerializeField]
	int[] eraser_size = new int[3] {
		6, 10, 20
	};

	[SerializeField] Twitter play_twitter;
	[SerializeField] Twitter result_twitter;

	/// <summary>
	/// Only the visible group blocks raycasts, so clicks never reach a hidden layer; interactable
	/// is left true on all three.
	/// </summary>
	[Space(5)][Separator, Header ("Layer")]
	[SerializeField] CanvasGroup play;
	[SerializeField] CanvasGroup answer;
	[SerializeField] CanvasGroup result;
	[SerializeField] GameObject overlay_canvas;
	[SerializeField] GameObject camera_canvas;
	[SerializeField] GameObject config;
	[SerializeField] GameObject tutorial;
	[SerializeField] GameObject popup;
	[SerializeField] GameObject answer_check;
	[Space(5)]
	[SerializeField] GameObject alert;

	[Space(5)][Separator, Header ("UI")]
	[SerializeField] Image tutorial_image;

	[Space(5)]
	[SerializeField] Canvas canvas;
	[SerializeField] RectTransform banner_bg;

	[Space(5)]
	[SerializeField] CustomText question_msg;

	[Space(5)]
	[SerializeField] Image answer_image;
	[SerializeField] CustomText answer_image_url;

	[Space(5)]
	[SerializeField] Image popup_image;

	[SerializeField] RawImage result_canvas_image;
	[SerializeField] CustomText result_answer_msg;
	[SerializeField] Image result_answer_image;

	[Space(5)][Separator, Header ("TEXT")]
	[SerializeField] Text alert_msg;
	[SerializeField] Text txt_config_title;
	[SerializeField] Text txt_answer_check_title;

	[Space(5)][Separator, Header ("Button")]
	[SerializeField] Button btn_tutorial_close;
	[SerializeField] Button btn_pen_size;
	[SerializeField] Button btn_pen;
	[SerializeField] Button btn_eraser;
	[SerializeField] Button btn_ando;
	[SerializeField] Button btn_config;
	[SerializeField] Button btn_config_close;
	[SerializeField] Button btn_config_share;
	[SerializeField] Button btn_config_review;
	[SerializeField] Button btn_answer;
	[SerializeField] Button btn_back;
	[SerializeField] Button btn_answer_check_ok;
	[SerializeField] Button btn_answer_check_cancel;
	[Space(5)]
	[SerializeField] Button btn_answer_result;
	[SerializeField] Button btn_answer_video;
	[Space(5)]
	[SerializeField] Button btn_popup_Close;
	[SerializeField] Button btn_result_list;
	[SerializeField] Button btn_result_next;
	[SerializeField] Button btn_result_share;
	[Space(5)]
	[SerializeField] Button btn_alert_close;

	/// <summary>
	/// Sets each button's normal sprite and its pressed sprite from the sprite container; it reads
	/// pensize, so Start sets pensize before calling it.
	/// </summary>
	public void UISetup () {

		// Sprite
		tutorial_image.sprite = sprite_container.play_tutorial_image;

		btn_tutorial_close.image.sprite = sprite_container.play_btn_tutorial.normal;
		btn_tutorial_close.spriteState = new SpriteState() {
			pressedSprite = sprite_container.play_btn_tutorial.pressed
		};

		// The size button starts with the pen-size sprites; PushPenSize switches it to the eraser
		// set when the eraser is active.
		btn_pen_size.image.sprite = sprite_container.play_btn_pen_size [pensize];
		btn_pen_size.spriteState = new SpriteState () {
			pressedSprite = sprite_container.play_btn_pen_size_push [pensize]
		};

		btn_pen.image.sprite = sprite_container.play_btn_pen;
		btn_pen.spriteState = new SpriteState() {
			pressedSprite = sprite_container.play_btn_pen_push
		};

		btn_eraser.image.sprite = sprite_container.play_btn_eraser;
		btn_eraser.spriteState = new SpriteState() {
			pressedSprite = sprite_container.play_btn_eraser_push
		};

		btn_ando.image.sprite = sprite_container.play_btn_ando;
		btn_ando.spriteState = new SpriteState() {
			pressedSprite = sprite_container.play_btn_ando_push
		};

		btn_config.image.sprite = sprite_container.play_btn_config;
		btn_config.spriteState = new SpriteState() {
			pressedSprite = sprite_container.play_btn_config_push
		};

		btn_config_close.image.sprite = sprite_container.play_btn_config_close;
		btn_config_close.spriteState = new SpriteState() {
			pressedSprite = sprite_container.play_btn_config_close_push
		};

		btn_config_share.image.sprite = sprite_container.play_btn_config_share.normal;
		btn_config_share.spriteState = new SpriteState() {
			pressedSprite = sprite_container.play_btn_config_share.pressed
		};

		btn_config_review.image.sprite = sprite_container.play_btn_config_review.normal;
		btn_config_review.spriteState = new SpriteState() {
			pressedSprite = sprite_container.play_btn_config_review.pressed
		};

		btn_answer.image.sprite = sprite_container.play_answer;
		btn_answer.spriteState = new SpriteState() {
			pressedSprite = sprite_container.play_answer_push
		};

		btn_back.image.sprite = sprite_container.btn_back;
		btn_back.spriteState = new SpriteState() {
			pressedSprite = sprite_container.btn_back_push
		};

		btn_answer_check_ok.image.sprite = sprite_container.play_btn_answer_check_ok.normal;
		btn_answer_check_ok.spriteState = new SpriteState() {
			pressedSprite = sprite_container.play_btn_answer_check_ok.pressed
		};

		btn_answer_check_cancel.image.sprite = sprite_container.play_btn_answer_check_cancel.normal;
		btn_answer_check_cancel.spriteState = new SpriteState() {
			pressedSprite = sprite_container.play_btn_answer_check_cancel.pressed
		};

		btn_answer_result.image.sprite = sprite_container.answer_btn_result;
		btn_answer_result.spriteState = new SpriteState() {
			pressedSprite = sprite_container.answer_btn_result_push
		};

		btn_answer_video.image.sprite = sprite_container.answer_btn_cm_close.normal;
		btn_answer_video.spriteState = new SpriteState() {
			pressedSprite = sprite_container.answer_btn_cm_close.pressed
		};

		popup_image.sprite = sprite_container.result_popup_image;

		btn_popup_Close.image.sprite = sprite_container.play_btn_config_close;
		btn_popup_Close.spriteState = new SpriteState() {
			pressedSprite = sprite_container.play_btn_config_close_push
		};

		btn_result_list.image.sprite = sprite_container.result_btn_list;
		btn_result_list.spriteState = new SpriteState() {
			pressedSprite = sprite_container.result_btn_list_push
		};

		btn_result_next.image.sprite = sprite_container.result_btn_next;
		btn_result_next.spriteState = new SpriteState() {
			pressedSprite = sprite_container.result_btn_next_push
		};

		btn_result_share.image.sprite = sprite_container.result_btn_share;
		btn_result_share.spriteState = new SpriteState() {
			pressedSprite = sprite_container.result_btn_share_push
		};

		btn_alert_close.image.sprite = sprite_container.play_btn_config_close;
		btn_alert_close.spriteState = new SpriteState() {
			pressedSprite = sprite_container.play_btn_config_close_push
		};

	}

	#region TUTORIAL
	/// <summary>
	/// Closing the tutorial is where a first-time player can get the review prompt, because Awake
	/// skips that prompt whenever it shows the tutorial.
	/// </summary>
	public void PushTutorialClose () {
		FBase.FirebaseAnalytics.LogEvent (string.Format ("TUTORIAL_CLOSE"));
		tutorial.SetActive (false);

		if (!GameData.game_data.already_done_review) {
			// The prompt appears only on every REVIEW_DIALOG-th stage; if that value were 5, stage
			// ids 4, 9 and 14 would ask. Accepting sets already_done_review and saves, so the
			// prompt stops.
			if ((GameData.current_stage.stage_id + 1) % Config.REVIEW_DIALOG == 0) {
				DialogManager.Instance.SetLabel ("写！", "不要", "Close");
				DialogManager.Instance.ShowSelectDialog ("这个势头请明亮回顾", "★谢谢玩★", (result) => {
					if (result) {
						GameData.game_data.already_done_review = true;
						GameData.SaveGameData ();
						Application.OpenURL (app_link.shareLink);
					} 
				});
			}

		}

	}
	#endregion TUTORIAL

	#region PEN

	/// <summary>
	/// The button listener binds to this no-argument overload, so each click steps the size.
	/// </summary>
	public void PushPenSize () {
		PushPenSize (false);
	}
	/// <summary>
	/// With update false it steps pensize and wraps: 1 goes to 2, 2 goes to 0, 0 goes to 1, giving
	/// pen widths 5, 10, 3 with the default array. With update true it only redraws the buttons and
	/// sets the size for the current tool.
	/// </summary>
	public void PushPenSize ( bool update) {
		if (!update) {
			pensize++;
			pensize = pensize % 3;
		}

		// The pressed sprite is set as the normal image of the active tool button so it stays
		// looking held down.
		if (!eraser) {
			btn_pen_size.image.sprite = sprite_container.play_btn_pen_size [pensize];
			btn_pen_size.spriteState = new SpriteState () {
				pressedSprite = sprite_container.play_btn_pen_size_push [pensize]
			};
			btn_pen.image.sprite = sprite_container.play_btn_pen_push;
			btn_eraser.image.sprite = sprite_container.play_btn_eraser;
			paint_canvas.SetPenSize (pen_size [pensize]);
		} else {
			// Eraser mode uses its own sprite arrays and eraser_size at the same index, so the
			// same step gives a wider stroke, for example 10 instead of 5.
			btn_pen_size.image.sprite = sprite_container.play_btn_eraser_size [pensize];
			btn_pen_size.spriteState = new SpriteState () {
				pressedSprite = sprite_container.play_btn_eraser_size_push [pensize]
			};
			btn_pen.image.sprite = sprite_container.play_btn_pen;
			btn_eraser.image.sprite = sprite_container.play_btn_eraser_push;
			paint_canvas.SetPenSize (eraser_size [pensize]);
		}

	}

	/// <summary>
	/// The pen paints black; PushEraser paints white, so erasing is painting in white.
	/// </summary>
	public void PushPen () {
		eraser = false;
		paint_canvas.SetColor (Color.black);
		paint_canvas.SetPenSize (pen_size [pensize]);
		// Passing true refreshes the buttons without stepping the size.
		PushPenSize (true);
	}

	public void PushEraser () {
		eraser = true;
		paint_canvas.SetColor (Color.white);
		paint_canvas.SetPenSize (eraser_size [pensize]);
		PushPenSize (true);
	}

	public void PushUndo () {
		paint_canvas.Undo ();
	}
	#endregion PEN

	#region CONFIG
	/// <summary>
	/// The message is handed to play_twitter each time the settings panel opens.
	/// </summary>
	public void PushConfig () {
		config.SetActive (true);
		play_twitter.SetMessage ("各种事死定了！大家玩吧哈！  #模糊的记忆画" ,null);
	}

	public void PushConfigReview () {
		Application.OpenURL (app_link.shareLink);
	}

	public void PushConfigShare () {
	}

	public void PushConfigClose () {
		config.SetActive (false);
	}
	#endregion CONFIG

	#region ANSWER

	public void PushBack () {
		SceneController.LoadScene ("Menu");
	}

	/// <summary>
	/// The answer button only opens a confirm box; PushAnswerCheckOK goes on to PushAnswer.
	/// </summary>
	public void PushAnswerCheck () {
		answer_check.SetActive (true);
	}

	/// <summary>
	/// The banner is shown again here, but PushAnswer hides it before the fade.
	/// </summary>
	public void PushAnswerCheckOK () {
		AD.AdManager.instance.banner.Show ();
		PushAnswer ();
	}

	public void PushAnswerCheckCancel () {
		AD.AdManager.instance.banner.Show ();
		answer_check.SetActive (false);
	}

	/// <summary>
	/// Records the answer and saves it before any layer change, so the record stays saved even if
	/// the scene is left during the fade.
	/// </summary>
	public void PushAnswer () {
		FBase.FirebaseAnalytics.LogEvent (string.Format ("STAGE_ID_{0:00}_ANSWER", GameData.current_stage.stage_id));

		GameData.game_data.Answer ();
		GameData.SaveGameData ();

		// The banner stays hidden while the screen fades; the fade-in callback shows the rectangle
		// or the banner.
		AD.AdManager.instance.banner.Hide ();

		// The first callback runs while the screen is covered and swaps the play layer for the
		// answer layer.
		StartCoroutine (Fade (() => {
			play.alpha = 0.0f;
			play.blocksRaycasts = false;
			play.interactable = true;

			answer.alpha = 1.0f;
			answer.blocksRaycasts = true;
			answer.interactable = true;

			result.alpha = 0.0f;
			result.blocksRaycasts = false;
			result.interactable = true;

			// On every MOVIE_AD-th stage, unless the video has already failed, the result button
			// is swapped for the video button, so the player watches the video before reaching the
			// result.
			if (AD.AdManager.instance.adgen_video.status != AD.Status.failed) {
				if ((GameData.current_stage.stage_id + 1) % Config.MOVIE_AD == 0) {
					btn_answer_video.gameObject.SetActive (true);
					btn_answer_result.gameObject.SetActive (false);
				}
			}


		}, () => {
			// Runs after the fade-in and clears the fader's raycast block.
			ScreenFade.instance.blocksRaycasts = false;

			// Devices whose model name contains the checked string get the banner; all others get
			// the rectangle ad.
			if (!SystemInfo.deviceModel.Contains ("iPad")) {
				AD.AdManager.instance.rectangle.Show ();

			} else {
				AD.AdManager.instance.banner.Show ();

			}

			// The list is counted after the Answer call above. One short of HISTORY_MAX gives a
			// warning; at or over it, a different message says the save to history failed.
			if (GameData.game_data.answer_list.Count == Config.HISTORY_MAX - 1) {
				alert_msg.text = "达到最大保存数了！\n从「历史」删除你不要的画！";
				alert.SetActive (true);
			}
			if (GameData.game_data.answer_list.Count >= Config.HISTORY_MAX) {
				alert_msg.text = "失败了保存到历史！\n从「历史」删除你不要的画！";
				alert.SetActive (true);
			}
		}));
	}
	#endregion ANSWER

	#region ALERT

	public void PushAlertClose () {
		alert.SetActive (false);
	}

	#endregion ALERT

	#region CM


	/// <summary>
	/// Downloads the stage image and lays it out in both the answer and result layers; on a
	/// download error the result_error sprite and its size are used.
	/// </summary>
	IEnumerator GetImage () {
		using (UnityWebRequest www = UnityWebRequest.Get (GameData.current_stage.image)) {
			yield return www.Send ();

			// The error sprite's size is the default, so the layout code below always has a width
			// and height.
			Sprite sprite = sprite_container.result_error;
			int w = sprite.texture.width;
			int h = sprite.texture.height;

			if (www.isError || !string.IsNullOrEmpty (www.error)) {
				Debug.Log (www.error);
			} else {
				Debug.Log (www.downloadHandler.text);
				byte[] results = www.downloadHandler.data;
				// LoadImage replaces the 1x1 placeholder with the decoded size, and w and h are
				// read from it afterwards.
				Texture2D texture = new Texture2D (1, 1, TextureFormat.ETC2_RGB,false);
				texture.LoadImage (results);
				w = texture.width;
				h = texture.height;
				sprite = Sprite.Create (texture, new Rect (0.0f, 0.0f, texture.width, texture.height), Vector2.one * 0.5f);
			}

			answer_image_url.text = string.Format ("{0}{1}", "[出典]", GameData.current_stage.image);
			answer_image.sprite = sprite;
			answer_image.preserveAspect = true;

			var rect = answer_image.GetComponent<RectTransform> ();
			var parent = rect.parent.GetComponent<RectTransform> ();
			// Available height is Config.Height minus the parent's height delta, whatever its
			// sign.
			var size = Config.Height - Mathf.Abs (parent.sizeDelta.y);
			// Scale factor that fits the image height to the available height; for a 800x1200
			// image and a size of 1000, ratio is 1.2, so the width becomes about 666.7.
			var ratio = h / size;
			rect.anchorMin = new Vector2 (0.5f, 0.0f);
			rect.anchorMax = new Vector2 (0.5f, 1.0f);
			rect.sizeDelta = new Vector2 (w / ratio, 0);

			// The result layer shares the same sprite but is laid out by orientation, not by
			// available height.
			result_answer_image.sprite = sprite;
			result_answer_image.preserveAspect = true;

			var result_answer_rect = result_answer_image.GetComponent<RectTransform> ();
			// Square images count as tall. Tall images pin to the right edge, stretch vertically
			// and keep width w; wide images sit along the bottom, stretch horizontally and keep
			// height h.
			if (h >= w) {
				// 縦長
				result_answer_rect.anchorMin = new Vector2 (1.0f, 0.0f);
				result_answer_rect.anchorMax = new Vector2 (1.0f, 1.0f);
				result_answer_rect.sizeDelta = new Vector2 (w, 0);
				result_answer_rect.pivot = new Vector2 (1.0f, 0f);

			} else {
				// 横長
				result_answer_rect.anchorMin = new Vector2 (0.0f, 0.0f);
				result_answer_rect.anchorMax = new Vector2 (1.0f, 0.0f);
				result_answer_rect.sizeDelta = new Vector2 (0, h);
				result_answer_rect.pivot = new Vector2 (0.5f, 0f);
			}

			// Clears any offset so the chosen anchors and pivot alone decide the position.
			result_answer_rect.anchoredPosition = Vector2.zero;
		}
	}

	/// <summary>
	/// Plays the video ad. A load failure, a completion and a close all swap the video button back
	/// to the result button and show the ad that fits the device.
	/// </summary>
	public void PushCM () {
		AD.AdManager.instance.adgen_video.OnLoadFailed (() => {
			btn_answer_video.gameObject.SetActive (false);
			btn_answer_result.gameObject.SetActive (true);

			if (!SystemInfo.deviceModel.Contains ("iPad")) {
				AD.AdManager.instance.rectangle.Show ();

			} else {
				AD.AdManager.instance.banner.Show ();

			}
		});

		AD.AdManager.instance.adgen_video.OnComplete (() => {
			btn_answer_video.gameObject.SetActive (false);
			btn_answer_result.gameObject.SetActive (true);

			if (!SystemInfo.deviceModel.Contains ("iPad")) {
				AD.AdManager.instance.rectangle.Show ();

			} else {
				AD.AdManager.instance.banner.Show ();

			}
		});

		AD.AdManager.instance.adgen_video.OnClose (() => {
			btn_answer_video.gameObject.SetActive (false);
			btn_answer_result.gameObject.SetActive (true);

			if (!SystemInfo.deviceModel.Contains ("iPad")) {
				AD.AdManager.instance.rectangle.Show ();

			} else {
				AD.AdManager.instance.banner.Show ();

			}
		});

		// The device's ad is hidden before the video starts so it does not sit over it.
		if (!SystemInfo.deviceModel.Contains ("iPad")) {
			AD.AdManager.instance.rectangle.Hide ();

		} else {
			AD.AdManager.instance.banner.Hide ();

		}
		StartCoroutine (AD.AdManager.instance.adgen_video.AdGenVideoShow ());
	}
	#endregion CM

	#region RESULT

	/// <summary>
	/// Moves to the result layer and, if history has room, captures the drawing and saves it as a
	/// history image.
	/// </summary>
	public void PushResult () {
		FBase.FirebaseAnalytics.LogEvent (string.Format ("STAGE_ID_{0:00}_RESULT", GameData.current_stage.stage_id));

		// The video is refreshed and every ad hidden before the result layer fades in.
		AD.AdManager.instance.adgen_video.Refresh ();
		AD.AdManager.instance.HideAll ();

		// While the screen is covered, the drawing texture is copied to the result image and the
		// overlay canvas is swapped for the camera canvas, so the capture can use Camera.main
		// screen points.
		StartCoroutine (Fade (() => {
			result_canvas_image.texture = paint_canvas.GetTexture ();

			overlay_canvas.SetActive (false);
			camera_canvas.SetActive (true);

			play.alpha = 0.0f;
			play.blocksRaycasts = false;
			play.interactable = true;

			answer.alpha = 0.0f;
			answer.blocksRaycasts = false;
			answer.interactable = true;

			result.alpha = 1.0f;
			result.blocksRaycasts = true;
			result.interactable = true;

		}, () => {
			// Capture runs only while history is below HISTORY_MAX; otherwise the stage is still
			// cleared, but no image is saved.
			if (GameData.game_data.answer_list.Count < Config.HISTORY_MAX) {
				// screen capture
				Vector3[] corners = new Vector3[4];
				// World corners come back bottom-left, top-left, top-right, bottom-right, so 0 and
				// 2 span the image.
				result_canvas_image.rectTransform.GetWorldCorners (corners);
				var firstCorner = Camera.main.WorldToScreenPoint (corners [0]);
				var thirdCorner = Camera.main.WorldToScreenPoint (corners [2]);
				// Screen-space capture area; corners at (100, 200) and (500, 600) give a rect at
				// (100, 200) of size 400x400.
				var Rect = new Rect (firstCorner.x, firstCorner.y, thirdCorner.x - firstCorner.x, thirdCorner.y - firstCorner.y);
				// The file name is the UTC file time plus .png under the streaming asset path, so
				// each capture gets a new name.
				var name = Config.StreamingAssetPath () + "/" + System.DateTime.Now.ToFileTimeUtc () + ".png";

				// shot
				Object.FindObjectOfType<ScreenCapture> ().Capture (name, Rect, (result) => {
					// Runs after the capture finishes; the saved image name is handed to the
					// result message.
					var image_name = GameData.SaveImage (GameData.current_stage.stage_id, GameData.current_stage.title, result);

					GameData.game_data.Clear (GameData.current_stage);
					GameData.SaveGameData ();

					result_twitter.SetMessage (string.Format ("这是{0}！ #模糊的记忆画 ", GameData.current_stage.title), image_name);

					// Input is cleared only once the capture callback has finished, not on
					// fade-in.
					ScreenFade.instance.blocksRaycasts = false;

					AD.AdManager.instance.banner.RequestView (GoogleMobileAds.Api.AdPosition.Bottom, null, null, null);
					AD.AdManager.instance.banner.Show ();
				});


			} else {
				// GameOver : Clear -> showpopup
				if (GameData.current_stage.stage_id == GameData.stage_list.stage.Count - 1) {
					// With full history on the last stage the end popup opens right away; PushNext
					// opens it otherwise.
					popup.SetActive (true);
				}
				// Clearing and saving happen on both branches, so the stage counts as cleared even
				// without a saved image.
				GameData.game_data.Clear (GameData.current_stage);
				GameData.SaveGameData ();

				result_twitter.SetMessage (string.Format ("这是{0}！ #模糊的记忆画 ", GameData.current_stage.title), null);

				ScreenFade.instance.blocksRaycasts = false;

				AD.AdManager.instance.banner.RequestView (GoogleMobileAds.Api.AdPosition.Bottom, null, null, null);
				AD.AdManager.instance.banner.Show ();
			}
		}));
	}

	public void PushPopupClose () {
		popup.SetActive (false);
		SceneController.LoadScene ("Menu");
	}

	public void PushList () {
		FBase.FirebaseAnalytics.LogEvent (string.Format ("STAGE_ID_{0:00}_PUSHLIST", GameData.current_stage.stage_id));

		SceneController.LoadScene ("Menu");
	}

	/// <summary>
	/// On the last stage it opens the end popup instead of moving on; otherwise it loads the next
	/// stage and reloads this scene.
	/// </summary>
	public void PushNext () {
		FBase.FirebaseAnalytics.LogEvent (string.Format ("STAGE_ID_{0:00}_PUSHNEXTSTAGE", GameData.current_stage.stage_id));

		// stage_id is treated as the index into stage_list.stage, so the last id is Count - 1.
		if (GameData.current_stage.stage_id == GameData.stage_list.stage.Count - 1) {
			popup.SetActive (true);
			return;
		}
		var tmp_stage_id = GameData.current_stage.stage_id;

		tmp_stage_id++;
		// Guards the list index before current_stage is replaced.
		if (GameData.stage_list.stage.Count > tmp_stage_id) {
			GameData.current_stage = GameData.stage_list.stage [tmp_stage_id];
			SceneController.LoadScene ("Play");
		}
	}
	#endregion RESULT

	#region COMMON

	/// <summary>
	/// Covers the screen, runs fadeout_action, waits 0.2 seconds, uncovers it, then runs
	/// fadein_action; both actions are called without a null check.
	/// </summary>
	public IEnumerator Fade (System.Action fadeout_action, System.Action fadein_action) {
		// Fade Begin
		yield return StartCoroutine (ScreenFade.instance.Fade (0, 1, 3f, true));

		// Action Fadeout
		fadeout_action ();

		// The short pause lets the layer changes from fadeout_action take effect before the fade
		// back.
		yield return new WaitForSeconds (0.2f);

		// Action Fadein
		yield return StartCoroutine (ScreenFade.instance.Fade (1, 0, 3f, true));

		// Runs only after the fade back, which is why the callers clear the fader's raycast block
		// here.
		fadein_action ();
	}
	#endregion  COMMON



	/// <summary>
	/// Runs before Start, so the layers and ads are in their opening state before the image
	/// download begins.
	/// </summary>
	void Awake()
	{
		// Firebase
		FBase.FirebaseAnalytics.LogEvent (string.Format ("STAGE_ID_{0:00}_START", GameData.current_stage.stage_id));

		// ADs
		AD.AdManager.instance.banner.RequestView (GoogleMobileAds.Api.AdPosition.Bottom, null, null, null);
		AD.AdManager.instance.banner.Show ();

		// The video is requested only on stages where PushAnswer may offer it, using the same
		// MOVIE_AD test.
		if ((GameData.current_stage.stage_id + 1) % Config.MOVIE_AD == 0) {
			AD.AdManager.instance.adgen_video.RequestView (() => {
			}, null);
		}

		// The play layer starts visible and takes input; the answer and result layers start
		// hidden.
		overlay_canvas.SetActive (true);
		camera_canvas.SetActive (false);
		btn_answer_video.gameObject.SetActive (false);
		answer_check.SetActive (false);

		play.alpha = 1.0f;
		play.blocksRaycasts = true;
		play.interactable = true;

		answer.alpha = 0.0f;
		answer.blocksRaycasts = false;
		answer.interactable = true;

		result.alpha = 0.0f;
		result.blocksRaycasts = false;
		result.interactable = true;

		txt_config_title.text = "设定";
		txt_answer_check_title.text = "这可以吗？";

		// The tutorial shows only while already_done_tutorial is false, and the flag is set right
		// after. When the tutorial is not shown, the review prompt can appear here instead.
		tutorial.SetActive (!GameData.game_data.already_done_tutorial);
		if (!GameData.game_data.already_done_tutorial) {
			FBase.FirebaseAnalytics.LogEvent (string.Format ("TUTORIAL_OPEN"));
			GameData.game_data.already_done_tutorial = true;
		} else if (!GameData.game_data.already_done_review) {
			// Same stage test as PushTutorialClose, so a stage shows the prompt only once, either
			// here or when the tutorial closes.
			if ((GameData.current_stage.stage_id + 1) % Config.REVIEW_DIALOG == 0) {
				DialogManager.Instance.SetLabel ("写！", "不要", "Close");
				DialogManager.Instance.ShowSelectDialog ("这个势头请明亮回顾", "★谢谢玩★", (result) => {
					if (result) {
						GameData.game_data.already_done_review = true;
						GameData.SaveGameData ();
						Application.OpenURL (app_link.shareLink);
					}
				});
			}
		}
	}

	/// <summary>
	/// Every listener added here has a matching RemoveListener in OnDisable; a button added to one
	/// list must be added to the other, or enabling again doubles its clicks.
	/// </summary>
	void OnEnable () {
		btn_tutorial_close.onClick.AddListener (PushTutorialClose);

		// PushPenSize resolves to the no-argument overload because the click event passes nothing.
		btn_pen_size.onClick.AddListener (PushPenSize);
		btn_pen.onClick.AddListener (PushPen);
		btn_eraser.onClick.AddListener (PushEraser);
		btn_ando.onClick.AddListener (PushUndo);

		btn_config.onClick.AddListener (PushConfig);
		btn_config_review.onClick.AddListener (PushConfigReview);
		btn_config_share.onClick.AddListener (PushConfigShare);
		btn_config_close.onClick.AddListener (PushConfigClose);
		btn_back.onClick.AddListener (PushBack);

		btn_answer.onClick.AddListener (PushAnswerCheck);
		btn_answer_check_ok.onClick.AddListener (PushAnswerCheckOK);
		btn_answer_check_cancel.onClick.AddListener (PushAnswerCheckCancel);
		btn_answer_result.onClick.AddListener (PushResult);
		btn_answer_video.onClick.AddListener (PushCM);

		btn_popup_Close.onClick.AddListener (PushPopupClose);
		btn_result_list.onClick.AddListener (PushList);
		btn_result_next.onClick.AddListener (PushNext);

		btn_alert_close.onClick.AddListener (PushAlertClose);

	}
	void OnDisable () {

		btn_tutorial_close.onClick.RemoveListener (PushTutorialClose);

		btn_pen_size.onClick.RemoveListener (PushPenSize);
		btn_pen.onClick.RemoveListener (PushPen);
		btn_eraser.onClick.RemoveListener (PushEraser);
		btn_ando.onClick.RemoveListener (PushUndo);

		btn_config.onClick.RemoveListener (PushConfig);
		btn_config_close.onClick.RemoveListener (PushConfigClose);
		btn_config_review.onClick.RemoveListener (PushConfigReview);
		btn_config_share.onClick.RemoveListener (PushConfigShare);

		btn_back.onClick.RemoveListener (PushBack);

		btn_answer.onClick.RemoveListener (PushAnswerCheck);
		btn_answer_check_ok.onClick.RemoveListener (PushAnswerCheckOK);
		btn_answer_check_cancel.onClick.RemoveListener (PushAnswerCheckCancel);
		btn_answer_result.onClick.RemoveListener (PushResult);
		btn_answer_video.onClick.RemoveListener (PushCM);

		btn_popup_Close.onClick.RemoveListener (PushPopupClose);
		btn_result_list.onClick.RemoveListener (PushList);
		btn_result_next.onClick.RemoveListener (PushNext);

		btn_alert_close.onClick.RemoveListener (PushAlertClose);
	}

	/// <summary>
	/// Starts the image download, then sets the pen. pensize is set before UISetup, which reads it.
	/// </summary>
	void Start () {
		StartCoroutine (GetImage ());

		// Resets to the middle step, pen width 5 with the default array.
		pensize = 1;	// init

		// Falls back to the first Paint.Canvas in the scene when none is assigned.
		paint_canvas = paint_canvas != null ? paint_canvas : FindObjectOfType<Paint.Canvas> ();
		paint_canvas.SetPenSize (pen_size [pensize]);

		// UI Setup
		UISetup ();

		// Init
		PushPen ();
		// Closes the settings panel and the alert, so both start hidden.
		PushConfigClose ();
		PushAlertClose ();

		// Format arguments are out of order on purpose: {2} is the label, {0} the one-based stage
		// number, {1} the quiz text.
		question_msg.text = string.Format ("【{2}.{0}】\n{1}", GameData.current_stage.stage_id + 1, GameData.current_stage.quiz,"问题");
		result_answer_msg.text = GameData.current_stage.answer;

		// ads
		AD.AdManager.instance.rectangle.RequestView (GoogleMobileAds.Api.AdPosition.Bottom, null, null, null);
		// The rectangle ad is requested now but kept hidden until the answer layer shows it.
		AD.AdManager.instance.rectangle.Hide ();
	}

	void Update () {

	}
}
