/*
 * Saves a ScrollRect's normalized horizontal and vertical position when the object is disabled and
 * restores it one frame after it is enabled again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
///  角色圖鑑 ReferView Scroll位置回歸
/// </summary>
public class ScrollPositionRevert : MonoBehaviour
{
    ScrollRect m_scroll;
    float m_horizontalPos;
    float m_verticalPos;
    /// <summary>
    /// Stops the first enable from applying default zero positions before anything has been saved.
    /// </summary>
    bool m_hasSavedPos;

    void Awake()
    {
        m_scroll = this.GetComponent<ScrollRect>();
    }

    IEnumerator SetScrollPosition()
    {
        yield return null; // this line is needed otherwise scrolling doesn't work as expected
        m_scroll.horizontalNormalizedPosition = m_horizontalPos;
        m_scroll.verticalNormalizedPosition = m_verticalPos;
    }

    void OnEnable()
    {
        if (this.m_scroll.enabled && m_hasSavedPos)
        {
            StartCoroutine(SetScrollPosition());
        }
    }

    void OnDisable()
    {
        // Skips saving while the ScrollRect component is disabled, which keeps any earlier saved
        // position.
        if (this.m_scroll.enabled)
        {
            m_horizontalPos = m_scroll.horizontalNormalizedPosition;
            m_verticalPos = m_scroll.verticalNormalizedPosition;
            m_hasSavedPos = true;
        }
    }
}
