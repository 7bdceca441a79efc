/*
 * Works out, for one role, whether each growth feature (promotion, equipment, fate equipment,
 * skill upgrade and evolution) has something the player can act on, which drives its red-dot
 * marker. The constructor maps every eRedDotType except Equipment to a check method. IsRedDotBy
 * looks one check up, and Equipment combines the red and blue checks; IsShowRedDot stops at the
 * first check that passes. The checks rely on helper arrays of TransformItem, SkillUpgrade and
 * FateEquipState objects, built lazily, which query the role, the backpack and the player's coins
 * and skill points each time. SrotHeroOrder is a separate comparer that orders roles by power,
 * level, quality or star.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using RPSUtility;


/// <summary>
/// 每個角色都需要有的成長系統
/// </summary>
public class RoleMainInGrowth : RoleMainWithShred
{
    /// <summary>
    /// 七日裝備模組
    /// </summary>
    private EquipModule m_eqModule;
    /// <summary>
    /// 每個項目會檢查的紅點方式 - Key:eRedDotType, Value:System.Func&lt; bool &gt;, 
    /// </summary>
    private ListDictionary m_lztDic_eRedDot;

    /// <summary>
    /// Built from the role's evolution material setting and rebuilt only when that setting object
    /// changes; see GetAry_TransformerItem.
    /// </summary>
    private TransformItem[] m_ary_TransformerMaterial;
    /// <summary>
    /// Built once, on first use, from the role's upgradable skills.
    /// </summary>
    private SkillUpgrade[] m_ary_SkillUpgrade;
    /// <summary>
    /// Built once, on first use, from the role's equipment-type destinies.
    /// </summary>
    private FateEquipState[] m_ary_FateEquipState;

    /// <summary>
    /// 快取 進化的材料設定
    /// </summary>
    private RoleQualityMaterialData m_cache_TransformSetting = new RoleQualityMaterialData();
    

    public RoleMainInGrowth(RoleMain iRole)
        :base(iRole)
    {
        m_eqModule = Singleton<EquipModule>.Ins;
        // ListDictionary keeps insertion order, so this registration order is also the order
        // IsShowRedDot runs the checks in. Equipment gets no entry because IsRedDotBy treats it as
        // Equipment_Red or Equipment_Blue.
        m_lztDic_eRedDot = new ListDictionary();
        m_lztDic_eRedDot.Add(eRedDotType.SkillUpgrade, new Func<bool>(IsRedDot_forSkillUpgrade));
        m_lztDic_eRedDot.Add(eRedDotType.Equipment_Red, new Func<bool>(IsRedDot_forEquipment_Red));
        m_lztDic_eRedDot.Add(eRedDotType.Fate, new Func<bool>(IsRedDot_forEqFate));
        m_lztDic_eRedDot.Add(eRedDotType.Equipment_Blue, new Func<bool>(IsRedDot_forEquipment_Blue));
        m_lztDic_eRedDot.Add(eRedDotType.Transformer, new Func<bool>(IsRedDot_forTransformer));
        m_lztDic_eRedDot.Add(eRedDotType.BasisInfo, new Func<bool>(IsRedDot_forBasisInfo));
    }

    /// <summary>
    /// 依指定的類型檢查是否有紅點
    /// </summary>
    /// <param name="ieRedDotType"></param>
    /// <returns></returns>
    public bool IsRedDotBy(eRedDotType ieRedDotType)
    {
        // Equipment is handled before the lookup because it has no delegate of its own. Every
        // other enum value is registered in the constructor, and the stored object is cast back to
        // Func<bool> to run it.
        bool isShowRedDot = (ieRedDotType == eRedDotType.Equipment ? IsRedDot_forEquipment() : (m_lztDic_eRedDot[ieRedDotType] as Func<bool>).Invoke());
        return isShowRedDot;
    }

    /// <summary>
    /// 是否有任何元素在顯示紅點的狀態
    /// </summary>
    /// <returns></returns>
    public bool IsShowRedDot()
    {
        // Returns true as soon as one registered check passes, so later checks are not run.
        // Equipment is covered through its Red and Blue entries, and Fate and Equipment_Blue run
        // the same check.
        foreach (Func<bool> ie_Func in m_lztDic_eRedDot.Values)
        {
            if (ie_Func.Invoke())
            { return true; }
        }
        return false;
    }

    /// <summary>
    /// Returns the cached array that GetAry_TransformerItem keeps, so every caller shares one
    /// instance.
    /// </summary>
    public TransformItem[] ToTransformerItem()
    {
        return GetAry_TransformerItem();
    }

    private TransformItem CreateTransformerItem(RoleQualityMaterialData.MaterialItem iTransfer)
    {
        // Pairs the backpack entry for the material's item ID with the amount the setting
        // requires; TransformItem refreshes that entry later if it has no serial ID yet.
        return new TransformItem(m_itemModule.GetItem(iTransfer.Material.itemID), iTransfer.ReqAmount);
    }

    private TransformItem[] GetAry_TransformerItem()
    {
        RoleQualityMaterialData setting = GetRole().RoleDataSetting.qualityUpMaterial;
        // Compares against the last seen setting, so the array is rebuilt only when the role's
        // qualityUpMaterial object changes. The cache field starts as a fresh instance rather than
        // null, so the first call builds the array even when the role's setting is null.
        if (m_cache_TransformSetting != setting)
        {
            m_cache_TransformSetting = setting;
            // A null setting yields an empty array, which IsRedDot_forTransformer then treats as
            // needing no materials.
            if (setting != null)
            {
                RoleQualityMaterialData.MaterialItem[] aryMaTerialItems = setting.GetAry_MaterialItem();
                m_ary_TransformerMaterial = new TransformItem[aryMaTerialItems.Length];
                for (int iMaterialIndex = 0; iMaterialIndex < aryMaTerialItems.Length; iMaterialIndex++)
                {
                    m_ary_TransformerMaterial[iMaterialIndex] = CreateTransformerItem(aryMaTerialItems[iMaterialIndex]);
                }
            }
            else
            { m_ary_TransformerMaterial = new TransformItem[0]; }
        }
        return m_ary_TransformerMaterial;
    }

    private SkillUpgrade[] GetAry_SkillUpgrade()
    {
        // Built only once, so later changes to the role's upgradable skills are not picked up.
        // Each SkillUpgrade still re-reads its skill from the role on every query.
        if (m_ary_SkillUpgrade == null)
        {
            Skill[] ary_SkillUpgrade = GetRole().GetUpgardeSkills();
            m_ary_SkillUpgrade = new SkillUpgrade[ary_SkillUpgrade.Length];
            for (int ii = 0; ii < ary_SkillUpgrade.Length; ii++)
            {
                // Only the skill type is stored; TargetSkill looks the Skill up from the role
                // again each time.
                m_ary_SkillUpgrade[ii] = new SkillUpgrade(GetRole(),  ary_SkillUpgrade[ii].SkillType);
            }
        }
        return m_ary_SkillUpgrade;
    }

    private FateEquipState[] GetAry_FateEquipState()
    {
        if (m_ary_FateEquipState == null)
        {
            List<RoleDestiny> aglzt_RoleDestiny = GetRole().GetAllRoleDestiny();
            // Capacity 6 is only a starting size; the list grows as needed and is then copied into
            // an array of exact length.
            List<FateEquipState> ary_Buffer = new List<FateEquipState>(6);
            foreach (RoleDestiny ap_FateInfo in aglzt_RoleDestiny)
            {
                // Only destinies whose fate type is equipment get a state object, which is all
                // IsRedDot_forEqFate checks.
                if (ap_FateInfo.IsFateType_Equip())
                {
                    ary_Buffer.Add(new FateEquipState(ap_FateInfo));
                }
            }
            m_ary_FateEquipState = new FateEquipState[ary_Buffer.Count];
            ary_Buffer.CopyTo(m_ary_FateEquipState);
        }
        return m_ary_FateEquipState;
    }

    #region :::::::::: 角色可升級的  > 紅點顯示 ::::::::::

    /// <summary>
    /// 基本資訊的紅點會依照各角色的升階結果決定
    /// </summary>
    private bool IsRedDot_forBasisInfo()
    {
        return IsCanPromote();
    }

    /// <summary>
    /// 裝備的紅點 包含紅(八色) 及 藍(七日)
    /// </summary>
    private bool IsRedDot_forEquipment()
    {
        // Goes through IsRedDotBy so that both halves use the registered delegates.
        return IsRedDotBy(eRedDotType.Equipment_Red) || IsRedDotBy(eRedDotType.Equipment_Blue);
    }

    private bool IsRedDot_forEquipment_Red()
    {
        return m_eqModule.IsExistNotEquipBestEqforRole(GetRole());
    }

    private bool IsRedDot_forEquipment_Blue()
    {
        // Blue equipment uses the same check as Fate.
        return IsRedDot_forEqFate();
    }

    /// <summary>
    /// 技能升級紅點檢查
    /// </summary>
    /// <returns></returns>
    private bool IsRedDot_forSkillUpgrade()
    {
        // True on the first skill whose state is CanUpgrade; an empty skill array gives false.
        foreach (SkillUpgrade ie_Skill in GetAry_SkillUpgrade())
        {
            if (ie_Skill.IsSkillCanUpgrade())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 天命神力進化(角色進化)紅點檢查
    /// </summary>
    /// <returns></returns>
    private bool IsRedDot_forTransformer()
    {
        // A next evolution model must exist first; without one, the materials, level and star are
        // not checked at all.
        bool isShowRedDot = GetRole().IsExistNextStepModel();
        if (isShowRedDot)
        {
            foreach (TransformItem ie_Item in GetAry_TransformerItem())
            {
                // Any material short of its requirement clears the flag, and the loop cannot set
                // it back, so an empty material list counts as satisfied. Example: 3 owned against
                // 5 required gives false.
                if (!ie_Item.IsEnoughToTransfer()) 
                { isShowRedDot = false; }
            }
            if (isShowRedDot)
            { 
                // Level and star requirements are checked last, and only when every material is
                // sufficient.
                isShowRedDot = GetRole().IsProcureToTransform_Lv() && GetRole().IsProcureToTransform_Star();
            }
        }
        return isShowRedDot;
    }


    /// <summary>
    /// 天命裝備(溢界化石)紅點
    /// </summary>
    /// <returns></returns>
    private bool IsRedDot_forEqFate()
    {
        List<Equip> lztS_TargetEquip;           //是否有擁有的因果裝備
        bool isS_EquipAspirin;                  //這些因果裝備是否是可以被負責角色裝備的
        foreach (FateEquipState ie_FateEq in GetAry_FateEquipState())
        {
            // Order matters: IsOwnedFateEquip fills lztS_TargetEquip for the next call, and
            // isS_EquipAspirin is assigned only by IsEquippedbyMasterRole, so && short-circuiting
            // sets both before they are read. A state qualifies when its fate is inactive, some
            // equipment for it is owned, none of that equipment is on this role, and it can be
            // equipped.
            if (!ie_FateEq.IsFateActively() && ie_FateEq.IsOwnedFateEquip(out lztS_TargetEquip) && !ie_FateEq.IsEquippedbyMasterRole(lztS_TargetEquip, out isS_EquipAspirin) && isS_EquipAspirin)
            {//[因果不為武繪], [擁有者是空的或是別人] 與 [這些因果武器是可以裝備的]
                return true;
            }
        }
        return false;
    }
    #endregion :::::: 角色可升級的  > 紅點顯示 :::::::

    #region :::::::::: 設定的資料類別(C#) ::::::::::
    /// <summary>
    /// 檢查哪個項目的紅點
    /// </summary>
    public enum eRedDotType
    {
        /// <summary>基本資訊</summary>
         BasisInfo,
        /// <summary>裝備</summary>
         Equipment,
        /// <summary>紅色裝備</summary>
         Equipment_Red,
        /// <summary>藍色裝備</summary>
         Equipment_Blue,
        /// <summary>技能升級</summary>
         SkillUpgrade,
        /// <summary>進化</summary>
         Transformer,
        /// <summary>因果</summary>
         Fate,
    }

    /// <summary>
    /// 技能升級的狀態
    /// </summary>
    public enum eSkillState
    {
        /// <summary>技能等級已達上限</summary>
         SkillLvMax,
        /// <summary>角色等級不足</summary>
         RoleLvLimit,
        /// <summary>金錢不足</summary>
         MoneyLimit,
        /// <summary>技能點不足</summary>
         SkillPointLimit,
        /// <summary>角色品質不足</summary>
         RoleStateLimit,
        /// <summary>可以升級</summary>
         CanUpgrade,
        /// <summary>鎖定</summary>
         LockState,
    }

    /// <summary>
    /// 進化子項目
    /// </summary>
    public class TransformItem
    {
        /// <summary>
        /// Backpack entry; CheckItemExistInBackpack may swap it for a fresh one.
        /// </summary>
        private Item m_atBackpack;
        private int m_requireAmount;

        public TransformItem(Item iAtBackpack, int iRequireAmount)
        {
            m_atBackpack = iAtBackpack;
            m_requireAmount = iRequireAmount;
        }

        /// <summary>
        /// Refreshes the item first, so an entry with no serial ID is replaced by the real backpack
        /// entry before its amount is compared.
        /// </summary>
        public bool IsEnoughToTransfer()
        {
            CheckItemExistInBackpack();
            // Example: 5 owned against 5 required passes, and 4 owned fails.
            return m_atBackpack.amount >= m_requireAmount;
        }

        public Item ToItem()
        {
            return m_atBackpack;
        }

        public int GetRequireAmount()
        {
            return m_requireAmount;
        }

        /// <summary>
        /// 檢查物品是否為有效的 ， 如果無效就從背包將物品更新
        /// </summary>
        private void CheckItemExistInBackpack()
        {
            // A serial ID of zero or less marks an entry not yet tied to a backpack record. Once a
            // positive one is stored, no further lookups happen.
            if (m_atBackpack.serialID <= 0)
            {
                Item fb_item = Singleton<ItemModule>.Ins.GetItem(m_atBackpack.itemID);
                // If the lookup also has no serial ID, the old entry is kept and the check repeats
                // on the next call.
                if (fb_item.serialID > 0)
                {//與之相同的物品在背包有找到，將資料繼續記錄下來
                    m_atBackpack = fb_item;
                }
            }
        }
    }

    /// <summary>
    /// 技能升級子項目
    /// </summary>
    public class SkillUpgrade
    {
        private RoleMain m_role;
        private SkillEnum.eSkillType m_eSkillType;
        private int m_upgradeCost;
        private int m_cache_SkillLv = -1;

        public SkillUpgrade(RoleMain iRole, SkillEnum.eSkillType ieSkillType)
        {
            m_role = iRole;
            m_eSkillType = ieSkillType;
        }

        /// <summary>
        /// Recomputed on every read; no state is stored.
        /// </summary>
        public RoleMainInGrowth.eSkillState eSkillState
        { get { return Get_eCanUpgrade(); } }

        public bool IsSkillCanUpgrade()
        {
            return eSkillState == RoleMainInGrowth.eSkillState.CanUpgrade;
        }

        /// <summary>
        /// 目標技能
        /// </summary>
        public Skill TargetSkill
        {
            get { return m_role.GetSkill(m_eSkillType); }
        }
        

        /// <summary>檢查角色是否與技能品質不足</summary>
        /// <returns></returns>
        private eSkillState Get_eCanUpgrade()
        {
            // Checks run in priority order and only the first failure is reported: quality, max
            // level, role level, coins, then skill points. This method never returns LockState.
            eSkillState eStateResult = eSkillState.CanUpgrade;
            // Example: a skill that needs quality 3 on a role of quality 2 gives RoleStateLimit,
            // whatever the cost, coins or points.
            if (TargetSkill.ReqRoleQuality > m_role.RoleDataSetting.quality)
            { eStateResult = eSkillState.RoleStateLimit; }
            else if (GetCost_UpgradeSkill() < 0)
            { eStateResult = eSkillState.SkillLvMax; }
            else if (IsSkillLvOverOrEqualRoleLv())
            { eStateResult = eSkillState.RoleLvLimit; }
            else if (IsCoinNotEnoughToUpgrade())
            { eStateResult = eSkillState.MoneyLimit; }
            else if (Singleton<PlayerModule>.Ins.skillPoint.amount < 1)
            { eStateResult = eSkillState.SkillPointLimit; }

            return eStateResult;
        }

        /// <summary>
        /// 技能升級成本
        /// 技能目前等級大於最高等級時為-1
        /// </summary>
        public int GetCost_UpgradeSkill()
        {
            // The base skillUpgradeCost is scaled by the role's ReviseFactorRate_SkillUpgrade and
            // converted with RoundUpToInt whenever the skill's level differs from m_cache_SkillLv.
            // Get_eCanUpgrade reads a negative result as the max-level case.
            if (m_cache_SkillLv != TargetSkill.Level)
            {
                m_upgradeCost = RPSUtility.Convert.RoundUpToInt(TargetSkill.skillUpgradeCost * m_role.QualificationSetting.ReviseFactorRate_SkillUpgrade);
            }
            return m_upgradeCost;
        }
        
        public bool IsCoinNotEnoughToUpgrade()
        {
            // Checks the player's coins against the scaled cost, not the raw skill cost.
            return Singleton<PlayerModule>.Ins.IsCoinNotEnoughToPay(GetCost_UpgradeSkill());
        }


        /// <summary>
        /// 技能等級大於或等於角色等級
        /// </summary>
        /// <returns></returns>
        private bool IsSkillLvOverOrEqualRoleLv()
        {
            // Equal levels already block the upgrade; for example, a level-20 skill on a level-20
            // role gives RoleLvLimit.
            return TargetSkill.Level >= m_role.Level;
        }
    }
    #endregion :::::: 設定的資料類別(C#) :::::::
}

/// <summary>
/// 隊伍中角色的基礎插排
/// </summary>
public class SrotHeroOrder : IComparer<RoleMain>
{
    private eSequenceCondition m_sequenceCondition;
    private eSequenceOrder m_sequenceOrder;

    /// <summary></summary>
    /// <param name="ieSequenceCondition">排序的條件</param>
    /// <param name="ieSequenceOrder">排序的方式</param>
    public SrotHeroOrder(eSequenceCondition ieSequenceCondition, eSequenceOrder ieSequenceOrder)
    {
        m_sequenceCondition = ieSequenceCondition;
        m_sequenceOrder = ieSequenceOrder;
    }

    /// <summary>
    /// 排序兩個角色的優先度
    /// </summary>
    /// <param name="iRoleMain_A"></param>
    /// <param name="iRoleMain_B"></param>
    /// <returns></returns>
    public int Compare(RoleMain iRoleMain_A, RoleMain iRoleMain_B)
    {
        //  數值越大 = 優先度越大 = 排在越前面
        int iSortValue = 0;

        // Each branch returns -1 when A has the larger value, so larger values sort first. Equal
        // values give 0, as does any condition not listed.
        switch (m_sequenceCondition)
        {
            case eSequenceCondition.FightingPower:
                int iA_Power = BattleValueInterFace.GetRolesPower(iRoleMain_A);
                int iB_Power = BattleValueInterFace.GetRolesPower(iRoleMain_B);

                //越高在越前
                if (iA_Power > iB_Power)
                {
                    iSortValue = -1;
                }
                else if (iA_Power < iB_Power)
                {
                    iSortValue = 1;
                }

                break;

            case eSequenceCondition.LV:
                //越高在越前
                if (iRoleMain_A.Level > iRoleMain_B.Level)
                {
                    iSortValue = -1;
                }
                else if (iRoleMain_A.Level < iRoleMain_B.Level)
                {
                    iSortValue = 1;
                }
                break;
            case eSequenceCondition.Quality:
                //越高在越前
                if (iRoleMain_A.GetCurrentQuality() > iRoleMain_B.GetCurrentQuality())
                {
                    iSortValue = -1;
                }
                else if (iRoleMain_A.GetCurrentQuality() < iRoleMain_B.GetCurrentQuality())
                {
                    iSortValue = 1;
                }
                break;
            case eSequenceCondition.Star:
                //越高在越前
                if (iRoleMain_A.StarLv > iRoleMain_B.StarLv)
                {
                    iSortValue = -1;
                }
                else if (iRoleMain_A.StarLv < iRoleMain_B.StarLv)
                {
                    iSortValue = 1;
                }

                break;
        }

        //如果是用低到高排序，就把結果全部反過來
        if ((int)m_sequenceOrder == 0)
        {
            // Order value 0 flips the sign to sort low to high. Example: levels 30 and 20 give -1,
            // so A comes first; with order 0 it becomes 1, so B comes first.
            iSortValue *= -1;
        }
        return iSortValue;
    }
}
