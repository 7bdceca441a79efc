/*
 * Runs a timed tutorial scene. Awake turns off the 2D camera, sets a deadline ChangeTime seconds
 * ahead, starts the BGM (after an optional delay) and hooks SkilBtn to leave the scene once a
 * short grace period has passed. The timeout in Update, the button and EndBattleTurtorise all go
 * through CallBackToHome, which acts once. It either deletes this scene and fires the stored
 * callback, or loads NextScene and hands the callback to that scene's own controller.
 * SetEndCallBack should be called before any exit so the scene name and callback are known.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class BattleTurtoise_SceneControl : MonoBehaviour
{
    //=============================================================================================
    //  教學場景 - 黑色場景時間
    //=============================================================================================
    private float mTime;                        //結束時間
    /// <summary>
    /// Passed to DeleteSceneObj on exit; stays empty until SetEndCallBack is called.
    /// </summary>
    private string mSceneName = string.Empty;   //場景名稱

    //可以給戰鬥使用的
    public GameObject SkilBtn;//技能按鈕

    /// <summary>
    /// Read only in Awake, so later changes have no effect. Example: Awake at Time.time 10 with 30
    /// → Update exits at 40.
    /// </summary>
    public float ChangeTime = 30.0f;            //變更時間
    /// <summary>
    /// Makes CallBackToHome run once even if the timeout and the button both fire.
    /// </summary>
    private bool mIsBack = false;               //是否返回教學選取小畫面
    private System.Action mCallBack = null;     //結束時傳出來的trigger

    //新的
    public string NextScene = string.Empty;     //直接轉成新場景

    public string SceneBGM = string.Empty;      //播音樂

    //給音樂團隊留的Update時間
    public float DelayBGMTime = 0.0f;

    //Is lock back to home in warning time
    private float mDelayTime = 1.0f;            //教學button最低退出預警時間
    /// <summary>
    /// Absolute time before which SkilBtn clicks are ignored. Example: Awake at 10 with mDelayTime
    /// 1 → clicks count after 11.
    /// </summary>
    private float mNowTime = 0.0f;              //快速退出時間預警時間

    /// <summary>
    /// Also called by a previous scene on this one, with NextScene as the name and a callback that
    /// forwards to its own.
    /// </summary>
    public void SetEndCallBack(Action iCallBack, string iSceneName)
    {
        mCallBack = iCallBack;

        mSceneName = iSceneName;
    }

    void Awake()
    {
        //無法點擊場景
        Singleton<CameraModule>.Ins.Camera2D.enabled = false;

        mIsBack = false;
        // Deadlines are absolute Time.time values, so Update and the button compare directly
        // against them.
        mTime = Time.time + ChangeTime;

        mNowTime = Time.time + mDelayTime;

        // A DelayBGMTime of 0 or less plays the music at once.
        if (DelayBGMTime > 0.0f)
            StartCoroutine(DelayPlayBGM());
        else
            PlayBGM();

        if (SkilBtn != null)
        {
            //Battle - Button
            SkilBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {
                if (Time.time > mNowTime)
                {
                    //回到主頁
                    CallBackToHome();
                }
                
            };
        }
    }

    IEnumerator DelayPlayBGM()
    {
        yield return new WaitForSeconds(DelayBGMTime);
        PlayBGM();
    }

    void PlayBGM()
    {
        // An empty SceneBGM leaves music untouched; ResumeBGM follows PlayBGM.
        if (!string.IsNullOrEmpty(SceneBGM))
        {
            Singleton<SoundModule>.Ins.PlayBGM(SceneBGM);
            Singleton<SoundModule>.Ins.ResumeBGM();
        }
    }

    void Update()
    {
        // Checked every frame; mIsBack keeps later frames from repeating the exit.
        if (Time.time >= mTime)
        {
            //回到主頁
            CallBackToHome();
            return;
        }
    }

    //=============================================================================================
    //  BottomUI - Battle
    //  右下角戰鬥教學BottomUI專用
    //=============================================================================================
    public void EndBattleTurtorise()
    {
        //回到主頁
        CallBackToHome();
    }

    //=============================================================================================
    //  回到主頁
    //=============================================================================================
    private void CallBackToHome()
    {
        if (mIsBack)
            return;
        mIsBack = true;
        // With no NextScene the callback fires straight away; otherwise the old scene is deleted
        // only after the new one has loaded.
        Singleton<SoundModule>.Ins.PauseBGM();

        //resut => return home
        if (string.IsNullOrEmpty(NextScene))
        {
            Singleton<SceneModule>.Ins.DeleteSceneObj(mSceneName);
            if (mCallBack != null)
                mCallBack();
        }
        else
        {
            Singleton<SceneModule>.Ins.LoadLevel(NextScene, (iGo) =>
            {
                Singleton<SceneModule>.Ins.DeleteSceneObj(mSceneName);

                if (iGo != null)
                {
                    // Only direct children named "camera_root" are checked. The first one with the
                    // component receives a callback that forwards to this one. If none is found,
                    // this code does not call the callback.
                    for (int j = 0; j < iGo.transform.childCount; j++)
                    {
                        if (iGo.transform.GetChild(j).transform.name == "camera_root")
                        {
                            if (iGo.transform.GetChild(j).GetComponent<BattleTurtoise_SceneControl>() != null)
                            {
                                iGo.transform.GetChild(j).GetComponent<BattleTurtoise_SceneControl>().SetEndCallBack(() =>
                                {
                                    if (mCallBack != null)
                                        mCallBack();
                                }, NextScene);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // A null load result fires the callback directly.
                    if (mCallBack != null)
                        mCallBack();
                }

            });
        }
    }
}
