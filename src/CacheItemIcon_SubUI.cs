using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps one item icon under this object: the first SetItem asks the icon module for it, later
/// calls reuse it. SetCreateIconAmount with SetItemWithLoading keeps the loading view up until
/// that many icons have been created.
/// </summary>
public class CacheItemIcon_SubUI : SubUIBase
{
    private Item m_item;
    private ItemIcon m_itemIcon;

    /// <summary>還要建立幾個 SetItemWithLoading 的圖示才關閉 loading</summary>
    private static int m_stc_RemainCreateIconAmount;

    public Item GetItem()
    {
        return m_item;
    }

    public static void SetCreateIconAmount(int iAmount)
    {
        m_stc_RemainCreateIconAmount = iAmount;
        Singleton<LoadingViewModule>.Ins.Loading(iAmount > 0, false);
    }

    public void SetItem(Item iItem, Action<ItemIcon> iCreateOverCallbackAction)
    {
        m_item = iItem;

        if (m_itemIcon != null)
        {
            m_itemIcon.InitItemIcon(iItem, (iiItem, iItemIcon) => { iCreateOverCallbackAction(iItemIcon); });
        }
        else
        {
            Singleton<GlobalIconModule>.Ins.GetItemIcon(iItem, (iiItem, iItemIcon) =>
            {
                // A late icon for an item replaced meanwhile, or for a destroyed holder, is dropped.
                if (iiItem == m_item && this)
                {
                    m_itemIcon = iItemIcon;
                    Utility.AddChild_OnlyMe(iItemIcon.gameObject, gameObject);
                    iCreateOverCallbackAction(iItemIcon);
                }
                else Destroy(iItemIcon.gameObject);
            });
        }
    }

    /// <summary>建立完成時計數，最後一個圖示建立後關閉 loading</summary>
    public void SetItemWithLoading(Item iItem, Action<ItemIcon> iCreateOverCallbackAction)
    {
        SetItem(iItem, (iItemIcon) =>
        {
            iCreateOverCallbackAction(iItemIcon);
            m_stc_RemainCreateIconAmount--;
            if (m_stc_RemainCreateIconAmount <= 0)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
            }
        });
    }

    /// <summary>在這一幀結束後才設定圖示</summary>
    public void SetItemWithFrameEnd(Item iItem, Action<ItemIcon> iCreateOverCallbackAction)
    {
        m_item = iItem;
        StartCoroutine(SetItemAtFrameEnd(iItem, iCreateOverCallbackAction));
    }

    private IEnumerator SetItemAtFrameEnd(Item iItem, Action<ItemIcon> iCreateOverCallbackAction)
    {
        yield return new WaitForEndOfFrame();
        if (iItem == m_item)
        {
            SetItem(iItem, iCreateOverCallbackAction);
        }
    }
}
