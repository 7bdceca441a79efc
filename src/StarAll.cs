/*
 * Shows a star rating by toggling child objects: all children are hidden, then the first iStarNum
 * are shown in child order.
 */
using System;
using UnityEngine;


public class StarAll : MonoBehaviour
{
    /// <summary>設置星數顯示數量 Set Char data to COM</summary>
    public void SetStars(int iStarNum)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        // With 5 children, 3 shows the first three; 0 or 6 logs an error and leaves all hidden.
        if (iStarNum < 1 || iStarNum > transform.childCount)
        {
            Debug.LogError("StarAll腳本，設定星等錯誤，無法設定，星等：" + iStarNum);
            return;
        }

        for (int i = 0; i < iStarNum; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }
}
