/*
 * Turns the current JSONTake into AMTween actions on story objects that StoryPlayModule has
 * loaded, and counts the actions it started. Each action's oncomplete lowers the count. At zero,
 * StoryPlayModule.TweenListPlayOver is told the take is over. A missing take, or one whose targets
 * are all missing, reports over at once. The dialog and black-panel tweens are kept so their text
 * can be replaced and replayed in place. SetJsonTake must come before CreateAMTweenOnGameObj, and
 * OnDestroySetting calls AMTween.Stop and clears every field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 把劇情的 JSONTake 解析成物件上的 AMTween 動作，交給 StoryPlayModule 播放
/// </summary>
public class ParseTakeModule : DataModuleBase
{
    private JSONTake m_jsonTake;

    /// <summary>
    /// 還沒結束的動作數量，歸零時通知 StoryPlayModule 這段劇情播完
    /// </summary>
    private int m_playingTweenCount;

    private AMTween m_dialogTween;
    private AMTween m_blackPanelTween;

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
        OnDestroySetting();
    }

    public void SetJsonTake(JSONTake iJsonTake)
    {
        m_jsonTake = iJsonTake;
    }

    /// <summary>
    /// 劇情的第一個Take：資源載入完成後建立動作並開始播放
    /// </summary>
    public void InitialJsonTake()
    {
        // The static hook stays set across takes until OnDestroySetting clears it, so only the
        // first take needs to set it.
        AMTween.onTargetCountReached = Singleton<StoryPlayModule>.Ins.OnAutoPushStoryBlock;
        CreateAMTweenOnGameObj();
    }

    /// <summary>
    /// 依目前的Take在各物件上建立動作並開始播放
    /// </summary>
    public void CreateAMTweenOnGameObj()
    {
        StoryPlayModule _storyPlayModule = Singleton<StoryPlayModule>.Ins;
        // Reset per take so counts and kept tweens from the previous take do not carry over.
        m_playingTweenCount = 0;
        m_dialogTween = null;
        m_blackPanelTween = null;

        if (m_jsonTake == null || m_jsonTake.actions == null)
        {
            _storyPlayModule.TweenListPlayOver();
            return;
        }

        foreach (JSONTake.Action _action in m_jsonTake.actions)
        {
            GameObject _target;
            // Actions whose object is missing are skipped and not counted, so they cannot hold the
            // take open.
            if (!_storyPlayModule.GetGO(_action.go, out _target))
            {
                Debug.LogError("劇情找不到物件 ID : " + _action.go);
                continue;
            }

            Hashtable _actionTable = new Hashtable();
            _actionTable["delay"] = _action.delay;
            _actionTable["time"] = _action.time;
            _actionTable["count"] = _action.count;
            _actionTable["close_dialogue"] = _action.close_dialogue;
            _actionTable["story_block"] = _action.story_block;
            // A false disable makes SetTextContent activate the dialog or black-panel target.
            _actionTable["disable"] = false;
            _actionTable["content"] = _action.content;
            // Every tween reports back here, which is what drives the playing count to zero.
            _actionTable["oncomplete"] = new Action(OnTweenComplete);

            AMTween _tween;
            switch (_action.method)
            {
                case "dialog":
                    _actionTable["DialogRootObj"] = _target;
                    _tween = LaunchTextTween(_target, _actionTable);
                    // If a take has several dialog actions, only the last one is kept for
                    // RestDialogMessage.
                    m_dialogTween = _tween;
                    _storyPlayModule.SetDialogHash(_actionTable);
                    break;
                case "blackpanel":
                    _tween = LaunchTextTween(_target, _actionTable);
                    m_blackPanelTween = _tween;
                    _storyPlayModule.SetDialogHash(_actionTable);
                    break;
                case "audio":
                    AudioClip _clip;
                    // The clip is attached to an AudioSource on the target, adding one if needed;
                    // without a clip the tween is still launched.
                    if (_storyPlayModule.GetAudioClip(_action.go, out _clip))
                    {
                        AudioSource _source = _target.GetComponent<AudioSource>();
                        if (_source == null)
                        {
                            _source = _target.AddComponent<AudioSource>();
                        }
                        _source.clip = _clip;
                    }
                    _tween = AMTween.Launch(_target, _actionTable);
                    break;
                default:
                    _tween = AMTween.Launch(_target, _actionTable);
                    break;
            }

            m_playingTweenCount++;
            if (_storyPlayModule.IsUseClickPushStory())
            {
                // In click-to-advance mode each action's table and tween are cached with
                // StoryPlayModule.
                _storyPlayModule.OnCacheStoryBlockSetting(_actionTable, _tween);
            }
        }

        // When every action was skipped, nothing would ever complete, so the take is ended
        // immediately.
        if (m_playingTweenCount == 0)
        {
            _storyPlayModule.TweenListPlayOver();
            return;
        }
        _storyPlayModule.StartPlayStroy();
    }

    private AMTween LaunchTextTween(GameObject iTarget, Hashtable iActionTable)
    {
        // Text is filled in before the launch so the tween shows the new content.
        SetTextContent(iTarget, iActionTable);
        return AMTween.Launch(iTarget, iActionTable);
    }

    private void SetTextContent(GameObject iTarget, Hashtable iActionTable)
    {
        Text _text = iTarget.GetComponentInChildren<Text>();
        if (_text != null && iActionTable["content"] != null)
        {
            _text.text = iActionTable["content"].ToString();
        }
        // Only a bool value toggles the target; true hides it.
        if (iActionTable["disable"] is bool)
        {
            iTarget.SetActive(!(bool)iActionTable["disable"]);
        }
    }

    private void OnTweenComplete()
    {
        // Example: three launched tweens give a count of 3; the third completion brings it to 0
        // and ends the take.
        m_playingTweenCount--;
        if (m_playingTweenCount == 0)
        {
            Singleton<StoryPlayModule>.Ins.TweenListPlayOver();
        }
    }

    /// <summary>
    /// 動態對話：以新的內容重新播放對話框
    /// </summary>
    public void RestDialogMessage(Hashtable iDialogHash)
    {
        m_dialogTween = RestTextTween(m_dialogTween, iDialogHash);
    }

    /// <summary>
    /// 教學：以新的內容重新播放黑幕文字
    /// </summary>
    public void RestBlackPanelMessage(Hashtable iDialogHash)
    {
        m_blackPanelTween = RestTextTween(m_blackPanelTween, iDialogHash);
    }

    private AMTween RestTextTween(AMTween iOldTween, Hashtable iDialogHash)
    {
        // A take without a dialog or black panel has nothing to replay; the null return keeps the
        // stored field null.
        if (iOldTween == null)
        {
            return null;
        }
        GameObject _target = iOldTween.gameObject;
        // The old tween is disposed before a new one is launched on the same object.
        iOldTween.Dispose();

        // The replayed text becomes the only awaited action, so its completion ends the take.
        m_playingTweenCount = 1;
        iDialogHash["oncomplete"] = new Action(OnTweenComplete);
        AMTween _tween = LaunchTextTween(_target, iDialogHash);
        _tween.AwakeGameObj();
        return _tween;
    }

    /// <summary>
    /// 劇情結束：停止所有動作並清除解析資料
    /// </summary>
    public void OnDestroySetting()
    {
        AMTween.Stop();
        // Clearing the static hook stops later tweens from calling into StoryPlayModule after the
        // story ends.
        AMTween.onTargetCountReached = null;
        m_jsonTake = null;
        m_playingTweenCount = 0;
        m_dialogTween = null;
        m_blackPanelTween = null;
    }
}
