/*
 * Keeps a pool of AudioSource components on this object, reuses an idle one for each playback and
 * tags it with a SoundType so that callers can later stop or query sounds by clip, by type or by
 * both. OnEnable fills the pool in advance. Play takes an idle source or grows the pool, while
 * Stop and IsPlaying filter the pool by playing state, clip and type. Awake publishes the instance
 * that Start then uses to set the master volume.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// オーディオ再生を管理するコントローラー
/// Scene遷移時に破棄されないゲームオブジェクトにアタッチする
/// </summary>
public class AudioController : DontDestroyOnLoadObject
{
    /// <summary>
    /// シングルトンインスタンス
    /// </summary>
    public static AudioController instance { get; private set; }

    /// <summary>
    /// ミキサー
    /// </summary>
    [SerializeField]
    AudioMixer mixer;

    /// <summary>
    /// 音タイプ
    /// </summary>
    public enum SoundType
    {
        /// <summary>
        /// なし
        /// </summary>
        None,

        /// <summary>
        /// 効果音
        /// </summary>
        SE,

        /// <summary>
        /// BGM
        /// </summary>
        BGM
    }

    /// <summary>
    /// 音データ
    /// </summary>
    public class Sound
    {
        /// <summary>
        /// 音源
        /// </summary>
        public AudioSource source;

        /// <summary>
        /// タイプ
        /// </summary>
        public SoundType type;
    }

    /// <summary>
    /// 音データリスト
    /// </summary>
    List<Sound> list = new List<Sound>();

    /// <summary>
    /// マスターボリューム
    /// </summary>
    public float masterVolume { set { this.mixer.SetFloat("MasterVolume", Mathf.Lerp(-80, 0, value)); } }

    protected override void Awake()
    {
        base.Awake();

        // Assigned after base.Awake; each later Awake overwrites it, so the most recent one wins.
        AudioController.instance = this;
    }

    /// <summary>
    /// サウンドを追加する
    /// </summary>
    /// <returns></returns>
    Sound Add()
    {
        Sound data = new Sound();
        AudioSource source = this.gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        // Every source sends its output to the first group returned by the mixer lookup, so all
        // sounds share the MasterVolume set on that mixer.
        source.outputAudioMixerGroup = this.mixer.FindMatchingGroups(string.Empty)[0];

        data.source = source;
        this.list.Add(data);

        return data;
    }

    /// <summary>
    /// BGM再生
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="loop"></param>
    public void PlayBGM(AudioClip clip, bool loop)
    {
        if (clip == null)
        {
            return;
        }

        // Tagging the source as BGM lets Stop(null, SoundType.BGM) and IsPlaying with type BGM
        // find it.
        this.Play(clip, SoundType.BGM, loop);
    }

    /// <summary>
    /// 再生
    /// </summary>
    /// <param name="clip"></param>
    public void Play(AudioClip clip, SoundType type = SoundType.SE, bool loop = false)
    {
        if (clip == null)
        {
            return;
        }

        // 未使用のサウンドを探す
        List<Sound> list = this.list.Where(p => p.source.isPlaying == false).ToList();
        Sound sound = null;

        // With no idle source the pool grows by one. Sources are never removed, so the pool only
        // ever grows.
        if (list.Count == 0)
        {
            sound = this.Add();
        }
        else
        {
            sound = list[0];
        }

        // The type is rewritten on every reuse, so the tag left on an idle source does not matter.
        sound.type = type;
        sound.source.clip = clip;
        sound.source.loop = loop;
        sound.source.Play();
    }

    /// <summary>
    /// 停止
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="type"></param>
    public void Stop(AudioClip clip, SoundType type = SoundType.None)
    {
        List<Sound> list = null;

        // Both arguments given means clip and type must match. If only one is given, only that one
        // is checked. For example, Stop(null, SoundType.SE) stops every playing SE source, and
        // with neither given nothing is stopped.
        if ((clip != null) && (type != SoundType.None))
        {
            // サウンドが再生中、クリップが一致、タイプが一致するサウンドを探す
            list = this.list.Where(p => p.source.isPlaying == true).Where(ppp => ppp.source.clip == clip).Where(pp => pp.type == type).ToList();
        }
        else if (type != SoundType.None)
        {
            // サウンドが再生中、タイプが一致するサウンドを探す
            list = this.list.Where(p => p.source.isPlaying == true).Where(pp => pp.type == type).ToList();
        }
        else if (clip != null)
        {
            // サウンドが再生中、クリップが一致するサウンドを探す
            list = this.list.Where(ppp => ppp.source.clip == clip).Where(p => p.source.isPlaying == true).ToList();
        }
        else
        {
            return;
        }

        foreach (Sound sound in list)
        {
            sound.source.Stop();
        }
    }

    /// <summary>
    /// サウンド再生中か
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool IsPlaying(AudioClip clip, SoundType type = SoundType.None)
    {
        if (clip == null)
        {
            return false;
        }

        List<Sound> list = null;

        if (type == SoundType.None)
        {
            // サウンドが再生中のサウンドを探す
            list = this.list.Where(p => p.source.isPlaying == true).ToList();
        }
        else
        {
            // サウンドが再生中、タイプが一致するサウンドを探す
            list = this.list.Where(p => p.source.isPlaying == true).Where(pp => pp.type == type).ToList();
        }

        // With type None this is true if any playing source holds the clip, whatever its tag.
        return list.Any(ppp => ppp.source.clip == clip);
    }

    private void OnEnable()
    {
        // 追加しておく
        for (int i = 0; i < 4; ++i)
        {
            // Runs each time the component is enabled, adding four sources every time.
            this.Add();
        }
    }

    private void Start()
    {
        // Mute gives 0, which the Lerp maps to -80 dB. Otherwise 1 maps to 0 dB.
        AudioController.instance.masterVolume = (GameData.game_data.mute) ? 0 : 1;
    }
}
