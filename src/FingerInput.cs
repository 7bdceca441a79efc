/*
 * Turns single-touch screen input into gesture callbacks. A quick touch that travels far enough
 * becomes a slide, a touch kept down past StandardTime becomes a hold, and lifting the finger
 * cancels. Nothing runs until InitFingerInputEvent supplies the event table, the hold length and
 * an optional slide callback. Each frame, Update sends the touch through TouchCtrl and then
 * advances the press and hold timers. Every event goes through CallEvent, which runs the callbacks
 * and then, for ending events, resets the shared timers and flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FingerInput : MonoBehaviour 
{
    private bool isTouchStart = false;
    private Vector2 StartPosition = Vector2.zero;
    private Vector2 NowPosition = Vector2.zero;

    private bool isStartHold = false;
    /// <summary>
    /// Seconds of holding needed before T_HoldDone fires. InitFingerInputEvent overwrites this
    /// value, and its default argument is 0.
    /// </summary>
    private float NeedHoldTime = 3f;
    /// <summary>
    /// TouchHoldTime counts seconds since Began, and KeepHoldTime counts seconds since the hold
    /// branch first ran. Both advance only after TouchCtrl has handled the frame.
    /// </summary>
    private float TouchHoldTime = 0;
    private float KeepHoldTime = 0;

    private bool InieDone = false;
    /// <summary>
    /// A touch becomes a hold once TouchHoldTime reaches StandardTime, and a slide needs
    /// StandardDistance in screen pixels before then. With the defaults, a swipe must cover 90
    /// pixels within 0.3 seconds.
    /// </summary>
    public float StandardTime = 0.3f;
    public float StandardDistance = 90f;

    /// <summary>
    /// Details of the latest slide, written just before T_Slide is raised so that its handlers can
    /// read them.
    /// </summary>
    public float thisTime = 0;
    public float thisDis = 0;
    public SlideDirection thisDirection;

    private Dictionary<TouchType, Action> TouchType2Event = new Dictionary<TouchType, Action>();
    private Action<SlideDirection> SlideEvent;

    // Update is called once per frame
    void Update()
    {
        if(InieDone == false)
        {
            return;
        }

        TouchCtrl();

        if (isTouchStart)
        {
            TouchHoldTime += Time.deltaTime;
        }

        if (isStartHold)
        {
            KeepHoldTime += Time.deltaTime;
        }
    }

    void TouchCtrl()
    {
        // The hold test comes first and ignores the touch count. Once a press passes StandardTime,
        // the single-finger phases, Ended included, are no longer handled, and the release reaches
        // the cancel branch below instead.
        if (Input.touchCount > 0 && TouchHoldTime >= StandardTime)
        {
            HoldFinger();
        }
        else if (Input.touchCount == 1)
        {
            TouchOneFinger(Input.GetTouch(0).phase);

        }
        else if (isStartHold && Input.touchCount == 0)
        {
            CallEvent(TouchType.T_Cancel);
        }
    }

    void HoldFinger()
    {
        isStartHold = true;
        // T_Holding fires on every frame of the hold, and ClearData leaves it alone, so the timers
        // keep running until T_HoldDone or a cancel.
        CallEvent(TouchType.T_Holding);
        if (KeepHoldTime > NeedHoldTime)
        {
            CallEvent(TouchType.T_HoldDone);
        }
    }

    void TouchOneFinger(TouchPhase phase)
    {
        switch (phase)
        {
            case TouchPhase.Began:
                isTouchStart = true;
                StartPosition = Input.GetTouch(0).position;
                NowPosition = Input.GetTouch(0).position;
                CallEvent(TouchType.T_Began);
                break;
            case TouchPhase.Moved:
                NowPosition = Input.GetTouch(0).position;
                CheckSlideDistance();
                break;
            case TouchPhase.Ended:
                CallEvent(TouchType.T_Cancel);
                break;
        }
    }

    void TouchTwoFinger()
    {
        if (isTouchStart == false)
            return;

        CallEvent(TouchType.T_TwoFinger);
    }

    void CheckSlideDistance() 
    {
        // A move with no Began seen, or one after a slide has already cleared the flag, raises no
        // further slide.
        if (isTouchStart == false)
            return;

        // Example: start (100,100) and now (160,170) give about 92.2, which is past the default
        // 90, so a slide is raised and reported as UP.
        float distance = Vector2.Distance(StartPosition, NowPosition);
        if (distance >= StandardDistance)
        {
            thisTime = TouchHoldTime;
            thisDis = distance;
            thisDirection = CheckSlideDirection();
            CallEvent(TouchType.T_Slide);
        }
    }

    SlideDirection CheckSlideDirection()
    {
        Vector2 Tmp = (NowPosition - StartPosition);
        // The axis with the larger movement decides the direction. Equal magnitudes fall to the
        // vertical branch, so zero movement reports DOWN.
        if (Mathf.Abs(Tmp.x) > Mathf.Abs(Tmp.y))
        {
            if (Tmp.x > 0)
            {
                return SlideDirection.RIGHT;
            }
            else
            {
                return SlideDirection.LEFT;
            }
        }
        else
        {
            if (Tmp.y > 0)
            {
                return SlideDirection.UP;
            }
            else
            {
                return SlideDirection.DOWN;
            }
        }


    }

    public void InitFingerInputEvent(Dictionary<TouchType, Action> events, float ineedHoldTime = 0, Action<SlideDirection> slideEvent = null)
    {
        // The caller's dictionary is kept by reference, not copied, so later changes to it take
        // effect here.
        TouchType2Event = events;
        NeedHoldTime = ineedHoldTime;
        SlideEvent = slideEvent;
        if (TouchType2Event.ContainsKey(TouchType.T_HoldDone) || TouchType2Event.ContainsKey(TouchType.T_Holding))
        {
            if (ineedHoldTime == 0)
                Debug.LogError("Need Send HoldTime To FingerInputSystem");
        }

        InieDone = true;

    }

    /// <summary>
    /// The slide callback runs before the table entry, and both run before ClearData, so handlers
    /// still see the recorded slide values and the running timers.
    /// </summary>
    void CallEvent(TouchType touchType)
    {

        if (SlideEvent != null && touchType == TouchType.T_Slide)
        {
            SlideEvent(CheckSlideDirection());
        }

        if (TouchType2Event.ContainsKey(touchType))
        {
            TouchType2Event[touchType]();

        }

        ClearData(touchType);
    }

    void ClearData(TouchType touchType)
    {

        // Only ending events reset the state. T_Began and T_Holding leave the press in progress.
        switch (touchType)
        {
            case TouchType.T_HoldDone:
            case TouchType.T_Slide:
            case TouchType.T_TwoFinger:
            case TouchType.T_Cancel:

                isTouchStart = false;
                TouchHoldTime = 0f;

                isStartHold = false;
                KeepHoldTime = 0f;
                break;
        }
    }

    public void DestroyObj() {
        // Removes only this component, not its GameObject.
        Destroy(this);
    }
}
