/*
 * Detects press-and-hold on a UI element through EventSystem pointer callbacks, and reports the
 * start, repeats and end to callbacks registered with a custom object. Pointer handlers only
 * request a status in m_NextNewStatus; Update applies it through ChangeStatus, which records the
 * press time, fires the start or over callback and stores the new status. Update also promotes a
 * held press to LongPressing after const_longPressDelay seconds, then fires the interval callback
 * once per const_LongPressInterval slot. It tracks fired slots in a Hashtable that each new press
 * resets.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 可以放到GameObject上，用於長按的情境
/// image 或是 tex component設定的 raycast target (勾勾) 務必為true，且不要被遮擋住，要不然不會觸發長按事件
/// </summary>
public class LongPressEvent : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler
{
    public LongPressEvent.eStatus LongPressStatus = LongPressEvent.eStatus.None;

    float m_touchBeginTime = 0f;  // 手指觸碰螢幕的時間 Record the time when the finger first touches the screen

    System.Action<bool, object> m_OnLongPressStart_CallWithCustomObj = null;
    System.Action<bool, object> m_OnLongPressOver_CallWithCustomObj = null;
    System.Action<int, object> m_OnLongPressInterval_CallWithCustomObj = null;
    object m_CustomObj = null;

    private string m_InputID = "-1";
    /// <summary>
    /// Setting InputID also passes it to TeachingModule for this GameObject before storing it.
    /// </summary>
    public string InputID
    {
        set
        {
            TeachingModule.SetTeachingFingerAsset_static(this.gameObject, value);
            this.m_InputID = value;
        }
        get { return this.m_InputID; }
    }
    
    //long press定義
    public float const_longPressDelay = 0.3f; // 長按時間的定義,到達這個時間認定為長按狀態
    //開始長按後的重複呼叫的間隔
    const float const_LongPressInterval = 0.4f; // 每次長按要相隔幾秒

    /// <summary>
    /// Keys are the interval slot numbers already reported during the current press; OnPointerDown
    /// replaces the table, so slots restart at 0 on each press.
    /// </summary>
    System.Collections.Hashtable m_intervalCall_TimesHash = new System.Collections.Hashtable(); // 請注意「HashTable下標指定從零開始」

    /// <summary>
    /// Pending status written by pointer events and applied on the next Update, so callbacks run
    /// inside Update rather than inside the event handlers.
    /// </summary>
    LongPressEvent.eStatus m_NextNewStatus = LongPressEvent.eStatus.None;


    private void Awake()
    {
        Component[] comArray = this.GetComponents<Component>();
        for (int i = 0; i < comArray.Length; i++)
        {
            // Any other component of the same runtime type on this GameObject is logged and
            // destroyed, leaving a single LongPressEvent; the hash code check skips this instance
            // itself.
            if (comArray[i].GetType().ToString() == this.GetType().ToString() && comArray[i].GetHashCode() != this.GetHashCode())
            {
                Debug.LogError("腳本：" + comArray[i].GetType().ToString() + "重複Add");
                Destroy(comArray[i]);
            }
        }
    }

    /// <summary>
    /// 使用可自訂的物件來做為參數來使用
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="iCustomObj">自訂的物件，可以為未知類型</param>
    /// <param name="iOnLongPressStart_CallWithCustomObj">長按開始的call back param1 : 表示自訂的物件參數 param 2 : 表示是否完成了teaching步驟</param>
    /// <param name="iOnLongPressOver_CallWithCustomObj">長按結束的call back param1 : 表示自訂的物件參數</param>
    /// <param name="iOnLongPressInterval_CallWithCustomObj">長按間隔中的call back param1 : 表示第幾次呼叫 ， param2 : 表示自訂的物件參數</param>
    public void SetLongPress_CallWithCustomObj<T>(T iCustomObj, System.Action<bool, T> iOnLongPressStart_CallWithCustomObj, System.Action<bool, T> iOnLongPressOver_CallWithCustomObj, System.Action<int, T> iOnLongPressInterval_CallWithCustomObj = null)
    {
        m_CustomObj = iCustomObj;
        // Utility wraps the typed callbacks into object-taking delegates, so they can be stored
        // alongside the untyped m_CustomObj and invoked without knowing T.
        m_OnLongPressStart_CallWithCustomObj = Utility.ConvertActionToActionObjWithBool(iOnLongPressStart_CallWithCustomObj);
        m_OnLongPressOver_CallWithCustomObj = Utility.ConvertActionToActionObjWithBool(iOnLongPressOver_CallWithCustomObj);
        m_OnLongPressInterval_CallWithCustomObj = Utility.ConvertActionToActionObjWithInt(iOnLongPressInterval_CallWithCustomObj);
    }


    #region - Mouse Event Call -
    public void OnPointerDown(PointerEventData eventData)
    {
        this.m_intervalCall_TimesHash = new System.Collections.Hashtable();
        this.m_NextNewStatus = eStatus.MouseDowned_WaittingForLongPressOccur;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.ClickOverProcess();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.ClickOverProcess();
    }


    //滑鼠結束之後的處理
    void ClickOverProcess()
    {
        // Requests None whenever a press is in progress; Update turns this into the over callback
        // only if LongPressing had been reached.
        if ( this.LongPressStatus != LongPressEvent.eStatus.None || this.m_NextNewStatus != LongPressEvent.eStatus.None )// 並且處在長按狀態
        {
            this.m_NextNewStatus = LongPressEvent.eStatus.None;
        }
    }
    #endregion - Mouse Event Call -


    void Update()
    {
        // Timing starts from the Update that applied the press, because m_touchBeginTime is set in
        // ChangeStatus, not in OnPointerDown.
        if (this.LongPressStatus == LongPressEvent.eStatus.MouseDowned_WaittingForLongPressOccur
        &&
        Time.time - this.m_touchBeginTime > this.const_longPressDelay)
        {
            this.m_NextNewStatus = LongPressEvent.eStatus.LongPressing;
        }


        // Applying the pending status after the timeout check lets the promotion to LongPressing
        // take effect in the same frame.
        if (this.m_NextNewStatus != this.LongPressStatus)
        {
            this.ChangeStatus(this.m_NextNewStatus);
        }



        if (this.LongPressStatus == LongPressEvent.eStatus.MouseDowned_WaittingForLongPressOccur
            || this.LongPressStatus == LongPressEvent.eStatus.LongPressing)
        {
            // diffTime stays negative until the delay has passed, so slot i is below 0 and nothing
            // fires while waiting. With a delay of 0.3 and an interval of 0.4, slot 0 fires as
            // soon as the press is promoted, just after 0.3 seconds; slot 1 fires at 0.7 and slot
            // 2 at 1.1.
            float diffTime = Time.time - (this.m_touchBeginTime + this.const_longPressDelay);

            int i = Mathf.FloorToInt(diffTime / LongPressEvent.const_LongPressInterval);
            // A slot spans many frames, and the Hashtable entry makes its callback fire only once;
            // Hashtable returns null for a missing key.
            if (i >= 0
                && this.m_intervalCall_TimesHash[i] == null
                )
            {
                this.m_intervalCall_TimesHash.Add(i, 0);

                if (this.m_OnLongPressInterval_CallWithCustomObj != null)
                {
                    this.m_OnLongPressInterval_CallWithCustomObj(i, this.m_CustomObj);
                }
            }
        }
    }


    void OnDisable()
    {
        this.ClickOverProcess();

        // Setting the status directly bypasses ChangeStatus, so disabling mid-press fires no over
        // callback, and with the pending status also None, Update does nothing afterwards.
        this.LongPressStatus = LongPressEvent.eStatus.None;
    }

    #region - 狀態流程處理 -
    // Change State
    private void ChangeStatus(LongPressEvent.eStatus iNewStatus)
    {
        if (this.LongPressStatus == iNewStatus)
        {
            Debug.LogError("重複轉換到同一個狀態");
        }

        switch (iNewStatus)
        {
            case LongPressEvent.eStatus.MouseDowned_WaittingForLongPressOccur:
                if (this.LongPressStatus != LongPressEvent.eStatus.None)
                {
                    Debug.LogWarning("狀態轉換 只能" + LongPressEvent.eStatus.None.ToString() + " To " + LongPressEvent.eStatus.MouseDowned_WaittingForLongPressOccur.ToString());
                }
                this.m_touchBeginTime = Time.time;

                break;
            case LongPressEvent.eStatus.None:
                // Releasing before the delay ends is a plain tap and fires nothing; only leaving
                // LongPressing calls the over callback, with false as its flag.
                this.m_touchBeginTime = 0;
                
                if (this.LongPressStatus == LongPressEvent.eStatus.MouseDowned_WaittingForLongPressOccur)
                {
                }
                else if (this.LongPressStatus == LongPressEvent.eStatus.LongPressing)
                {
                    if (this.m_OnLongPressOver_CallWithCustomObj != null)
                    {
                        this.m_OnLongPressOver_CallWithCustomObj(false, this.m_CustomObj);
                    }
                }
                break;
            case LongPressEvent.eStatus.LongPressing:
                if ( this.LongPressStatus != LongPressEvent.eStatus.MouseDowned_WaittingForLongPressOccur)
                {
                    Debug.LogError("狀態轉換 只能" + LongPressEvent.eStatus.MouseDowned_WaittingForLongPressOccur.ToString() + " To " + LongPressEvent.eStatus.LongPressing.ToString());
                }

                // The start callback gets true and runs only when TeachingModule returns true for
                // this InputID. The status still becomes LongPressing either way, so interval
                // callbacks fire regardless.
                if ( this.m_OnLongPressStart_CallWithCustomObj != null
                    && TeachingModule.InputID_Occur_GetTeachingInputResult_static(this.InputID)
                    )
                {
                    this.m_OnLongPressStart_CallWithCustomObj(true, this.m_CustomObj);
                }

                break;
        }

        this.LongPressStatus = iNewStatus;
    }


    public enum eStatus
    {
        None, //未按下，沒有進入long press
        MouseDowned_WaittingForLongPressOccur, //按下時的時間記錄，直到到達了 long press的發生時間
        LongPressing, //到達了long press的發生時間，開始在觸發連續的long press事件中
    }
    #endregion - 狀態流程處理 -
}
