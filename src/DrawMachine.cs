/*
 * Models one prize-draw machine by combining a DrawMachineData table row (costs, ticket items,
 * draw counts, feature rewards, free-draw settings) with a DrawMachineNewDataClass server record
 * (texts, banners, used free draws, last draw time, guarantee count, close time). Outside code
 * gets an instance only through the implicit conversion from the server record, because the
 * constructor is private. The constructor loads the table row first, then applies the server
 * values, then caches the player's ticket items. The order matters because each step reads what
 * the one before stored. Later server updates go through SetDataFromServer and ticket refreshes
 * through OnUpdateDrawRollItem. The Is and Get queries combine this state with the time module's
 * server clock to decide free draws, ticket draws and activity time, and they fill UseDrawItem
 * objects for the UI.
 */
using com.teldatia.game.protobuf;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DrawMachine : IComparable<DrawMachine>
{
    /// <summary>
    /// Supplies ServerTime for every free-draw and deadline check, so it must be assigned before
    /// SetDataFromServer runs.
    /// </summary>
    TimeModule m_timeModule;
    /// <summary>
    /// Looks up the player's ticket items by ID in OnUpdateDrawRollItem.
    /// </summary>
    ItemModule m_itemModule;

    DrawMachineData     m_drawMachineSetting;   /// 此抽獎機設定值
    DateTime            m_time_activityDeadline;    /// 活動截止時間
    DateTime            m_nextFreeDrawTime;     /// 下次免費抽獎時間
    Item                m_drawRoll_OnceDraw;    /// 單抽抽獎券
    Item                m_drawRoll_N_Draw;      /// 十連抽抽獎券

    /// <summary>
    /// Replaced by each SetDataFromServer; the getter turns the string "-1" into an empty string.
    /// </summary>
    String              mStr_DrawMachingTip  = string.Empty;    
    /// <summary>
    /// Starts true and changes only through SetIsOpen; nothing in this class reads it apart from
    /// IsOpen.
    /// </summary>
    bool                mIsOpenThisMachine   = true;
    /// <summary>
    /// Despite the name, true means the machine has no required-item rule or the player owns at
    /// least one required item; exposed as IsHasSpecialItem.
    /// </summary>
    bool                mIsNeedSpecialItem   = true;

    /// <summary>
    /// Only stored and returned through SetIsChange and IsChange; this class never sets it by
    /// itself.
    /// </summary>
    bool                mIsChange      = false;
    /// <summary>
    /// Table free draws minus the server's used count, so it can be zero or negative; only a value
    /// above 0 allows a free draw.
    /// </summary>
    int                 m_remainFreeDrawCount;  /// 剩餘免費抽獎次數
    /// <summary>
    /// Server targetCount; -1 or lower means no guarantee (see IsExistGuaranteeCount).
    /// </summary>
    int                 m_guaranteeCount;       /// 抽獎保底次數


    /// <summary>
    /// The texts, gift IDs and banners below are overwritten as a group by every SetDataFromServer
    /// call.
    /// </summary>
    String              mStr_OneDrawTip = string.Empty;
    String              mStr_OneDrawGetOtherItemName = string.Empty;
    int                 m_OneDrawGetOtherItemID = -1;
    String              mStr_N_DrawTip = string.Empty;
    String              mStr_N_DrawGetOtherItemName = string.Empty;
    int                 m_N_DrawGetOtherItemID = -1;
    String              mStr_SmallBanner = string.Empty;
    String              mStr_BigBanner = string.Empty;
    //-----------------------------------------------------------------------------------
    // Init
    //-----------------------------------------------------------------------------------
    private DrawMachine( DrawMachineNewDataClass iDrawMachineDataClz )
    {
        // The time module must be set before SetDataFromServer, which reads ServerTime in its
        // fallback branch.
        m_timeModule = Singleton<TimeModule>.Ins;

        m_itemModule = Singleton<ItemModule>.Ins;
        // The table row has to be loaded before SetDataFromServer, because that method reads
        // drawFreeTimes and drawFreeTimesCD through SettingData.
        m_drawMachineSetting = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<DrawMachineData>(ExcelEnum.DrawMachineData.drawMachineID, iDrawMachineDataClz.drawMachineID);

        SetDataFromServer(iDrawMachineDataClz);

        // A close time of 0 or less leaves the deadline at tick 0, which IsExistEndTime reads as
        // no deadline, so IsOnActivityTime stays true.
        Int64 mCloseTime = iDrawMachineDataClz.closeTime;
        if (mCloseTime > 0)
            m_time_activityDeadline = Utility.ServerLongToDateTime(mCloseTime);
        else
            m_time_activityDeadline = new DateTime(0);
        // Defaults to true and stays true when the group is null, the required-item list is empty,
        // or its first entry is -1, which marks no requirement.
        mIsNeedSpecialItem = true;
        if (m_drawMachineSetting.drawMachineGroupID != null)
        {
            if (m_drawMachineSetting.drawMachineGroupID.needItemID.Length > 0)
            {
                if (m_drawMachineSetting.drawMachineGroupID.needItemID[0] != -1)
                {
                    var mNeedItemArray = m_drawMachineSetting.drawMachineGroupID.needItemID;
                    bool IsOwn = false;

                    // Owning any one listed item with amount above 0 is enough; for example, with
                    // items [A, B] where A has amount 0 and B has 2, the loop stops at B and the
                    // result is true.
                    for (int i = 0; i < mNeedItemArray.Length; i++)
                    {
                        Item mItemData = Singleton<ItemModule>.Ins.GetItem(mNeedItemArray[i]);
                        if (mItemData != null && mItemData.amount > 0)
                            IsOwn = true;
                        if (IsOwn)
                            break;
                    }

                    mIsNeedSpecialItem = IsOwn;
                }
            }
        }

        // Runs last because it reads the ticket item IDs from SettingData, which must already be
        // loaded.
        OnUpdateDrawRollItem();
    }

    //-----------------------------------------------------------------------------------

    public int CompareTo(DrawMachine iOtherDrawMachine)
    {
        // Orders machines by their group's groupPriority in ascending order, so sorting a list
        // puts lower priority values first; both machines need a non-null drawMachineGroupID.
        return this.SettingData.drawMachineGroupID.groupPriority.CompareTo(iOtherDrawMachine.SettingData.drawMachineGroupID.groupPriority);
    }

    /// <summary>
    /// 增加提示
    /// </summary>
    public String Str_DrawMachingTip
    {
        get
        {
            // The server uses the string "-1" for no tip, so callers get an empty string instead.
            if(mStr_DrawMachingTip == "-1")
                return String.Empty;
           return mStr_DrawMachingTip;
        }
    }

    /// <summary>
    /// 是否開啟
    /// </summary>
    public bool IsOpen
    {
        get
        {
            return mIsOpenThisMachine;
        }

    }
    /// <summary>
    /// 是否擁有 Buff
    /// </summary>
    public bool IsHasSpecialItem
    {
        get
        {
            // Computed once in the constructor and not refreshed when the inventory changes later.
            return mIsNeedSpecialItem;
        }

    }
    /// <summary>
    /// 設置是否開啟
    /// </summary>
    public void SetIsOpen(bool iStatus)
    {
        mIsOpenThisMachine = iStatus;
    }

    /// <summary>
    /// 改變
    /// </summary>
    public bool IsChange
    {
        get
        {
            return mIsChange;
        }
    }

    /// <summary>
    /// 設置改變狀態
    /// </summary>
    public void SetIsChange(bool iIsChange)
    {
        mIsChange = iIsChange;
    }

    /// <summary>
    /// 一抽說明文字
    /// </summary>
    public String Str_OneDrawTip
    {
        get
        {
            return mStr_OneDrawTip;
        }
    }

    /// <summary>
    /// 一抽額外獎勵文字
    /// </summary>
    public String Str_OneDrawGetOtherItemName
    {
        get
        {
            return mStr_OneDrawGetOtherItemName;
        }
    }

    /// <summary>
    /// 一抽額外獎勵文字圖ID
    /// </summary>
    public int OneDrawGetOtherItemID
    {
        get
        {
            return m_OneDrawGetOtherItemID;
        }
    }

    /// <summary>
    /// 十連抽說明文字
    /// </summary>
    public String Str_N_DrawTip
    {
        get
        {
            return mStr_N_DrawTip;
        }
    }

    /// <summary>
    /// 十連抽額外獎勵文字
    /// </summary>
    public String Str_N_DrawGetOtherItemName
    {
        get
        {
            return mStr_N_DrawGetOtherItemName;
        }
    }


    /// <summary>
    /// 十連抽額外獎勵文字圖ID
    /// </summary>
    public int N_DrawGetOtherItemID
    {
        get
        {
            return m_N_DrawGetOtherItemID;
        }
    }
    /// <summary>
    /// 前往銀行活動小Banner
    /// </summary>
    public String SmallBanner
    {
        get
        {
            return mStr_SmallBanner;
        }
    }
    /// <summary>
    /// 前往銀行活動大Banner
    /// </summary>
    public String BigBanner
    {
        get
        {
            return mStr_BigBanner;
        }
    }
    //-----------------------------------------------------------------------------------
    /// <summary>
    /// 重置此抽獎種類的數值資料
    /// </summary>
    public void ResetMachineDat(int iMachineID)
    {
        // Replaces only the table row; the cached ticket items and the free-draw values from the
        // server stay as they are until OnUpdateDrawRollItem or SetDataFromServer runs again.
        m_drawMachineSetting = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<DrawMachineData>(ExcelEnum.DrawMachineData.drawMachineID, iMachineID);
    }
    /// <summary>
    /// Same as ResetMachineDat but takes an already loaded row instead of looking one up by machine
    /// ID.
    /// </summary>
    public void ResetMachineData(DrawMachineData iMachineData)
    {
        m_drawMachineSetting = iMachineData;
    }

    //-----------------------------------------------------------------------------------
    private String GetFormateCountForDrawRoll(int iItemAmount, int iRequireAmount)
    {
        // Fills the localized "fraction" text template with owned and required amounts, for
        // example 3 owned and 5 required give the template with {0}=3 and {1}=5.
        return string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.fraction), iItemAmount, iRequireAmount);
    }

    /// <summary>
    /// 設置伺服端得到的數值
    /// </summary>
    public void SetDataFromServer( DrawMachineNewDataClass iDrawMachineDataClass )
    {
        // Copies the server's texts and gift IDs directly, then derives the free-draw state from
        // them and the table row.
        mStr_OneDrawTip                = iDrawMachineDataClass.oneDrawDesc;
        mStr_OneDrawGetOtherItemName   = iDrawMachineDataClass.oneDrawOtherGift;
        mStr_DrawMachingTip            = iDrawMachineDataClass.activityTip ;
        m_OneDrawGetOtherItemID        = iDrawMachineDataClass.oneDrawOtherGiftID;
        mStr_N_DrawTip                 = iDrawMachineDataClass.tenDrawDesc;
        mStr_N_DrawGetOtherItemName    = iDrawMachineDataClass.tenDrawOtherGift;
        m_N_DrawGetOtherItemID         = iDrawMachineDataClass.tenDrawOtherGiftID;
        mStr_SmallBanner               = iDrawMachineDataClass.samllBanner;
        mStr_BigBanner                 = iDrawMachineDataClass.bigBanner;
        // Example: the table gives 3 free draws and the server reports 1 used, so 2 remain.
        m_remainFreeDrawCount          = GetFreeDrawCountOnSetting() - iDrawMachineDataClass.drawCount;
        m_guaranteeCount               = iDrawMachineDataClass.targetCount;

        // A next-free time is computed only when free draws remain and the table sets a cooldown,
        // as the last draw time plus drawFreeTimesCD seconds (TimeSpan hours, minutes, seconds).
        // Otherwise the time is set one minute before the current server time so
        // IsOverFreeDrawCDTime is already true.
        if (m_remainFreeDrawCount > 0 && IsExistFreeTimesCD())
            m_nextFreeDrawTime              = Utility.ServerLongToDateTime(iDrawMachineDataClass.lastDrawTime) + new TimeSpan(0, 0, SettingData.drawFreeTimesCD);
        else
            m_nextFreeDrawTime              = m_timeModule.ServerTime - new TimeSpan(0, 1, 0);
    }

    /// <summary>
    /// 更新本地端抽獎道具
    /// </summary>
    public void OnUpdateDrawRollItem()
    {
        // A ticket slot whose table entry is null keeps its previous cached Item, which starts as
        // null; a null cached item later counts as owning zero tickets.
        if (SettingData.drawCoin0PlanA != null)
            m_drawRoll_OnceDraw = m_itemModule.GetItem(GetDrawRollItem_OnceDraw().itemID);
        if (SettingData.drawCoin0PlanB != null)
            m_drawRoll_N_Draw = m_itemModule.GetItem(GetDrawRollItem_N_Draw().itemID);
    }

    /// <summary>
    /// 此抽獎機設定值
    /// </summary>
    public DrawMachineData SettingData
    {
        get
        {
            return m_drawMachineSetting;
        }
    }
    /// <summary>
    /// 得到呈現類型
    /// </summary>
    /// <returns></returns>
    public eDrawMahcineFeatureType Get_FeatureType()
    {
        // Only the first featureList entry decides the type; a null list or a first entry of -1
        // means no feature.
        if (SettingData.featureList == null)
            return eDrawMahcineFeatureType.Null;
        if (SettingData.featureList[0] == -1)
            return eDrawMahcineFeatureType.Null;

        if (SettingData.featureList[0].IsRoleInfo())
            return eDrawMahcineFeatureType.Role;
        else if (SettingData.featureList[0].IsEquip())
            return eDrawMahcineFeatureType.Equip;
        else if (SettingData.featureList[0].IsItem())
            return eDrawMahcineFeatureType.Item;
        else
        {
            // IDs that are neither role, equip nor item are logged and reported as Null.
            Debug.LogError("尚未處理到的 顯示獎勵累型 請檢察 featureList => " + SettingData.featureList[0]);
            return eDrawMahcineFeatureType.Null;
        }
    }
    /// <summary>
    /// 得到角色
    /// </summary>
    public List<RoleMain> GetLzt_FeatureRoles()
    {
        // Walks every featureList entry, skips -1 and non-role IDs, and builds a fresh initial
        // RoleMain for each remaining role ID in table order.
        List<RoleMain> mArray_RoleMain = new List<RoleMain>();
        var mFeaturnList = SettingData.featureList;
        int mCount = mFeaturnList.Length;
        for (int i = 0; i < mCount; i++)
        {
            if (mFeaturnList[i] != -1 && mFeaturnList[i].IsRoleInfo())
            {
                var mData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<RoleInfoData>(ExcelEnum.RoleInfoData.roleID, SettingData.featureList[i]);
                if (mData != null)
                {
                    RoleMain mRoleMain = RoleMain.GetInitialRole(mData);
                    // The battle values are initialized and the battle number is computed before
                    // the role is added, so the returned roles are ready for display.
                    BattleValueFormula.Ins.InitRoleInfo(mRoleMain, mRoleMain.ExtraPowerRate);
                    mRoleMain.GetBattleNumber();
                    mArray_RoleMain.Add(mRoleMain);
                }
                else
                {
                    Debug.LogError("DrawMachineData表, MachineID : " + MachineID +" 的featureList有問題，請確認登入時的表檢查是否有異常訊息");
                    // A role ID with no RoleInfoData row is logged, the loading view is hidden,
                    // and that entry is left out of the result.
                    Singleton<LoadingViewModule>.Ins.Loading(false, false);
                }
            }
        }
        return mArray_RoleMain;
    }
    /// <summary>
    /// 得到特色裝備
    /// </summary>
    public List<Equip> GetLzt_FeatureEquips()
    {
        // Each equip ID in featureList becomes a new Equip of amount 1 in table order; -1 and
        // other kinds are skipped.
        List<Equip> mArray_RoleMain = new List<Equip>();
        var mFeaturnList = SettingData.featureList;
        int mCount = mFeaturnList.Length;
        for (int i = 0; i < mCount; i++)
        {
            if (mFeaturnList[i] != -1 && mFeaturnList[i].IsEquip())
            {
                mArray_RoleMain.Add(new Equip(SettingData.featureList[i], 1));
            }
        }
        return mArray_RoleMain;
    }
    /// <summary>
    /// 得到特色道具
    /// </summary>
    public List<Item> GetLzt_FeatureItems()
    {
        // Each item ID in featureList becomes a new Item of amount 1 in table order; -1 and other
        // kinds are skipped.
        List<Item> mArray_RoleMain = new List<Item>();
        var mFeaturnList = SettingData.featureList;
        int mCount = mFeaturnList.Length;
        for (int i = 0; i < mCount; i++)
        {
            if (mFeaturnList[i] != -1 && mFeaturnList[i].IsItem())
            {
                mArray_RoleMain.Add(new Item(SettingData.featureList[i], 1));
            }
        }
        return mArray_RoleMain;
    }

    /// <summary>
    /// get 下次免費抽獎時間
    /// </summary>
    public DateTime GetNextFreeDrawTime()
    {
        return m_nextFreeDrawTime;
    }
    /// <summary>
    /// get 抽獎機器上的免費抽獎次數
    /// </summary>
    public int GetFreeDrawCountOnSetting()
    {
        // Read live from the table, while GetRemainFreeDrawCount returns the value stored at the
        // last SetDataFromServer.
        return SettingData.drawFreeTimes;
    }
    /// <summary>
    /// get 剩餘免費抽獎次數
    /// </summary>
    public int GetRemainFreeDrawCount()
    {
        return m_remainFreeDrawCount;
    }
    /// <summary>
    /// get 抽獎保底次數
    /// </summary>
    private int GetGuaranteeCount()
    {
        return m_guaranteeCount;
    }

    //-----------------------------------------------------------------------------------

    /// <summary>
    /// get 抽機器ID
    /// </summary>
    public int MachineID
    {
        get
        {
            return SettingData.drawMachineID;
        }
    }

    /// <summary>
    /// get 抽機器群組ID
    /// </summary>
    public int GroupID
    {
        get
        {
            // Unlike IsSameGroup, this does not check drawMachineGroupID for null.
            return SettingData.drawMachineGroupID.drawMachineGroupID;
        }
    }

    /// <summary>
    /// get    1抽 基本道具消耗量
    /// </summary>
    public int GetCost_OnceDraw()
    {
        return SettingData.drawRequirePlanA;
    }
    /// <summary>
    /// get    10抽 基本道具消耗量
    /// </summary>
    public int GetCost_N_Draw()
    {
        return SettingData.drawRequirePlanB;
    }
    /// <summary>
    /// get    1抽 扣除 抽獎券 的基本道具消耗量
    /// </summary>
    public int GetCost_DrawRoll_OnceDraw()
    {
        // Number of single-draw tickets one single draw consumes; the multi-draw fallback
        // multiplies it by GetDrawTimes_N_Draw.
        return SettingData.drawRequire0PlanA;
    }
    /// <summary>
    /// get    10抽 扣除 抽獎券 的基本道具消耗量
    /// </summary>
    public int GetCost_DrawRoll_N_Draw()
    {
        return SettingData.drawRequire0PlanB;
    }
    /// <summary>
    /// get    單抽 的抽取次數
    /// </summary>
    public int GetDrawTimes_OnceDraw()
    {
        return SettingData.drawTimesPlanA;
    }
    /// <summary>
    /// get    多抽 的抽取次數
    /// </summary>
    public int GetDrawTimes_N_Draw()
    {
        return SettingData.drawTimesPlanB;
    }
    /// <summary>
    /// get    單抽 的額外獎勵
    /// </summary>
    public int GetBonusAmount_OnceDraw()
    {
        return 0;
    }
    /// <summary>
    /// get    多抽 的額外獎勵
    /// </summary>
    public int GetBonusAmount_N_Draw()
    {
        return 0;
    }
    /// <summary>
    /// 得到額外獎勵道具
    /// </summary>
    /// <returns></returns>
    public ItemData GetBonusItem()
    {
        return null;
    }
    /// <summary>
    /// 得到額外獎勵道具
    /// </summary>
    /// <returns></returns>
    public ItemData GetBonusItem(eDrawPlane iType)
    {
        // Every plan other than SingleDraw reads the multi-draw bonus B.
        if (iType == eDrawPlane.SingleDraw)
            return SettingData.drawGainBonusA;
        else
            return SettingData.drawGainBonusB;
    }

    /// <summary>
    /// get    抽獎機的 1抽 基礎 道具
    /// </summary>
    public ItemData GetCostItem_OnceDraw()
    {
        return SettingData.drawCoinPlanA;
    }
    /// <summary>
    /// get    抽獎機的 10抽 基礎 道具
    /// </summary>
    public ItemData GetCostItem_N_Draw()
    {
        return SettingData.drawCoinPlanB;
    }
    /// <summary>
    /// get    抽獎機的 1抽 扣除 抽獎券道具
    /// </summary>
    public ItemData GetDrawRollItem_OnceDraw()
    {
        return SettingData.drawCoin0PlanA;
    }
    /// <summary>
    /// get    抽獎機的 10抽 扣除 抽獎券道具
    /// </summary>
    public ItemData GetDrawRollItem_N_Draw()
    {
        return SettingData.drawCoin0PlanB;
    }

    /// <summary>
    /// 是否是相同抽獎機的 ID
    /// </summary>
    public bool IsSameMachineID(int iMachineID)
    {
        return this.MachineID.Equals(iMachineID);
    }

    /// <summary>
    /// 是否是相同抽獎機的 群組ID
    /// </summary>
    public bool IsSameGroup(int iGroupID)
    {
        // Returns false instead of throwing when the table row or its group is missing.
        if (m_drawMachineSetting != null)
            if ( m_drawMachineSetting.drawMachineGroupID != null)
                return m_drawMachineSetting.drawMachineGroupID.drawMachineGroupID.Equals(iGroupID);
        return false;
    }
    /// <summary>
    /// 是否存在抽獎保底次數
    /// </summary>
    public bool IsExistGuaranteeCount()
    {
        // A guarantee count of 0 still counts as existing; only -1 or lower does not.
        return this.GetGuaranteeCount() > -1;
    }
    /// <summary>
    /// 是否存在額外獎勵道具
    /// </summary>
    public bool IsExistDrawBonusReward()
    {
        // Because the parameterless GetBonusItem returns null, this is false; the overload taking
        // a plan reads the table.
        return this.GetBonusItem() != null;
    }
    /// <summary>
    /// 是否存在額外獎勵道具
    /// </summary>
    public bool IsExistDrawBonusReward(eDrawPlane iType)
    {
        return this.GetBonusItem(iType) != null;
    }
    /// <summary>
    /// 是否存在下次免費抽獎時間
    /// </summary>
    public bool IsExistNextFreeDrawTime()
    {
        // After SetDataFromServer, the stored time is either the last draw plus the cooldown or
        // one minute before server time.
        return this.GetNextFreeDrawTime().Ticks > 0;
    }
    /// <summary>
    /// 是否存在免費抽獎冷卻時間
    /// </summary>
    public bool IsExistFreeTimesCD()
    {
        return SettingData.drawFreeTimesCD > 0;
    }
    /// <summary>
    /// 是否是一般抽獎機
    /// </summary>
    public bool IsGeneralDraw()
    {
        return IsSameMachineID(RPS_Const.GeneralDrawMachineID);
    }
    /// <summary>
    /// 是否是英雄抽獎機
    /// </summary>
    public bool IsHeroDraw()
    {
        return IsSameMachineID(RPS_Const.HeroDrawMachineID);
    }
    /// <summary>
    /// 是否是通用版型
    /// </summary>
    public bool IsGenericLayout()
    {
        // Throws if featureList is null, unlike Get_FeatureType.
        return SettingData.featureList[0] == -1;
    }
    /// <summary>
    /// 是否在能夠免費抽取
    /// </summary>
    public bool IsCanFreeDraw()
    {
        // Both conditions must hold: for example, 2 free draws remaining but a next-free time
        // still in the future gives false.
        return IsRemainFreeDrawCount() && IsOverFreeDrawCDTime();
    }
    /// <summary>
    /// 是否超過下次免費抽取時間
    /// </summary>
    public bool IsOverFreeDrawCDTime()
    {
        // True only once the server time is strictly past the stored next-free time.
        return (m_timeModule.ServerTime - GetNextFreeDrawTime()).Ticks > 0;
    }
    /// <summary>
    /// 是否還有剩餘免費抽獎次數
    /// </summary>
    public bool IsRemainFreeDrawCount()
    {
        return GetRemainFreeDrawCount() > 0;
    }
    /// <summary>
    /// 是否在能夠免費抽取 或 是使用抽獎券抽取
    /// </summary>
    public bool IsCanFreeOrUseRollDraw()
    {
        // Either ticket check runs the full cost comparison, including the multi-draw fallback to
        // single tickets.
        return IsCanFreeDraw() || this.IsCanDrawUseRoll_OnceDraw() || this.IsCanDrawUseRoll_N_Draw();
    }
    /// <summary>
    /// 是否距離抽獎保底次數還差 iCount 次
    /// </summary>
    public bool IsGuaranteeCountSmallThan(int iCount)
    {
        // Compares the raw server count, so a count of -1 (no guarantee) is smaller than any
        // iCount of 0 or more.
        return GetGuaranteeCount() < iCount;
    }
    /// <summary>
    /// 是否能夠使用抽獎券進行抽獎 [單抽]
    /// </summary>
    public bool IsCanDrawUseRoll_OnceDraw()
    {
        DrawMachine.UseDrawItem mUseDrawItem;
        // Discards the UseDrawItem and keeps only the yes or no result.
        return IsCanDrawUseRoll_OnceDraw(out mUseDrawItem);
    }
    /// <summary>
    /// 是否能夠使用抽獎券進行抽獎 [多抽]
    /// </summary>
    public bool IsCanDrawUseRoll_N_Draw()
    {
        DrawMachine.UseDrawItem mUseDrawItem;
        return IsCanDrawUseRoll_N_Draw(out mUseDrawItem);
    }
    /// <summary>
    /// 是否能夠使用抽獎券進行抽獎 [單抽]
    /// </summary>
    public bool IsCanDrawUseRoll_OnceDraw(out DrawMachine.UseDrawItem iOut_UseDrawItem)
    {
        int mItemAmount;
        return IsRemainDrawRollItem_OnceDraw(out mItemAmount, out iOut_UseDrawItem);
    }
    /// <summary>
    /// 剩餘 單抽道具 的數量
    /// </summary>
    private bool IsRemainDrawRollItem_OnceDraw(out int iOut_ItemAmount)
    {
        // The amount is read from the Item cached by OnUpdateDrawRollItem; a null cache yields 0.
        iOut_ItemAmount = 0;

        if (IsExistItemDrawRoll_OnceDraw())
            iOut_ItemAmount = m_drawRoll_OnceDraw.amount;

        // Any positive amount counts here; the callers compare the amount with the cost.
        return iOut_ItemAmount > 0;
    }
    /// <summary>
    /// 剩餘 單抽 的可使用道具內容
    /// </summary>
    private bool IsRemainDrawRollItem_OnceDraw(out int iOut_ItemAmount, out DrawMachine.UseDrawItem iOut_UseDrawItem)
    {
        // Always returns a new UseDrawItem, even when the check fails; its fields are then left at
        // their defaults.
        iOut_UseDrawItem = new DrawMachine.UseDrawItem();

        // Succeeds only when the owned amount covers drawRequire0PlanA; for example, 2 owned
        // against a cost of 3 fails.
        if (IsRemainDrawRollItem_OnceDraw(out iOut_ItemAmount) && iOut_ItemAmount >= GetCost_DrawRoll_OnceDraw())
        {
            iOut_UseDrawItem.ItemSetting    = GetDrawRollItem_OnceDraw();
            iOut_UseDrawItem.FormatCount    = GetFormateCountForDrawRoll(iOut_ItemAmount, GetCost_DrawRoll_OnceDraw());
            iOut_UseDrawItem.RequireAmount  = GetCost_DrawRoll_OnceDraw();
            return true;
        }
        return false;
    }
    /// <summary>
    /// 是否能夠使用抽獎券進行抽獎 [多抽]
    /// </summary>
    public bool IsCanDrawUseRoll_N_Draw(out DrawMachine.UseDrawItem iOut_UseDrawItem)
    {
        // As in the single-draw case, the out object is always new and stays at its defaults when
        // this returns false.
        iOut_UseDrawItem = new DrawMachine.UseDrawItem();
        // Dedicated multi-draw tickets are checked first and win whenever they cover
        // drawRequire0PlanB.
        if (IsExistItem_DrawRoll_N_Draw())
        {
            int mItemAmount = m_drawRoll_N_Draw.amount;

            if (mItemAmount >= GetCost_DrawRoll_N_Draw())
            {
                iOut_UseDrawItem.ItemSetting   = GetDrawRollItem_N_Draw();
                iOut_UseDrawItem.FormatCount   = GetFormateCountForDrawRoll(mItemAmount, GetCost_DrawRoll_N_Draw());
                iOut_UseDrawItem.RequireAmount = GetCost_DrawRoll_N_Draw();
                return true;
            }
        }

        // Fallback: single-draw tickets can pay for a multi draw at the single ticket cost times
        // the multi draw count.
        int mItemSingle;
        if (IsRemainDrawRollItem_OnceDraw(out mItemSingle))
        {
            // Example: a single ticket cost of 1 and 10 draws need 10 single tickets, so owning 12
            // succeeds with RequireAmount 10, while owning 7 returns false.
            int mRequire = GetCost_DrawRoll_OnceDraw() * GetDrawTimes_N_Draw();
            if (mItemSingle >= mRequire)
            {
                iOut_UseDrawItem.ItemSetting    = GetDrawRollItem_OnceDraw();
                iOut_UseDrawItem.FormatCount    = GetFormateCountForDrawRoll(mItemSingle, mRequire);
                iOut_UseDrawItem.RequireAmount  = mRequire;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 是否存在獨立的 單抽抽獎道具
    /// </summary>
    private bool IsExistItemDrawRoll_OnceDraw()
    {
        return m_drawRoll_OnceDraw != null;
    }
    /// <summary>
    /// 是否存在獨立的 多抽抽獎道具
    /// </summary>
    private bool IsExistItem_DrawRoll_N_Draw()
    {
        return m_drawRoll_N_Draw != null;
    }
    /// <summary>
    /// 是否有特定抽獎平面可使用抽獎券抽獎
    /// </summary>
    public bool IsCanDrawUseRollBy(eDrawPlane ieDrawPlane, out DrawMachine.UseDrawItem iUseDrawItem)
    {
        // Any plan other than SingleDraw is treated as the multi draw here and in GetBonusItem and
        // GetDrawTimes.
        if (ieDrawPlane == eDrawPlane.SingleDraw)
            return IsCanDrawUseRoll_OnceDraw(out iUseDrawItem);
        else
            return IsCanDrawUseRoll_N_Draw(out iUseDrawItem);
    }

    /// <summary>
    /// 是在抽獎池劇情事件
    /// </summary>
    public bool IsContainRewardPool(int iRewardPoolID)
    {
        // Matches the three single-draw phase pools and the ten-draw reward pool from the table
        // row.
        return iRewardPoolID.Equals(SettingData.drawSinglePhase1)
            || iRewardPoolID.Equals(SettingData.drawSinglePhase2)
            || iRewardPoolID.Equals(SettingData.drawSinglePhase3)
            || iRewardPoolID.Equals(SettingData.drawTenReward);
    }

    /// <summary>
    /// 得到抽獎次數
    /// </summary>
    public int GetDrawTimes(eDrawPlane ieDrawPlane)
    {
        if (ieDrawPlane == eDrawPlane.SingleDraw)
            return GetDrawTimes_OnceDraw();
        else
            return GetDrawTimes_N_Draw();
    }


    /// <summary>
    /// 抽獎機介面校名、圖示
    /// </summary>
    public String GetUIRes_MachineName()
    {
        return string.Empty;
    }
    /// <summary>
    /// 抽獎機介面開始頁 下方 Banner
    /// </summary>
    public String GetUIRes_FlagshipBanner()
    {
        return string.Empty;
    }
    /// <summary>
    /// 得到圖片位置 1抽 基礎 道具
    /// </summary>
    public String GetUIRes_BaseItemIcon_OnceDraw()
    {
        // Throws if the table has no drawCoinPlanA item; the multi-draw icon below has the same
        // requirement for drawCoinPlanB.
        return GetCostItem_OnceDraw().uiAssetID;
    }
    /// <summary>
    /// 得到圖片位置 10抽 基礎 道具
    /// </summary>
    public String GetUIRes_BaseItemIcon_N_Draw()
    {
        return GetCostItem_N_Draw().uiAssetID;
    }
    /// <summary>
    /// 得到圖片位置 額外獎勵道具
    /// </summary>
    /// <returns></returns>
    public String GetUIRes_BonusIcon()
    {
        // GetBonusItem() always returns null, so this returns an empty string.
        ItemData mBonusItem = GetBonusItem();
        return mBonusItem != null ? mBonusItem.uiAssetID : string.Empty;
    }
    //-----------------------------------------------------------------------------------
    /// <summary>
    /// 表示頗錄獎分類的字串
    /// </summary>
    public String GetStr_GainItem()
    {
        return string.Empty;
    }
    /// <summary>
    /// 10抽結束動畫上方文字 '累積' + GetStr_GainItemWhenDraw + '進化道具增加'
    /// </summary>
    public String GetStr_GainItemWhenDraw_N_times()
    {
        // Counts above 1 fill the count into drawGuaranteeTipPlanA (for example 5 gives that
        // template with {0}=5); counts of 1 or less use gCDrawTip as is.
        if (GetGuaranteeCount() > 1)
            return string.Format(SettingData.drawGuaranteeTipPlanA, GetGuaranteeCount());
        else
            return SettingData.gCDrawTip;
    }
    /// <summary>
    /// 10抽特色角色下方文字
    /// </summary>
    /// <returns></returns>
    public String GetStr_GainItemWhenTenDraw()
    {
        return SettingData.drawGuaranteeTipPlanB;
    }
    /// <summary>
    /// 回傳抽獎種類的推薦物件的 ctr name 
    /// </summary>
    public String GetStr_FlagshipObj()
    {
        return string.Empty;
    }
    /// <summary>
    /// 回傳抽獎種類的名稱
    /// </summary>
    public String GetStr_MachineName()
    {
        // Returns an empty name when the machine has no group.
        if (SettingData.drawMachineGroupID != null)
            return SettingData.drawMachineGroupID.activityName;
        else
            return string.Empty;
    }
    //-----------------------------------------------------------------------------------

    /// <summary>
    /// 開放時間 到 截止時間 的剩餘時間
    /// </summary>
    public TimeSpan GetTimeSpane_Deadline()
    {
        // The result is negative once the deadline has passed; with no deadline (tick 0) it is
        // always negative, which is why IsOnActivityTime checks IsExistEndTime first.
        return this.m_time_activityDeadline - m_timeModule.ServerTime;
    }

    /// <summary>
    /// 是在活動時間內
    /// </summary>
    public bool IsOnActivityTime()
    {
        // A machine without a close time is always in its activity time; otherwise it is in its
        // activity time until the deadline passes.
        return !IsExistEndTime() ? true : GetTimeSpane_Deadline().Ticks > 0;
    }

    /// <summary>
    /// 活動截止時間是否存在
    /// </summary>
    public bool IsExistEndTime()
    {
        // Tick 0 is the constructor's marker for a server close time of 0 or less.
        return m_time_activityDeadline.Ticks != 0;
    }
    //-----------------------------------------------------------------------------------



    public static implicit operator DrawMachine(DrawMachineNewDataClass iDrawMachineDataClass)
    {
        // Every conversion builds a new machine and reads the table row, the inventory and the
        // server clock at that moment.
        return new DrawMachine(iDrawMachineDataClass);
    }

    /// <summary>
    /// 單抽或多抽使用的專屬道具
    /// </summary>
    public class UseDrawItem
    {
        /// <summary>
        /// The ticket item to consume, either the dedicated ticket or the single ticket used as a
        /// fallback for multi draws.
        /// </summary>
        public ItemData     ItemSetting;
        /// <summary>
        /// Owned versus required text built by GetFormateCountForDrawRoll.
        /// </summary>
        public String       FormatCount;
        /// <summary>
        /// Ticket count the chosen draw consumes, already multiplied when single tickets pay for a
        /// multi draw.
        /// </summary>
        public int          RequireAmount;
    }

    /// <summary>
    /// Returned by Get_FeatureType; Null marks a missing or unrecognized feature entry.
    /// </summary>
    public enum eDrawMahcineFeatureType
    {
        Null = -1,
        Item = 0,
        Role = 1,
        Equip = 2,
        Max = 3,
    }
    //-----------------------------------------------------------------------------------
}
