/*
 * Singleton that owns the audio sources and plays SE and BGM by registered clip name. When this
 * object is the Instance, it persists across scenes and creates two looping BGM sources, ten SE
 * sources and two voice sources, each routed to its mixer group. It also registers every name from
 * GameSound, and clips are loaded from Resources on first play. SE rotate over the ten sources
 * unless a channel is given. BGM alternates between the two sources, fading the old one out and
 * the new one in over bgmTimeToFade seconds, with the fade coroutines kept in fields so a new
 * request can stop them first.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// サウンドマネージャー
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    /// <summary>
    /// 音声種類
    /// </summary>
    private enum AudioType
    {
        BGM,
        SE,
        Voice,
    }

    /// <summary>
    /// 音声の情報
    /// </summary>
    private class AudioClipInfo
    {
        public AudioClip clip; // Audioのインスタンス
        public string name; // 識別用の名前
        public int priority; // 再生優先度

        public AudioClipInfo(string name)
        {
            this.name = name;
            this.priority = 0; // 未使用。
        }
    }

    /// <summary>
    /// Keyed by clip name; each entry's clip stays null until the first play with that name loads
    /// it, and a failed load leaves it null so the next call tries again.
    /// </summary>
    Dictionary<string, AudioClipInfo> audioClipInfoDic = new Dictionary<string, AudioClipInfo>();

    /// <summary>
    /// SE同時再生最大数
    /// </summary>
    private const int SE_CHANNEL_MAX = 10;
    /// <summary>
    /// ボイス同時再生最大数
    /// </summary>
    private const int VOICE_CHANNEL_MAX = 2;

    AudioMixer mainAudioMixer;

    /// <summary>
    /// One BGM source is current and the other receives the next track, so the old track can fade
    /// out while the new one fades in.
    /// </summary>
    AudioSource[] bgmAudioSourceArray = new AudioSource[2];
    AudioSource bgmSubAudioSource
    {
        get
        {
            if (bgmAudioSourceArray == null) { return null; }
            foreach(AudioSource source in bgmAudioSourceArray)
            {
                // With bgmCurrentAudioSource null the first element qualifies, so the first track
                // plays on element 0.
                if (source != bgmCurrentAudioSource)
                {
                    return source;
                }
            }
            return null;
        }
    }
    AudioSource bgmCurrentAudioSource = null;

    // BGM
    [Range(0f, 1f)]
    float bgmNextVolume = 1f;
    float bgmTimeToFade = 1f;

    /// <summary>
    /// Sets how much the fade-in overlaps the fade-out: delay = bgmTimeToFade × (1 − ratio). With a
    /// one-second fade, 1 starts both together, 0.5 delays the fade-in by 0.5 s, and 0 waits the
    /// full second.
    /// </summary>
    float bgmCrossFadeRatio = 1f;

    // クリスフェーダのコルーチンを保持する変数
    IEnumerator fadeInCoroutine;
    IEnumerator fadeOutCoroutine;

    AudioSource[] seAudioSourceArray = new AudioSource[SE_CHANNEL_MAX];
    /// <summary>
    /// Index of the SE source the next automatic PlaySE uses; it wraps from 9 back to 0.
    /// </summary>
    int seIndex = 0;

    AudioSource[] voiceAudioSourceArray = new AudioSource[VOICE_CHANNEL_MAX];
    int voiceIndex = 0;

    protected override void OnAwakeInitialize()
    {
        // A second manager destroys itself here, so only the Instance builds sources and registers
        // names.
        if (this != SingletonMonoBehaviour<SoundManager>.Instance) // ゲーム中に自分も使われているかもしれないので破棄チェックはAwakeで
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);

            // Loaded before the sources are created because CreateAudioSourceGameObject routes
            // each source to the first matching BGM, SE or Voice group of this mixer.
            mainAudioMixer = Resources.Load(ResourcePath.Audios() + "MainAudioMixer") as AudioMixer;

            CreateAudioSourceGameObject();

            string key = string.Empty;

            // Relies on SE values running from 0 to Max − 1; Dictionary.Add throws if two sounds
            // return the same name.
            for (int s = 0; s < (int)GameSound.SE.Max; ++s)
            {
                key = GameSound.GetAudioClipName((GameSound.SE)s);
                audioClipInfoDic.Add(key, new AudioClipInfo(key));
            }

            key = GameSound.GetAudioClipName(GameSound.BGM.Title);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));
            key = GameSound.GetAudioClipName(GameSound.BGM.Stage1);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));
            key = GameSound.GetAudioClipName(GameSound.BGM.Stage2);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));
            key = GameSound.GetAudioClipName(GameSound.BGM.Stage3);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));
            key = GameSound.GetAudioClipName(GameSound.BGM.StageSave);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));
            key = GameSound.GetAudioClipName(GameSound.BGM.StageHard);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));
            key = GameSound.GetAudioClipName(GameSound.BGM.StageBoss);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));
            key = GameSound.GetAudioClipName(GameSound.BGM.Fever);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));

            key = GameSound.GetAudioClipName(GameSound.BGM.Select);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));

            key = GameSound.GetAudioClipName(GameSound.BGM.CrowSong);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));
            key = GameSound.GetAudioClipName(GameSound.BGM.Alchemy);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));
            key = GameSound.GetAudioClipName(GameSound.BGM.LastSong);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));
            key = GameSound.GetAudioClipName(GameSound.BGM.ThousandEnemies);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));
            key = GameSound.GetAudioClipName(GameSound.BGM.HotMeal);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));
            key = GameSound.GetAudioClipName(GameSound.BGM.LittleBraver);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));
            key = GameSound.GetAudioClipName(GameSound.BGM.MyYourGldm);
            audioClipInfoDic.Add(key, new AudioClipInfo(key));
        }
    }

    /// <summary>
    /// オーディオソースを格納するゲームオブジェクトを作成
    /// </summary>
    void CreateAudioSourceGameObject()
    {
        GameObject targetGameObj = null;

        // BGMは最初からコンポーネントを生やしておく
        targetGameObj = new GameObject("BGM");

        for (int i = 0; i < bgmAudioSourceArray.Length; ++i)
        {
            bgmAudioSourceArray[i] = InitAudioSourceGameObject(targetGameObj);
            bgmAudioSourceArray[i].outputAudioMixerGroup = mainAudioMixer.FindMatchingGroups("BGM")[0];
            // Starting at volume 0 makes the first PlayBGM fade the track in from silence.
            bgmAudioSourceArray[i].volume = 0f;

            // loop再生。
            bgmAudioSourceArray[i].loop = true;
        }

        for (int i = 0; i < seAudioSourceArray.Length; ++i)
        {
            targetGameObj = new GameObject("SE" + i);
            seAudioSourceArray[i] = InitAudioSourceGameObject(targetGameObj);
            seAudioSourceArray[i].outputAudioMixerGroup = mainAudioMixer.FindMatchingGroups("SE")[0];
        }
        for (int i = 0; i < voiceAudioSourceArray.Length; ++i)
        {
            targetGameObj = new GameObject("Voice" + i);
            voiceAudioSourceArray[i] = InitAudioSourceGameObject(targetGameObj);
            voiceAudioSourceArray[i].outputAudioMixerGroup = mainAudioMixer.FindMatchingGroups("Voice")[0];
        }
    }

    AudioSource InitAudioSourceGameObject(GameObject targetObj)
    {
        // Parenting under the manager keeps these sources alive across scene loads, since the
        // manager's object is marked DontDestroyOnLoad.
        targetObj.transform.SetParent(transform);
        AudioSource audioSource = targetObj.AddComponent<AudioSource>();

        // 開始時にplayを行わない。
        audioSource.playOnAwake = false;

        return audioSource;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(bgmCurrentAudioSource != null
            && bgmCurrentAudioSource.isPlaying)
        {

        }
    }

    /// <summary>
    /// 登録済みの音声か確認し、エラーを吐く
    /// </summary>
    private bool CheckContainedAudioClipName(string audioClipName)
    {
        if (!audioClipInfoDic.ContainsKey(audioClipName))
        {
            Debug.LogError("未登録のaudioClipName:" + audioClipName);
            return false;
        }
        return true;
    }

    /// <summary>
    /// SEの再生
    /// チャンネルを指定できる
    /// 指定しない場合、別のチャンネル番号が自動採番される
    /// </summary>
    public void PlaySE(string audioClipName, int channel= -1)
    {
        if (CheckContainedAudioClipName(audioClipName) == false)
        {
            return;
        }

        AudioClipInfo audioClipInfo = audioClipInfoDic[audioClipName];

        if(audioClipInfo.clip == null)
        {
            // If nothing is found at the SE resource path, the clip stays null and the source
            // below plays nothing.
            audioClipInfo.clip = Resources.Load(ResourcePath.AudioSE() + audioClipName) as AudioClip;
        }
        
        if (channel == -1)
        {
            seAudioSourceArray[seIndex].clip = audioClipInfo.clip;
            seAudioSourceArray[seIndex].Play();

            // With ten sources, the eleventh automatic call reuses source 0 and cuts off its sound
            // if it is still playing.
            seIndex = (seIndex + 1) % seAudioSourceArray.Length;
        }
        else
        {
            // An explicit channel neither uses nor advances seIndex; values outside 0 to 9 throw
            // an index error.
            seAudioSourceArray[channel].clip = audioClipInfo.clip;
            seAudioSourceArray[channel].Play();
        }
    }

    /// <summary>
    /// BGMを再生
    /// </summary>
    public void PlayBGM(string audioClipName)
    {
        if (CheckContainedAudioClipName(audioClipName) == false)
        {
            // CheckContainedAudioClipName has already logged, so an unknown name produces two
            // error lines.
            Debug.LogError(string.Format("audioClipName[{0}]が見つかりません。", audioClipName));
            return;
        }

        AudioClipInfo audioClipInfo = audioClipInfoDic[audioClipName];
        // Skips only when the same clip is current and still playing; a stopped current track is
        // started again.
        if (bgmCurrentAudioSource != null
            && bgmCurrentAudioSource.clip == audioClipInfo.clip
            && bgmCurrentAudioSource.isPlaying)
        {
            // 再生済みの場合は、新しく再生しない。
            // ステージ1にいて一番最初に切り替える場合は、すでに再生していたとしても、再生予約してから再生するためfalseになる。
            return;
        }

        if(audioClipInfo.clip == null)
        {
            audioClipInfo.clip = Resources.Load(ResourcePath.AudioBGM() + audioClipName) as AudioClip;
        }

        // Stopping earlier fades first keeps two coroutines from writing volume to the same source
        // at once.
        StopFadeOut();
        StopFadeIn();

        // 2つのオーディオソースのまだフェードもしてない不要不可なオーディオを止める。

        StopBGM();

        // クロスフェード用のタイム
        float delayRate = bgmTimeToFade * (1-bgmCrossFadeRatio);

        // The previous current source is now fading out through StopBGM, and the other source
        // takes the new clip.
        bgmCurrentAudioSource = bgmSubAudioSource;
        bgmCurrentAudioSource.clip = audioClipInfo.clip;

        // Fades from the source's present volume, which is 0 after a finished fade-out or partial
        // after an interrupted one, up to bgmNextVolume.
        fadeInCoroutine = FadeInCoroutine(bgmCurrentAudioSource, bgmTimeToFade
            , bgmCurrentAudioSource.volume, bgmNextVolume, delayRate);
        StartCoroutine(fadeInCoroutine);
    }

    /// <summary>
    /// 再生中BGMを停止。
    /// </summary>
    public void StopBGM()
    {
        // ここで停止していないと、なかなか終わらない。
        if(bgmCurrentAudioSource != null)
        {
            // 停止。
            fadeOutCoroutine = FadeOutCoroutine(bgmCurrentAudioSource
                , bgmTimeToFade, bgmCurrentAudioSource.volume, 0f);
            // bgmCurrentAudioSource is left pointing at the fading source until PlayBGM switches
            // it.
            StartCoroutine(fadeOutCoroutine);
        }
    }

    /// <summary>
    /// BGMを停止。即時。
    /// </summary>
    public void StopBGMImmediately()
    {
        StopFadeIn();
        StopFadeOut();

        // Volumes are left as they were, so a later PlayBGM fades element 0 in from that level
        // rather than from 0.
        foreach(AudioSource source in bgmAudioSourceArray)
        {
            source.Stop();
        }

        bgmCurrentAudioSource = null;
    }

    /// <summary>
    /// フェードインのコルーチン
    /// </summary>
    IEnumerator FadeInCoroutine(AudioSource bgm, float timeToFade, float fromVolume, float toVolume, float delay)
    {
        // The delay follows scaled time, while the fade below uses Time.unscaledTime and keeps
        // running when Time.timeScale is 0.
        if(delay > 0.0f)
        {
            yield return new WaitForSeconds(delay);
         }

        float startTime = Time.unscaledTime;

        // Play starts the clip from the beginning once the delay is over.
        bgm.Play();
        while (true)
        {
            float spentTime = Time.unscaledTime - startTime;
            // With timeToFade 1, from 0 to 1: at 0.25 s the volume is 0.25, at 0.5 s it is 0.5,
            // and past 1 s it is set exactly to toVolume.
            if (spentTime > timeToFade)
            {
                bgm.volume = toVolume;
                fadeInCoroutine = null;
                yield break;
            }

            // 現在の音量を計算。
            float rate = spentTime / timeToFade;
            float vol = Mathf.Lerp(fromVolume, toVolume, rate);

            // 現在の音量をセット。
            bgm.volume = vol;

            yield return null;
        }
    }

    /// <summary>
    /// フェードアウトのコルーチン
    /// </summary>
    IEnumerator FadeOutCoroutine(AudioSource bgm, float timeToFade, float fromVolume, float toVolume)
    {
        float startTime = Time.unscaledTime;

        while (true)
        {
            float spentTime = Time.unscaledTime - startTime;

            //進捗度合い
            if (spentTime > timeToFade)
            {
                bgm.volume = toVolume;
                // The source is stopped only after its volume reaches the target, so an
                // interrupted fade-out leaves it playing at its partial volume.
                bgm.Stop();
                fadeOutCoroutine = null;
                yield break;
            }

            // 現在の音量を計算。
            float rate = spentTime / timeToFade;
            float vol = Mathf.Lerp(fromVolume, toVolume, rate);

            // 現在の音量をセット。
            bgm.volume = vol;

            yield return null;
        }
    }

    /// <summary>
    /// フェードインを中断。
    /// </summary>
    void StopFadeIn()
    {
        if (fadeInCoroutine != null)
        {
            StopCoroutine(fadeInCoroutine);
        }
        fadeInCoroutine = null;
    }

    /// <summary>
    /// フェードアウトを中断。
    /// </summary>
    void StopFadeOut()
    {
        if (fadeOutCoroutine != null)
        {
            StopCoroutine(fadeOutCoroutine);
        }
        fadeOutCoroutine = null;
    }
}
