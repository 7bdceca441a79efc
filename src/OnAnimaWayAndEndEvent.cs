/*
 * Lets code attach the callbacks that animation events fire through OnAnimaWay and OnAnimaEnd.
 * Each setter replaces the earlier action, and an event with no action set does nothing.
 */
using System;
using UnityEngine;

/// <summary>
/// 動畫事件：動畫途中(OnAnimaWay)與播完(OnAnimaEnd)時執行指定的事件
/// </summary>
public class OnAnimaWayAndEndEvent : MonoBehaviour
{
    private Action m_animaWayEvent;
    private Action m_animaPlayOverEvent;

    public void SetAnimaWayEvent(Action iAction)
    {
        m_animaWayEvent = iAction;
    }

    public void SetAnimaPlayOverEvent(Action iAction)
    {
        m_animaPlayOverEvent = iAction;
    }

    /// <summary>動畫事件：動畫途中</summary>
    public void OnAnimaWay()
    {
        if (m_animaWayEvent != null)
        {
            m_animaWayEvent();
        }
    }

    /// <summary>動畫事件：動畫播完</summary>
    public void OnAnimaEnd()
    {
        if (m_animaPlayOverEvent != null)
        {
            m_animaPlayOverEvent();
        }
    }
}
