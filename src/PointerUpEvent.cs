/*
 * Runs a single stored callback when a pointer is released over this object without having been
 * dragged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;


public class PointerUpEvent : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    /// <summary>
    /// The empty handler is needed because the EventSystem only sends pointer up to an object that
    /// accepted the pointer down.
    /// </summary>
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {

    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if ((!eventData.dragging) && (m_pointerUpEvent != null))
        {
            m_pointerUpEvent();
        }
    }

    System.Action m_pointerUpEvent;
    /// <summary>
    /// Each call replaces the previous callback, and passing null clears it.
    /// </summary>
    public void SetPointerUpEvent(System.Action iPointerUpEvent)
    {
        this.m_pointerUpEvent = iPointerUpEvent;
    }
}
