/*
 * Turns the packet received from opening a box into what the reward panel shows. New roles from
 * the packet are queued for display. Each repeat role is raised one star: if it is already full,
 * it takes over a matching fragment entry in the background list, and otherwise it is added as a
 * role. ToGetObj and ToMergeGetObj rebuild a packet from that state. UseSelectBoxGetObj builds a
 * packet for one chosen object, and ComposeReq fills a mix request from a compose result and
 * forwards later calls to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.teldatia.game.protobuf;
using System.Linq;

/// <summary>
/// Pairs the item used in one use with the box result built from it.
/// </summary>
public class UseItemGetObj {
    public Item UseItem;        // 這一次使用的Item
    public UnknowBoxGetNewRole UnknowBox;
}

public class UnknowBoxGetNewRole
{
    private class TempItem
    {
        private ItemClass m_itemClz;
        private int m_id;
        private bool m_isRole;

        private TempItem(ItemClass iItemClz) {
            m_itemClz = iItemClz;
            m_id = m_itemClz.itemID;
        }

        public int Amount {
            get {
                return m_itemClz.itemAmount;
            }
        }
        public int ID {
            get {
                return m_id;
            }
        }
        public void ReMarkID_SetIsRole() {
            m_isRole = true;
            m_id *= -1;
        }
        public bool IsRole {
            get {
                return m_isRole;
            }
        }
        public ItemClass ToItemClz() {
            return m_itemClz;
        }
        public void AddTemItem(TempItem iTempItem) {
            m_itemClz.itemAmount += iTempItem.Amount;
        }

        /// <summary>
        /// 將原有的ItemClass轉換成假道具（為了將道具與角色放一起編排位置用）
        /// </summary>
        /// <param name="iLzt_GetItemClz"></param>
        /// <returns></returns>
        public static List<TempItem> ToTempItem(List<ItemClass> iLzt_GetItemClz) {
            List<TempItem> m_list = new List<TempItem>();
            foreach (ItemClass _itemClz in iLzt_GetItemClz) {
                m_list.Add(new TempItem(_itemClz));
            }
            return m_list;
        }
    }
    /// <summary>
    /// 顯示於獎勵面板得背景
    /// </summary>
    private List<BackGround> m_lzt_CardBackground;

    /// <summary>
    /// 原始的物件封包
    /// </summary>
    private GetObjClass m_getObj;

    /// <summary>
    /// 是否有新角色出現
    /// </summary>
    private bool m_isGetNewRole;

    /// <summary>
    /// 是否有獲得大寶
    /// </summary>
    private bool m_isGetGrandReward;

    /// <summary>
    /// 隊列未考館度出來的角色
    /// </summary>
    private Queue<RoleMain> m_que_NeedToDisplayRole;

    /// <summary>
    /// 重複出現得角色
    /// </summary>
    private List<RoleMain> m_lzt_RepeatRole;

    /// <summary>
    /// 暫存所有顯示的角色
    /// </summary>
    private List<RoleMain> m_lzt_CacheAllDisplayRole;

    /// <summary>
    /// The background list is built first because OnSettingRepeatRole edits it. The new-role step
    /// must run before the repeat-role step, because it creates the display queue that
    /// PushRepeatRoleToCollection writes to. Since it runs first, m_isGetNewRole counts only roles
    /// that came in the packet.
    /// </summary>
    public UnknowBoxGetNewRole(GetObjClass iGetObjClz, List<int> iLzt_RepeatRoleMainID, BonusSetting iBounse) {
        m_getObj = iGetObjClz;
        m_lzt_CardBackground = RPSUtility.Convert.ToCardBackGround(iGetObjClz, iBounse.ItemSetting);
        OnSettingCreateNewGetRole();
        OnSettingRepeatRole(iLzt_RepeatRoleMainID);
    }
    /// <summary>
    /// Passes a fresh BonusSetting whose ItemSetting is left at its default value.
    /// </summary>
    public UnknowBoxGetNewRole(GetObjClass iGetObjClz, List<int> iLzt_RepeatRoleMainID) : this(iGetObjClz, iLzt_RepeatRoleMainID, new BonusSetting()) {
    }

    /// <summary>
    /// The same instance goes into both collections, so once GetNewRole dequeues it, IsRepeatRole
    /// can still tell it was a repeat.
    /// </summary>
    private void PushRepeatRoleToCollection(RoleMain iRole) {
        m_lzt_RepeatRole.Add(iRole);
        m_que_NeedToDisplayRole.Enqueue(iRole);
    }

    /// <summary>
    /// 設定新獲得的角色
    /// </summary>
    private void OnSettingCreateNewGetRole()
    {
        m_que_NeedToDisplayRole = new Queue<RoleMain>(10);
        foreach (RoleClass _roleClz in m_getObj.roleList) {
            RoleMain _roleMain = new RoleMain(_roleClz);
            m_que_NeedToDisplayRole.Enqueue(_roleMain);

            // Once set, the flag stays true; later roles are not checked. A role whose quality
            // enum casts to 6 or more sets it.
            if (m_isGetGrandReward == false) {
                m_isGetGrandReward = (int)RPSUtility.Convert.GeteQualityTypeBy(_roleMain.QualificationSetting) >= 6;
            }
        }
        // Counts the queue at this point, before any repeat roles are added.
        m_isGetNewRole = m_que_NeedToDisplayRole.Count > 0 ;
    }

    /// <summary>
    /// 設定昔日已存在的角色
    /// </summary>
    /// <param name="iLzt_RepeatRoleMainID"></param>
    private void OnSettingRepeatRole(List<int> iLzt_RepeatRoleMainID)
    {
        m_lzt_RepeatRole = new List<RoleMain>(10);
        RoleMainModule _roleMainMD = Singleton<RoleMainModule>.Ins; //創建MainRole用，防止重複角色等級一致性

        foreach (int _roleMainID in iLzt_RepeatRoleMainID)
        {
            RoleMain _role = new RoleMain(_roleMainID);
            bool _isRoleFullStar;

            // The module raises the star level, returns the new level, and reports through the out
            // flag whether the role was already full.
            _role.StarLv = _roleMainMD.OnPromoteRoleStarBy(_role.RoleInfoID, out _isRoleFullStar);  //提升一顆星星，並判定是否獲得碎片
            PushRepeatRoleToCollection(_role);                                                           //無論是否有獲得碎片都會添加到尚未顯示的角色集合

            if (_isRoleFullStar)
            {   //已滿星，獲得角色碎片
                //===搜尋相同屬性的碎片===
                for (int i = 0; i < m_lzt_CardBackground.Count; i++) {
                    BackGround _backGround = m_lzt_CardBackground[i];
                    if(_backGround.ItemClz != null) {                    
                        if (!_backGround.IsRole && _role.IsSame_FullStarBonus(_backGround.ObjID, _backGround.Amount)) {
                            m_lzt_CardBackground.RemoveAt(i);
                            m_lzt_CardBackground.Add( new BackGround(){ItemClz = _backGround.ItemClz ,eRear = _role.eRear, IsRole = true, ObjID = _role.RoleMainID });
                            break;
                        }
                    }
                }
            }
            else
            {
                // A repeat role that is not full is handled like a new one: it is added to the
                // packet's roleList and gets a background entry with no ItemClz.
                _role.InGrowth.OffNewState();                                                              //角色狀態歸零，避免紅點
                m_getObj.roleList.Add(RPSUtility.Convert.ToRoleClass(_role));                             //角色封包轉換
                m_lzt_CardBackground.Add(new BackGround() { eRear = _role.eRear, IsRole = true, ObjID = _role.RoleMainID });                         //添加一個角色
            }
        }
        // Takes a snapshot of the queue after both steps, so ToGetObj still sees every new and
        // repeat role after GetNewRole has drained the queue.
        m_lzt_CacheAllDisplayRole = new List<RoleMain>(m_que_NeedToDisplayRole);
    }

    /// <summary>
    /// 是否有新角色出現
    /// </summary>
    public bool IsGetNewRole() {
        return m_isGetNewRole;
    }

    /// <summary>
    /// 是否有獲得大寶
    /// </summary>
    public bool IsGetGrandReward() {
        return m_isGetGrandReward;
    }

    /// <summary>
    /// 是否還有角色物件尚未被獲得
    /// </summary>
    /// <returns></returns>
    public bool IsExistDisplayRole() {
        return m_que_NeedToDisplayRole.Count > 0;
    }

    /// <summary>
    /// 是否含有重複角色
    /// </summary>
    /// <returns></returns>
    public bool IsExistRepeatRole() {
        return m_lzt_RepeatRole.Count > 0;
    }

    /// <summary>
    /// 判斷角色是否為重複得到得
    /// </summary>
    /// <param name="iRole"></param>
    /// <returns></returns>
    public bool IsRepeatRole(RoleMain iRole) {
        return m_lzt_RepeatRole.Contains(iRole);
    }

    /// <summary>
    /// 取得一次封包中第一隻角色，若無新角色則回傳NULL
    /// </summary>
    /// <returns></returns>
    public RoleMain GetNewRole()
    {
        // Removes the role from the queue, so each role is returned once; returns null when the
        // queue is empty.
        return IsExistDisplayRole() ? m_que_NeedToDisplayRole.Dequeue() : null;
    }

    public List<RoleMain> ToNewRoleLzt() {
        // Copies the roles still waiting; changing the returned list does not change the queue.
        return new List<RoleMain>(m_que_NeedToDisplayRole);
    }

    public List<BackGround> GetLzt_BackGround() {
        // Returns the live list, so any change a caller makes also shows up in ToItemHighLigthLzt
        // and ToGetObj.
        return m_lzt_CardBackground;
    }

    public List<bool> ToItemHighLigthLzt() {
        List<bool> m_lzt_Result = new List<bool>(m_lzt_CardBackground.Count);
        foreach (BackGround _backGround in m_lzt_CardBackground) {
            // True only for entries that are flagged as a role yet still carry an item, which are
            // the fragment entries that full-star repeat roles took over.
            m_lzt_Result.Add(_backGround.ItemClz != null && _backGround.IsRole);
        }
        return m_lzt_Result;
    }

    /// <summary>
    /// 獲得角色道具合併結果
    /// </summary>
    public GetObjClass ToMergeGetObj() {
        GetObjClass _getObj = ToGetObj();
        // The copy is taken before the list is cleared, so the loop reads the original entries
        // while itemList is rebuilt. The first entry for an ID is kept as the same object, and
        // each later entry replaces it.
        List<ItemClass> _lzt_ItemClz = new List<ItemClass>(_getObj.itemList);
        _getObj.itemList.Clear();
        for (int i = 0; i < _lzt_ItemClz.Count; i++) {
            ItemClass _itemClz = _lzt_ItemClz[i];
            // Amounts are summed by itemID. For example, two entries for id 5 with amounts 2 and 3
            // become one entry with amount 5. The sum is stored in a new entry, so the source
            // objects keep their amounts.
            ItemClass _outItemClz = _getObj.itemList.Find(iTemp => iTemp.itemID.Equals(_itemClz.itemID));
            if (_outItemClz != null) {
                _getObj.itemList[_getObj.itemList.IndexOf(_outItemClz)] = new ItemClass() { itemID = _outItemClz.itemID, itemSid = _outItemClz.itemSid, itemAmount = _outItemClz.itemAmount + _itemClz.itemAmount };
            } else {
                _getObj.itemList.Add(_itemClz);
            }
        }
        return _getObj;
    }

    /// <summary>
    /// 獲得封包分別合併結果
    /// </summary>
    /// <returns></returns>
    public GetObjClass ToGetObj() {
        // Builds a new packet on each call. Equip and costume lists are copied from the source
        // packet, and roles come from the cached snapshot.
        GetObjClass _getObjClz = new GetObjClass();

        _getObjClz.equipList.AddRange(m_getObj.equipList);
        _getObjClz.costumeList.AddRange(m_getObj.costumeList);
        _getObjClz.roleList.AddRange(RPSUtility.Convert.ToRoleClass(m_lzt_CacheAllDisplayRole));

        foreach (BackGround _backGround in m_lzt_CardBackground) {
            // Fragment entries that were turned into roles are left out, so a converted fragment
            // is reported through its role rather than as an item.
            if (_backGround.ItemClz != null && _backGround.IsRole == false) {
                 _getObjClz.itemList.Add(_backGround.ItemClz);
            }
        }

        return _getObjClz;
    }
}

/// <summary>
/// In this file's code, an entry with ItemClz set and IsRole false is an item, one with no ItemClz
/// and IsRole true is a role, and one with both set is a fragment that was turned into a role.
/// </summary>
public class BackGround {
    public eQualityTypeData eQualityType;   //主要使用於轉生
    public eRear eRear;   //主要使用於角色
    public ItemClass ItemClz;   //若不存在道具，則使用角色得顯示功能
    public bool IsRole;
    public bool IsEquip;
    public int ObjID;
    public int Amount;  //角色片段數量
}

public class BonusSetting {
    public ItemData ItemSetting;        //獎勵設定值
}

/// <summary>
/// 指定獲得某個道具
/// </summary>
public class UseSelectBoxGetObj : UseItemGetObj
{
    private GetObjClass m_assignObj = new GetObjClass();

    /// <summary>
    /// 指定道具得新獲得
    /// </summary>
    public UseSelectBoxGetObj(int iObjectID) {
        // The ID is tested as an item first, then as an equip, then as a role. An ID that matches
        // none of these is only logged, which leaves the packet empty.
        if (ExtendFunction.IsItem(iObjectID)) {
            m_assignObj.itemList.Add(new ItemClass() { itemID = iObjectID });
        } else if(ExtendFunction.IsEquip(iObjectID)) {
            m_assignObj.equipList.Add(new EquipClass() { equipID = iObjectID });
        } else if(ExtendFunction.IsRoleMain(iObjectID)) {
            // The role entry gets a new SkillClass instead of an unset one.
            m_assignObj.roleList.Add(new RoleClass() { roleID = iObjectID, skillsLV = new SkillClass() }); ;
        } else {
            Debug.LogError("沒有 ID : " + iObjectID + " 的判定");
        }
    }
    public GetObjClass AassignObj {
        get => m_assignObj;
    }
}

/// <summary>
/// 物品合成封包
/// </summary>
public class ComposeReq : PacketDataBase<MixItemsPacket>
{
    private ComposeResult m_composeResult;
    private AnimaEvent_Compose m_animaEvent_Compose;

    /// <summary>
    /// actionType starts at 0 and becomes 1 if any item resource is an equip fragment.
    /// SetObjSettingFormModule runs on each resource before the equip and item checks. A resource
    /// that is neither an equip nor an item adds nothing to the packet. The compose count is sent
    /// as times and is also passed to ToItem.
    /// </summary>
    public ComposeReq(ComposeResult iComposeResult, int iComposeCount)
    {
        m_composeResult = iComposeResult;

        Packet.mixID = iComposeResult.ID;
        Packet.times = iComposeCount;
        Packet.actionType = 0;

        foreach (ComposeResult.ResourceObj _resObj in iComposeResult.GetLzt_ResourceObj()) {
            _resObj.SetObjSettingFormModule();
            if (_resObj.IsEquip()) {
                Packet.useEquipList.Add(RPSUtility.Convert.ToPacketClz(_resObj.ToEquip()));
            } else if (_resObj.IsItem()) {
                if(_resObj.IsComposeEqFragment()) {
                    Packet.actionType = 1;
                }
                Packet.useItemList.Add(RPSUtility.Convert.ToPacketClz(_resObj.ToItem(iComposeCount)));
            }
        }
    }

    /// <summary>
    /// 設定資源物品實體
    /// </summary>
    public void OnSetResourceObjs() {
        // Forwards to the stored compose result; the request holds no state of its own for this.
        m_composeResult.OnSetResourceObjs();
    }

    /// <summary>
    /// 更新結果物品數量
    /// </summary>
    public void OnUpdateCount_ResultObj() {
        m_composeResult.OnUpdateCount_ResultObj();
    }
    public int GetCount_ResultObj() {
        return m_composeResult.GetCount_ResultObj();
    }

    /// <summary>
    /// 設定該物件得動畫事件（無法使用於其他便用，但又不想額外傳參數）
    /// </summary>
    /// <param name="iAnimaEvent_Compose"></param>
    public void SetAnimaEvent_Compose(AnimaEvent_Compose iAnimaEvent_Compose) {
        m_animaEvent_Compose = iAnimaEvent_Compose;
    }

    /// <summary>
    /// 未掃儀鬼的事件讓動畫事件在執行動畫播放完後執行
    /// </summary>
    /// <param name="iAction"></param>
    public void SetEvent_GetCongratulationDialoge(System.Action iAction) {
        // SetAnimaEvent_Compose must be called before this, because the action is handed to the
        // object stored there.
        m_animaEvent_Compose.SetPlayOverEvent(iAction);
    }

}
