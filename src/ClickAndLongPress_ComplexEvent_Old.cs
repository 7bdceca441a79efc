/*
 * Holds a button ID and, on each set, copies it to the LongPressEvent on the same object when one
 * exists.
 */
using UnityEngine;

/// <summary>
/// 同時有點擊與長按的圖示(舊版)：Click_InputID 為教學用的按鈕ID，交給同物件上的長按事件
/// </summary>
public class ClickAndLongPress_ComplexEvent_Old : MonoBehaviour
{
    /// <summary>
    /// Stays "-1" until the setter first runs.
    /// </summary>
    private string m_clickInputID = "-1";

    public string Click_InputID
    {
        get { return m_clickInputID; }
        set
        {
            m_clickInputID = value;
            LongPressEvent _longPressEvent = GetComponent<LongPressEvent>();
            if (_longPressEvent != null)
            {
                _longPressEvent.InputID = value;
            }
        }
    }
}
