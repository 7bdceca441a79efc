/*
 * Holds a single callback that the animation event OnPlayOver runs; SetPlayOverEvent replaces any
 * earlier one.
 */
using System;
using UnityEngine;

/// <summary>
/// 合成動畫的動畫事件：播完(OnPlayOver)後執行指定的事件
/// </summary>
public class AnimaEvent_Compose : MonoBehaviour
{
    private Action m_playOverEvent;

    public void SetPlayOverEvent(Action iAction)
    {
        m_playOverEvent = iAction;
    }

    /// <summary>動畫事件：合成動畫播完，事件只執行一次</summary>
    public void OnPlayOver()
    {
        Action _playOverEvent = m_playOverEvent;
        // The field is cleared before the call, so a repeated event does nothing, and a callback
        // that sets a new event keeps it.
        m_playOverEvent = null;
        if (_playOverEvent != null)
        {
            _playOverEvent();
        }
    }
}
