/*
 * Plays background music, sound effects and voice lines through three AudioSources that Start adds
 * to this GameObject, each routed to its own group of a mixer loaded by name. Each play method
 * loads its clip asynchronously through AssetCreatorModule and plays it in the load callback, so
 * playback starts when loading finishes, not at call time. Initialization is reported complete
 * only after the mixer groups are found. A BGM change cross-fades by fading out and destroying the
 * old AudioSource while a newly added one fades in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// 音樂模組
/// </summary>
public sealed class SoundModule : DataModuleBase
{
    public static SoundModule Ins { get { return Singleton<SoundModule>.Ins; } }
    /// <summary>
    /// BGM的Audio Source
    /// </summary>
    AudioSource BGM_AudioSource;

    /// <summary>
    /// 音效的Audio Source
    /// </summary>
    AudioSource SoundEffect_AudioSource;

    /// <summary>
    /// 語音的Audio Source
    /// </summary>
    AudioSource Voice_AudioSource;

    //音效的混音器
    AudioMixerGroup SEMixerGroup;
    //BGM的混音器
    AudioMixerGroup BGMMixerGroup;
    //語音的混音器
    AudioMixerGroup VoiceMixerGroup;


    /// <summary>
    /// 最近播放音效的時間
    /// </summary>
    float m_lastPlaySE_Time;

    /// <summary>
    /// 最近播放音效的檔名
    /// </summary>
    string m_lastSE_AssetID = string.Empty;

    /// <summary>
    /// 播放角色互動語音若有結束時，要做什麼事的CallBack
    /// </summary>
    Action m_playInteractiveVoice_CallBack;

    #region 初始化

    /// <summary>
    /// Sources are added here, so SE_State and BGM_State return false until Start has run.
    /// </summary>
    void Start()
    {
        //創建第一個AuerSource
        BGM_AudioSource = gameObject.AddComponent<AudioSource>();
        BGM_AudioSource.loop = true;

        //創建音效的AuerSource
        SoundEffect_AudioSource = gameObject.AddComponent<AudioSource>();
        SoundEffect_AudioSource.loop = false;

        //創建語音的AuerSource
        Voice_AudioSource = gameObject.AddComponent<AudioSource>();
        Voice_AudioSource.loop = false;


        //載入混音器。有在Inspector去指定好Mixer所要輸出的AudioMixerGroup
        Singleton<AssetCreatorModule>.Ins.LoadSound("SEAudioMixer", (iObj) =>
            {
                // FindMatchingGroups returns every group whose path matches and the first match is
                // taken; a mixer with no matching group throws here and the completion callback is
                // never reached.
                SEMixerGroup = ((AudioMixer)iObj).FindMatchingGroups("SE")[0];
                BGMMixerGroup = ((AudioMixer)iObj).FindMatchingGroups("BGM")[0];
                VoiceMixerGroup = ((AudioMixer)iObj).FindMatchingGroups("Voice")[0];

                // Signalled from inside the load callback, after all three groups are set.
                if (InitComplete_OutCallBack != null)
                {
                    InitComplete_OutCallBack();
                }
            });
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {

    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {

    }
    #endregion


    #region Se
    /// <summary>
    /// 播放SE，自動使用「SoundEffect」這個AudioSource
    /// </summary>
    /// <param name="iAssetID">檔名</param>
    /// <param name="iForShowLog">除錯Log用的</param>
    public void PlaySE(string iAssetID, string iForShowLog = "")
    {
        PlaySE(iAssetID, SoundEffect_AudioSource, iForShowLog);
    }

    /// <summary>
    /// 播放SE
    /// </summary>
    /// <param name="iAssetID">檔名</param>
    /// <param name="iForShowLog">除錯Log用的</param>
    public void PlaySE(string iAssetID, AudioSource audiosource, string iForShowLog = "")
    {
        Debug.LogWarning("播放SE，檔名：" + iAssetID + ",   " + iForShowLog);

        Singleton<AssetCreatorModule>.Ins.LoadSound(iAssetID, (iObj) =>
        {
            //放在一起的話，會變成audiosource.outputAudioMixerGroup = SEMixerGroup;   會查表，會花而外時間
            if (audiosource.outputAudioMixerGroup == null ||
                audiosource.outputAudioMixerGroup != SEMixerGroup)
            {
                audiosource.outputAudioMixerGroup = SEMixerGroup;
            }

            // Repeat suppression: the same asset within 0.15 s of the last played SE is dropped,
            // and a dropped call does not reset the timer. Example: plays at t=1.00, the same ID
            // at 1.10 is dropped (0.10 s), and at 1.20 it plays (0.20 s since 1.00); a different
            // ID always plays. Time is taken when the load callback runs.
            if (Time.time - m_lastPlaySE_Time < 0.15f &&
                m_lastSE_AssetID == iAssetID)
            {
            }
            else
            {
                // PlayOneShot layers clips on the source, so overlapping effects do not cut each
                // other off.
                audiosource.PlayOneShot((AudioClip)iObj);
                m_lastPlaySE_Time = Time.time;
                m_lastSE_AssetID = iAssetID;
            }
        });
    }
    #endregion

    #region Voice

    /// <summary>
    ///播放其它語音，自動使用「Voice_AudioSource這個AudioSource」
    /// </summary>
    public void PlayVoice(string iAssetID, string iForShowLog = "")
    {
        PlayVoice(iAssetID, Voice_AudioSource, iForShowLog);
    }

    /// <summary>
    /// 播放其它語音
    /// </summary>
    public void PlayVoice(string iAssetID, AudioSource audiosource, string iForShowLog = "")
    {
        Debug.LogWarning("播放Voice，檔名：" + iAssetID + ",   " + iForShowLog);

        Singleton<AssetCreatorModule>.Ins.LoadSound(iAssetID, (iObj) =>
        {
            if (audiosource.outputAudioMixerGroup == null ||
                audiosource.outputAudioMixerGroup != VoiceMixerGroup)
            {
                audiosource.outputAudioMixerGroup = VoiceMixerGroup;
            }
            // Voice uses PlayOneShot as well, without the repeat suppression that SE gets.
            audiosource.PlayOneShot((AudioClip)iObj);
        });
    }

    /// <summary>
    /// 播放角色互動語音
    /// </summary>
    public void PlayInteractiveVoice(string iAssetID, Action iPlayInteractiveVoice_CallBack = null)
    {
        PlayInteractiveVoice(iAssetID, Voice_AudioSource, iPlayInteractiveVoice_CallBack);
    }

    /// <summary>
    /// 播放角色互動語音
    /// </summary>
    public void PlayInteractiveVoice(string iAssetID, AudioSource audiosource, Action iPlayInteractiveVoice_CallBack = null)
    {
        Debug.LogWarning("播放角色互動語音Voice，檔名：" + iAssetID);

        Singleton<AssetCreatorModule>.Ins.LoadSound(iAssetID, (iObj) =>
        {
            if (audiosource.outputAudioMixerGroup == null ||
                audiosource.outputAudioMixerGroup != VoiceMixerGroup)
            {
                audiosource.outputAudioMixerGroup = VoiceMixerGroup;
            }
            // Setting clip and calling Play replaces whatever clip the source was playing through
            // Play, unlike PlayOneShot; the clip length is also needed for the end timer below.
            audiosource.clip = (AudioClip)iObj;
            audiosource.Play();

            // Only one end callback is kept: a new interactive voice overwrites it and cancels the
            // pending timer, so the earlier line's callback never runs. The timer fires
            // clip.length seconds later, e.g. 2.5 s for a 2.5 s clip.
            m_playInteractiveVoice_CallBack = iPlayInteractiveVoice_CallBack;
            CancelInvoke("PlayInteractiveVoice_CallBackInvoke");
            Invoke("PlayInteractiveVoice_CallBackInvoke", audiosource.clip.length);
        });
    }

    /// <summary>
    /// PlayInteractiveVoice時的播放結束
    /// </summary>
    void PlayInteractiveVoice_CallBackInvoke()
    {
        if (m_playInteractiveVoice_CallBack != null)
        {
            m_playInteractiveVoice_CallBack();
        }
    }
    #endregion

    #region BGM
    /// <summary>
    /// 播放BGM
    /// </summary>
    public void PlayBGM(string iAssetID)
    {
        Debug.LogWarning("播放BGM，檔名：" + iAssetID);

        //若與原播放的BGM相同，則等於繼續播放即可
        if (BGM_AudioSource != null && BGM_AudioSource.clip != null &&
            BGM_AudioSource.clip.name.ToLower() == iAssetID.ToLower())
        {
            // Same name ignoring case: a stopped or paused track is faded back in rather than
            // reloaded, and a track already playing is left alone.
            if (BGM_AudioSource.isPlaying == false)
            {
                ResumeBGM();
            }
            return;
        }


        Singleton<AssetCreatorModule>.Ins.LoadSound(iAssetID, (iObj) =>
        {
            //放在一起的話，會變成audiosource.outputAudioMixerGroup = SEMixerGroup;   會查表，會花而外時間
            if (BGM_AudioSource.outputAudioMixerGroup == null ||
                BGM_AudioSource.outputAudioMixerGroup != BGMMixerGroup)
            {
                BGM_AudioSource.outputAudioMixerGroup = BGMMixerGroup;
            }

            //若是第一次進遊戲的首播，是沒有檔名的
            if (BGM_AudioSource.clip == null)
            {
                BGM_AudioSource.clip = (AudioClip)iObj;
                // Fades in from 0 in steps of 0.02 every 0.1 s, about 50 steps or 5 s.
                StartCoroutine(SmoothPlayBGM(0.02f));
            }
            else
            {
                //新舊clip名稱相同，代表同樣的BGM，那就不用重新創一次
                if (BGM_AudioSource.clip.name == iAssetID)
                {
                    return;
                }

                //將舊有的BGM慢慢淡出，BGM換下一首之間不會這麼停頓
                StartCoroutine(SmoothStopBGM(BGM_AudioSource, 0.05f));

                //原始的AudioSource是否是開啟的 
                bool source_is_enable = BGM_AudioSource.enabled;

                //若有正在撥放的BGM，要換下一個BGM，就必須要將原有的AudioSource Destroy掉，重新建一個，只是暫停不能播放下一個，因為顯示有問題!!
                BGM_AudioSource = gameObject.AddComponent<AudioSource>();
                BGM_AudioSource.loop = true;                                   //這個要放在BGM_AudioSource.clip = (AudioClip)iObj;  前面，否則撥放到一半會有聲音突然終止的問題
                // The new source gets the mixer group and the enabled switch of the old one, so a
                // BGM switched off by Set_BGM_State stays off across track changes.
                BGM_AudioSource.outputAudioMixerGroup = BGMMixerGroup;
                BGM_AudioSource.enabled = source_is_enable;
                BGM_AudioSource.clip = (AudioClip)iObj;
                // Slower fade-in of 0.01 per 0.1 s, about 10 s, while the old source fades out
                // over about 2 s.
                StartCoroutine(SmoothPlayBGM(0.01f));
            }
        });
    }

    /// <summary>
    /// Takes the source as a parameter because PlayBGM reassigns BGM_AudioSource right after
    /// starting this coroutine, which keeps fading the old component. Volume falls from 1 by iSpeed
    /// every 0.1 s, so 0.05 gives 20 steps, then the component is stopped and destroyed.
    /// </summary>
    IEnumerator SmoothStopBGM(AudioSource iAudioSource,float iSpeed)
    {
        float valu = 1;
        while (valu >0)
        {
            if (valu < 0)
            {
                valu = 0;
            }
            iAudioSource.volume = valu;
            yield return new WaitForSeconds(0.1f);

            valu -= iSpeed;
        }

        iAudioSource.Stop();
        iAudioSource.clip = null;
        Destroy(iAudioSource);
        iAudioSource = null;
    }

    /// <summary>
    /// 馬上停止，播放BGM
    /// </summary>
    public void StopBGM()
    {
        Debug.LogWarning("馬上停止播放BGM");

        //將原有的BGM stop
        BGM_AudioSource.Stop();

        //將目前的clip設定為不播放任何音樂的狀態, 下次再進來 PlayBGM() 時才不會有問題
        BGM_AudioSource.clip = null;
    }

    /// <summary>
    /// 暫停播放BGM
    /// </summary>
    public void PauseBGM()
    {
        Debug.LogWarning("暫停播放BGM");
        // Pause keeps the clip, so a later PlayBGM with the same name takes the resume path.
        BGM_AudioSource.Pause();
    }

    /// <summary>
    /// 繼續播放BGM
    /// </summary>
    public void ResumeBGM()
    {
        Debug.LogWarning("繼續播放BGM");
        // Resumes with the 0.02 fade-in, starting again at volume 0.
        StartCoroutine(SmoothPlayBGM(0.02f));
    }

    /// <summary>
    /// Reads the current BGM_AudioSource field at every step and calls Play before setting the
    /// first volume, so playback begins at volume 0 and rises.
    /// </summary>
    IEnumerator SmoothPlayBGM(float iSpeed)
    {
        float valu = 0;

        BGM_AudioSource.Play();

        while (valu < 1)
        {
            BGM_AudioSource.volume = valu;
            yield return new WaitForSeconds(0.1f);

            valu += iSpeed;
        }
    }
    #endregion


    #region SE Switch
    /// <summary>
    /// Reports only the SE source, though the setter below also switches voice.
    /// </summary>
    public bool SE_State
    {
        get
        {
            if (SoundEffect_AudioSource == null)
            {
                return false;
            }
            return SoundEffect_AudioSource.enabled;
        }

    }
    /// <summary>
    /// 設定SE與Vioce撥放開關
    /// </summary>
    public void Set_SE_and_Vioce_State(bool iswitch)
    {
        // A disabled AudioSource does not play, so later PlaySE and PlayVoice calls on these
        // sources make no sound.
        SoundEffect_AudioSource.enabled = iswitch;
        Voice_AudioSource.enabled = iswitch;
    }

    public bool BGM_State
    {
        get
        {
            if (BGM_AudioSource == null)
            {
                return false;
            }
            return BGM_AudioSource.enabled;
        }

    }
    /// <summary>
    /// 設定BGM撥放開關
    /// </summary>
    public void Set_BGM_State(bool iswitch)
    {
        // Affects the current source only; PlayBGM copies this flag onto each replacement source.
        BGM_AudioSource.enabled = iswitch;
    }
    #endregion
}
