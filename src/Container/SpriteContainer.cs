using System;
using UnityEngine;

namespace Container
{
	/// <summary>
	/// ボタンの通常と押下のスプライト
	/// </summary>
	[Serializable]
	public class ButtonSprite
	{
		/// <summary>
		/// Serializable, so Unity saves both sprites inside each field of this type in the asset.
		/// </summary>
		public Sprite normal;
		public Sprite pressed;
	}

	/// <summary>
	/// 全画面のスプライト
	/// </summary>
	public class SpriteContainer : ScriptableObject
	{
		/// <summary>
		/// Unity keeps these sprites in the asset by field name, so renaming a field loses the
		/// sprite assigned to it.
		/// </summary>
		[Header("Common")]
		public Sprite btn_back;
		public Sprite btn_back_push;
		public Sprite btn_share;
		public Sprite btn_share_push;
		/// <summary>
		/// Indexed by PushMusicActive.btn_texture_index.
		/// </summary>
		public Sprite[] btn_music_on;
		public Sprite[] btn_music_on_push;
		public Sprite[] btn_music_off;
		public Sprite[] btn_music_off_push;

		[Header("Top")]
		public Sprite top_btn_start;
		public Sprite top_btn_start_push;
		public Sprite top_btn_history;
		public Sprite top_btn_history_push;
		public Sprite top_btn_review;
		public Sprite top_btn_review_push;

		[Header("Menu")]
		public Sprite stage_number_bg;
		public Sprite stage_btn;
		public Sprite stage_btn_lock;

		[Header("Play")]
		public Sprite play_tutorial_image;
		/// <summary>
		/// ButtonSprite fields hold both looks of a button; the other buttons keep the pressed look
		/// in a matching _push field.
		/// </summary>
		public ButtonSprite play_btn_tutorial;
		/// <summary>
		/// Three sizes each, indexed by Play's pensize.
		/// </summary>
		public Sprite[] play_btn_pen_size;
		public Sprite[] play_btn_pen_size_push;
		public Sprite[] play_btn_eraser_size;
		public Sprite[] play_btn_eraser_size_push;
		public Sprite play_btn_pen;
		public Sprite play_btn_pen_push;
		public Sprite play_btn_eraser;
		public Sprite play_btn_eraser_push;
		public Sprite play_btn_ando;
		public Sprite play_btn_ando_push;
		public Sprite play_btn_config;
		public Sprite play_btn_config_push;
		public Sprite play_btn_config_close;
		public Sprite play_btn_config_close_push;
		public ButtonSprite play_btn_config_share;
		public ButtonSprite play_btn_config_review;
		public Sprite play_answer;
		public Sprite play_answer_push;
		public ButtonSprite play_btn_answer_check_ok;
		public ButtonSprite play_btn_answer_check_cancel;

		[Header("Answer")]
		public Sprite answer_btn_result;
		public Sprite answer_btn_result_push;
		public ButtonSprite answer_btn_cm_close;

		[Header("Result")]
		public Sprite result_error;
		public Sprite result_popup_image;
		public Sprite result_btn_list;
		public Sprite result_btn_list_push;
		public Sprite result_btn_next;
		public Sprite result_btn_next_push;
		public Sprite result_btn_share;
		public Sprite result_btn_share_push;
	}
}
