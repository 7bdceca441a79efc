/*
 * Keeps a content transform's children in step with a data list: child i is passed item i through
 * an update callback, extra children are deactivated, and missing ones are cloned from a template.
 * SetDateToElement(List) stores the list, and ReLoopElement reruns the same pass over that stored
 * list with a different callback. The ScrollRect is optional and only used to reset the scroll
 * position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LayoutElmtCtrler<T>
{
    private GameObject m_contentGobj;
    private GameObject m_instanceGo;
    private Transform m_contentTrans;
    private Action<GameObject, T> m_onElementUpdateEvent;

    //可有可無
    private ScrollRect m_scroll;

    //資料需求 清單
    private List<T> m_lzt_ElementNeedData;

    public LayoutElmtCtrler(ScrollRect iScroll, GameObject iInstanceGo, Action<GameObject, T> iOnElementUpdateEvent)
        : this(iScroll.content.gameObject, iInstanceGo, iOnElementUpdateEvent, iScroll)
    {

    }

    /// <summary>
    /// Without an explicit ScrollRect, the content's parent is searched for one; m_scroll stays
    /// null when none is there.
    /// </summary>
    public LayoutElmtCtrler(GameObject iContentGo, GameObject iInstanceGo, Action<GameObject, T> iOnElementUpdateEvent, ScrollRect iScroll = null)
    {
        m_contentTrans = iContentGo.transform;
        m_contentGobj = m_contentTrans.gameObject;
        m_instanceGo = iInstanceGo;
        m_onElementUpdateEvent = iOnElementUpdateEvent;

        //可有可無
        m_scroll = (iScroll != null)
                 ? iScroll
                 : iContentGo.transform.parent.GetComponent<ScrollRect>();
    }

    //--------------------------------------------
    private bool IsChildCountBigger(IList iLzt, out int iIteratorLength, out int iUpdateLength)
    {
        int childCount = m_contentTrans.childCount;
        int lztCount = iLzt.Count;

        // Example: 5 children and 3 items give iterate 5, update 3, true; 3 children and 5 items
        // give iterate 5, update 3, false.
        bool isBigger = childCount > lztCount;
        if (isBigger)
        {
            iIteratorLength = childCount;
            iUpdateLength = lztCount;
        }
        else
        {
            iIteratorLength = lztCount;
            iUpdateLength = childCount;
        }

        return isBigger;
    }

    private void CreateElement(T iProperty)
    {
        // Clones are appended as new children in loop order, so each one's child index matches the
        // list index it was created for.
        GameObject tmpElement = UnityEngine.Object.Instantiate(m_instanceGo);
        Utility.AddChild(tmpElement, m_contentGobj, false);
        m_onElementUpdateEvent(tmpElement, iProperty);                
    }

    private void SetDateToElement(Action<GameObject, T> iExecuteUpdateEvent)
    {
        int maxLength, updateLength;
        bool isIneedCloseElementInCommon = IsChildCountBigger(m_lzt_ElementNeedData, out maxLength, out updateLength);

        // Indexes below updateLength reuse existing children; beyond that, surplus children are
        // hidden when children outnumber items, otherwise new elements are created for the
        // remaining items.
        for (int i = 0; i < maxLength; i++)
        {
            if (i < updateLength)
            {
                iExecuteUpdateEvent(m_contentTrans.GetChild(i).gameObject, m_lzt_ElementNeedData[i]);
            }

            //isIneedCloseElementInCommon => Element增加/Layout減少
            //否則 => Element減少/Layout增加
            else if (isIneedCloseElementInCommon) m_contentTrans.GetChild(i).gameObject.SetActive(false);
            else CreateElement(m_lzt_ElementNeedData[i]);
        }
    }

    //------------------------------------------------
    public void SetDateToElement(List<T> iLzt_ElementNeedData)
    {
        m_lzt_ElementNeedData = iLzt_ElementNeedData;
        SetDateToElement(m_onElementUpdateEvent);
    }

    //需求資料必須先調用 SetDateToElement(...)
    public void ReLoopElement(Action<GameObject, T> iExecuteUpdateEvent)
    {
        // Null only before the first SetDateToElement(List); an empty list is allowed and hides
        // every existing child.
        if (m_lzt_ElementNeedData != null)
        {
            SetDateToElement(iExecuteUpdateEvent);
        }
        else
        {
            UnityEngine.Debug.LogError("ReLoopElement(...) 調用此Method前必須先調用 SetDateToElement(...)");
        }
    }

    /// <summary>
    /// Element在被實例化前會先被關閉
    /// </summary>
    /// <typeparam name="M"></typeparam>
    public void AddCompentToElementToDisable<M>() where M : MonoBehaviour
    {
        // Deactivating the template first means clones start inactive, and the added component's
        // Awake does not run until a clone is activated.
        m_instanceGo.SetActive(false);
        m_instanceGo.AddComponent<M>();
    }

    /// <summary>
    /// 若ScrollRect為空則無調用
    /// </summary>
    public void SetPositionToTop()
    {
        if (m_scroll)
        {
            if (m_scroll.vertical)
            {
                // Vertical normalized position 1 is the top; for horizontal scrolling, 0 is the
                // left edge.
                m_scroll.verticalNormalizedPosition = 1;
            }
            else
            {
                m_scroll.horizontalNormalizedPosition = 0;
            }
        }
    }

    public void CloseElementUI()
    {
        foreach (Transform childTrans in m_contentTrans)
        {
            childTrans.gameObject.SetActive(false);
        }
    }

    public C GetFirstElmentComponent<C>() where C : MonoBehaviour
    {
        // Returns null when the content is gone or has no children.
        return (m_contentTrans && m_contentTrans.childCount > 0)
                ? m_contentTrans.GetChild(0).GetComponent<C>()
                : default(C);
    }
}
