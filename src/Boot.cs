/*
 * At startup, caps the frame rate, then the Start coroutine waits for GameData's download, loads
 * stage data, merges it into the saved game data and saves it, sets up ads, starts the BGM looping
 * and moves to the Home scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲーム初期化支援クラス
/// 主に, ロードした後にダウンロードしたデータの反映, 広告のsetup, サウンドの初期化あたりを行う.
/// </summary>
public class Boot : MonoBehaviour {

    [Space(5)]
    [Separator]
    [Header("Container")]
    [SerializeField] Container.SpriteContainer sprite_container;
    [SerializeField] Container.AudioContainer audio_container;

    void AdSetup() {
        AD.AdManager.instance.banner.RequestView(GoogleMobileAds.Api.AdPosition.Bottom);
        // The banner is requested and then hidden here; Start shows it right after AdSetup
        // returns.
        AD.AdManager.instance.banner.Hide();
        AD.AdManager.instance.interstitial.RequestView(GoogleMobileAds.Api.AdPosition.Center);
    }

    // Use this for initialization
    void Awake() {
        Application.targetFrameRate = 60;
    }

    IEnumerator Start() {
        yield return StartCoroutine(GameData.Download());
        GameData.LoadStageData();
        GameData.game_data.DataUpdate(GameData.stage_list);
        GameData.SaveGameData();
        AdSetup();
        AD.AdManager.instance.banner.Show();
        AudioController.instance.PlayBGM(audio_container.bgm, true);
        SceneController.LoadScene("Home");
    }
    
    // Update is called once per frame
    void Update() {
    }

}
