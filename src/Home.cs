using UnityEngine;
using UnityEngine.UI;
using Const.Context;

#if V_TOP



public class Home : MonoBehaviour {
#region Define
#pragma warning disable 0414

    [Space(5)]
    [Separator( 4, order: 0 )]
    [Header("Container")]
    [SerializeField] private Container.SpriteContainer sprite_container;
    [SerializeField] private Container.AudioContainer audio_container;
    [SerializeField] private AppLink app_link;

    [Space(5)]
    [Separator( 4, order: 0 )]
    [Header("Button")]
    [SerializeField] private Button btn_start;
    [SerializeField] private Button btn_history;
    [SerializeField] private Button btn_review;

    [Space(5)]
    [Separator( 4, order: 0 )]
    [Header("SE")]
    [SerializeField] private AudioClip bgm;
#pragma warning restore 0414
#endregion

#region UI

    /// <summary>
    /// UISetup
    /// </summary>
    public void UISetup () {
        // START
        btn_start.image.sprite = sprite_container.top_btn_start;
        btn_start.spriteState = new SpriteState() { pressedSprite = sprite_container.top_btn_start_push, };

        // HISTORY
        btn_history.image.sprite = sprite_container.top_btn_history;
        btn_history.spriteState = new SpriteState() { pressedSprite = sprite_container.top_btn_history_push, };

        // REVIEW
        btn_review.image.sprite = sprite_container.top_btn_review;
        btn_review.spriteState = new SpriteState() { pressedSprite = sprite_container.top_btn_review_push, };
    }


#endregion


#region Action

    /// <summary>
    /// Start
    /// </summary>
    public void PushStart () {
        btn_start.onClick.RemoveListener( PushStart );
        SceneController.LoadScene( "Menu" );
    }

    /// <summary>
    /// History
    /// </summary>
    public void PushHistory () {
        SceneController.LoadScene( "History" );
    }

    /// <summary>
    /// Review
    /// </summary>
    public void PushReview () {
        Application.OpenURL( app_link.shareLink );
    }

#endregion


#region Awake / Start
    /// <summary>
    /// Awake
    /// </summary>
    void Awake() {

    }

    /// <summary>
    /// Start
    /// </summary>
    void Start() {
        AD.AdManager.instance.SetupHouseAd();
        HouseAdManager.Instance.SendAdRequest();
    }

#endregion


#region OnEnable / OnDisable

    /// <summary>
    /// OnEnable
    /// </summary>
    void OnEnable () {
        btn_start.onClick.AddListener( PushStart );
        btn_history.onClick.AddListener( PushHistory );
        btn_review.onClick.AddListener( PushReview );
    }

    /// <summary>
    /// OnDisable
    /// </summary>
    void OnDisable () {
        btn_start.onClick.RemoveListener( PushStart );
        btn_history.onClick.RemoveListener( PushHistory );
        btn_review.onClick.RemoveListener( PushReview );
    }

#endregion

}
#endif
