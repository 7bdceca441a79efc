/*
 * Holds one received mail: header fields set at construction, a read flag, and five attachment
 * lists for items, equips, main roles, gemstones and costumes. Each setter copies the given list
 * into a new one. Each getter hands back the stored list itself, so a caller who edits a returned
 * list changes the mail. HasAnnex reports whether any attachment list has entries.
 */
using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// m_QueryMyMailResp
/// </summary>
public class Mail
{
    /// <summary>
    /// Kept as an int; IsRead treats only 1 as read, and SetIsRead stores 1.
    /// </summary>
    int isRead;  //0: 未讀 1:已讀 默認是0 

    public Mail(int iMailID, string iSendTime, int iIsRead, string iFrom, string iIcon, string iSubject, string iBody)
    {
        mailID = iMailID;
        sendTime = iSendTime;
        isRead = iIsRead;
        from = iFrom;
        icon = iIcon;
        subject = iSubject;
        body = iBody;
    }

    public bool IsRead { get { return isRead == 1; } }
    // 道具集合
    List<Item> m_itemList = new List<Item>();

    // 裝備集合
    List<Equip> m_equipList = new List<Equip>();

    // 主角集合
    List<RoleMain> m_roleMainList = new List<RoleMain>();

    // 寶石集合
    List<Gemstone> m_gemstonList = new List<Gemstone>();

    //  瞬間著裝 
    List<Costume> m_costumeList = new List<Costume>();

    /// <summary>
    /// 設定道具集合
    /// </summary>
    public void SetMailItemList(List<Item> iItemList)
    {
        // Copies the list so later changes to the caller's list do not reach the mail; the Item
        // objects themselves are shared with the caller, and the other setters work the same way.
        m_itemList = new List<Item>(iItemList);
    }

    /// <summary>
    /// 設定裝備集合
    /// </summary>
    public void SetSetMailEquipList(List<Equip> iEquipList)
    {
        m_equipList = new List<Equip>(iEquipList);
    }

    /// <summary>
    /// 設定主角集合
    /// </summary>
    public void SetSetMailRoleMainList(List<RoleMain> iRoleMainList)
    {
        m_roleMainList = new List<RoleMain>(iRoleMainList);
    }

    /// <summary>
    /// 設定寶石集合
    /// </summary>
    public void SetSetMailGemstonList(List<Gemstone> iGemstonList)
    {
        m_gemstonList = new List<Gemstone>(iGemstonList);
    }

    public void SetSetMailCostumeList(List<Costume> iCostumeList)
    {
        m_costumeList = new List<Costume>(iCostumeList);
    }

    ///// <summary>
    ///// 判斷是否有附件
    ///// </summary>
    public bool HasAnnex()
    {
        // True as soon as any one of the five lists is non-null and non-empty; when all are empty
        // the result is false.
        if (m_gemstonList != null && m_gemstonList.Count > 0 ||
         m_equipList != null && m_equipList.Count > 0 ||
         m_itemList != null && m_itemList.Count > 0 ||
         m_costumeList != null && m_costumeList.Count > 0 ||
         m_roleMainList != null && m_roleMainList.Count > 0)
            return true;

        return false;
    }

    /// <summary>
    /// 獲得道具集合
    /// </summary>
    public List<Item> GetItemListAnnex()
    {
        // Returns the stored list itself, not a copy, as do the other attachment getters.
        return m_itemList;
    }

    /// <summary>
    /// 獲得裝備集合
    /// </summary>
    public List<Equip> GetEquipListAnnex()
    {
        return m_equipList;
    }

    /// <summary>
    /// 獲得主角集合
    /// </summary>
    public List<RoleMain> GetRoleMainListAnnex()
    {
        return m_roleMainList;
    }

    /// <summary>
    /// 獲得寶石集合
    /// </summary>
    public List<Gemstone> GetGemstoneListAnnex()
    {
        return m_gemstonList;
    }

    /// <summary>
    /// 看過後即可消除NEW  icon
    /// </summary>
    public void SetIsRead()
    {
        // Only the local flag changes here.
        isRead = 1;
    }

    public void SetMailIcon(string iMailIcon)
    {
        icon = iMailIcon;
    }

    public List<Costume> GetCostumeListAnnex()
    {
        return m_costumeList;
    }

    /// <summary>
    /// 信件編號
    /// </summary>
    public int mailID { get; private set; }

    /// <summary>
    /// 信件的寄件時間
    /// </summary>
    public string sendTime { get; private set; }

    /// <summary>
    /// 信件來自
    /// </summary>
    public string from { get; private set; }

    /// <summary>
    /// 從誰身上寄來的
    /// </summary>
    public string icon { get; private set; }

    /// <summary>
    /// 信件主題
    /// </summary>
    public string subject { get; private set; }

    /// <summary>
    /// 信件內容
    /// </summary>
    public string body { get; private set; }
}
