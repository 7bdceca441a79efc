/*
 * Keeps one Item per item ID, built at login and updated from server data. Every update sets the
 * held total, so the method works out the difference itself and applies it to the same Item
 * object. Battle rewards go through the same path and report only what increased. Lookups of items
 * not held return a new zero-amount Item that is not stored. A game restart clears the whole bag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.teldatia.game.protobuf;

/// <summary>
/// 背包道具管理: one Item per item ID. The server always sends an item's whole amount, so every
/// update sets the amount; the Item objects stay the same, so references held elsewhere follow.
/// </summary>
public class ItemModule : DataModuleBase
{
    public static ItemModule Ins { get { return Singleton<ItemModule>.Ins; } }

    /// <summary>Key: itemID</summary>
    private Dictionary<int, Item> m_dic_OwnItem = new Dictionary<int, Item>();

    void Start()
    {
        // Start reports that setup is done only if a callback has been set, so the loading
        // sequence can go on.
        if (InitComplete_OutCallBack != null)
        {
            InitComplete_OutCallBack();
        }
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
        // After this, Item objects held elsewhere are no longer updated, because the next login
        // builds new ones.
        m_dic_OwnItem.Clear();
    }

    /// <summary>登入時加入背包內的道具</summary>
    public void AddItemInLogin(ItemClass iItemClz)
    {
        SetItemAmmount(iItemClz);
    }

    /// <summary>
    /// 設定道具的數量 (伺服器給的是目前的總數)，回傳增加(負數為減少)的數量
    /// </summary>
    public int SetItemAmmount(ItemClass iItemClz)
    {
        Item _own;
        if (!m_dic_OwnItem.TryGetValue(iItemClz.itemID, out _own))
        {
            // On the first sighting, the whole amount of the new Item counts as gain; for example,
            // a new item that holds 5 returns 5.
            _own = new Item(iItemClz);
            m_dic_OwnItem.Add(iItemClz.itemID, _own);
            return _own.amount;
        }
        // For example, holding 10 while the server says 7 gives -3, and AddAmount brings the same
        // object to 7.
        int _diff = iItemClz.itemAmount - _own.amount;
        _own.AddAmount(iItemClz.itemSid, _diff);
        return _diff;
    }

    /// <summary>
    /// 取得背包內的道具；沒有的道具回傳數量 0、序號 -1 的道具
    /// </summary>
    public Item GetItem(int iItemID)
    {
        Item _own;
        if (m_dic_OwnItem.TryGetValue(iItemID, out _own))
        {
            return _own;
        }
        // This placeholder is never added to the dictionary, so changing it has no effect and each
        // call returns a new object.
        return new Item(iItemID, 0);
    }

    /// <summary>背包內指定類型的道具 (數量大於 0)</summary>
    public List<Item> GetItems(eItemUseType ieUseType)
    {
        // Items used up to zero stay in the dictionary, which is why the amount is checked here.
        return m_dic_OwnItem.Values.Where(iItem => iItem.amount > 0 && iItem.eUseType == ieUseType).ToList();
    }

    /// <summary>
    /// 戰鬥獎勵寫入背包，回傳實際增加的道具 (數量為增加量)
    /// </summary>
    public List<Item> SetItemsForBattle(List<ItemClass> iItemClzs)
    {
        List<Item> _gain = new List<Item>(iItemClzs.Count);
        foreach (ItemClass _itemClz in iItemClzs)
        {
            int _diff = SetItemAmmount(_itemClz);
            if (_diff > 0)
            {
                // The returned Items are new objects that hold only the increase; for example,
                // going from 3 to 8 gives 5. Decreases and unchanged items are left out.
                _gain.Add(new Item(_itemClz.itemSid, _itemClz.itemID, _diff));
            }
        }
        return _gain;
    }

    /// <summary>背包內道具種類數量達到上限</summary>
    public bool isItemBagFull()
    {
        // Only kinds with an amount above zero count toward the limit, so used-up entries free a
        // slot.
        return m_dic_OwnItem.Values.Count(iItem => iItem.amount > 0) >= RPS_Const.PACKLIMIT_AMOUNT;
    }

    /// <summary>
    /// 自選寶箱可以選的內容 (ItemChangeData 中 fromItemID 是此寶箱的列)
    /// </summary>
    public GeneralObjClass GetChangeItem(Item iSelectedSelfBox)
    {
        GeneralObjClass _result = new GeneralObjClass();
        foreach (ItemChangeData _change in Singleton<SettingsModule>.Ins.GetSettingsData<ItemChangeData>())
        {
            // Every call scans the whole ItemChangeData table and keeps the rows for this box.
            if (_change.fromItemID != iSelectedSelfBox.itemID) { continue; }

            int _objID = _change.chgToObjID;
            // Each matching row adds one choice according to its ID kind. Items carry maxAmount,
            // equipment has amount 1, and IDs of any other kind are skipped.
            if (_objID.IsItem()) { _result.itemList.Add(new Item(_objID, _change.maxAmount)); }
            else if (_objID.IsEquip()) { _result.equipList.Add(new Equip(_objID, 1)); }
            else if (_objID.IsRoleMain()) { _result.roleList.Add(new RoleMain(_objID)); }
        }
        return _result;
    }
}
