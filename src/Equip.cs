/*
 * Wraps one piece of equipment, built either from server EquipClass data or as a preview from an
 * ID and level with serial -1. Its static data come from the EquipData row looked up in
 * SettingsModule, and most properties read through that row. Enhance queries find the
 * EquipEnhanceData row for the same tier and the next level. Promote queries match an
 * EquipStarUpData row on tier, quality, star, part and attribute. GetFightingPower combines the
 * row's base and strengthen values at the current level.
 */
using System.Linq;
using UnityEngine;
using com.teldatia.game.protobuf;

/// <summary>
/// 背包內的一件裝備: its settings row (EquipData), its serial ID, its enhance level and the role
/// (serial ID) wearing it, 0 when nobody wears it. The star is part of the equipment ID: a promote
/// turns the piece into its nextRankID.
/// </summary>
public class Equip : BagGoods
{
    /// <summary>
    /// This row is looked up again whenever equipID is set, so it always follows the current ID.
    /// </summary>
    EquipData m_EquipDataSetting;

    public Equip(EquipClass iEquipClass)
    {
        numberSerialID = iEquipClass.equipSid;
        equipID = iEquipClass.equipID;
        equipLV = iEquipClass.equipLV;
        roleSid = iEquipClass.roleSid;
        SetEquipDataSetting(equipID);
    }

    /// <summary>
    /// 預覽用的裝備 (不在背包內，序號 -1)
    /// </summary>
    public Equip(int iEquipID, int iEquipLv = 0)
    {
        numberSerialID = -1;
        equipID = iEquipID;
        equipLV = iEquipLv;
        roleSid = 0;
        SetEquipDataSetting(iEquipID);
    }

    /// <summary>
    /// Each conversion builds a new Equip, so updates to a piece already held should go through
    /// SetServerData.
    /// </summary>
    public static implicit operator Equip(EquipClass iEquipClass)
    {
        return new Equip(iEquipClass);
    }

    private void SetEquipDataSetting(int iEquipID)
    {
        m_EquipDataSetting = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<EquipData>(ExcelEnum.EquipData.equipID, iEquipID);
        // A missing row is only logged. The properties below that read EquipDataSetting would then
        // throw NullReferenceException.
        if (m_EquipDataSetting == null)
        {
            Debug.LogError("Equip物件的欄位EquipDataSetting是null,  equipID = " + iEquipID);
        }
    }

    /// <summary>伺服器的裝備資料更新到這件裝備 (序號不變)</summary>
    public void SetServerData(EquipClass iEquipClass)
    {
        // The row is looked up again only when the ID changes, for instance after a promote turns
        // the piece into its nextRankID.
        if (equipID != iEquipClass.equipID)
        {
            equipID = iEquipClass.equipID;
            SetEquipDataSetting(equipID);
        }
        equipLV = iEquipClass.equipLV;
        roleSid = iEquipClass.roleSid;
    }

    #region 資料
    public int numberSerialID { get; private set; }
    public int equipID { get; private set; }
    public int equipLV { get; private set; }
    /// <summary>穿著此裝備的角色序號，0 代表沒有人穿</summary>
    public int roleSid { get; set; }

    public EquipData EquipDataSetting { get { return m_EquipDataSetting; } }

    public string Name { get { return EquipDataSetting.name; } }
    public string Name_byQuality
    {
        get { return RPSUtility.Logic.ToQualityColorText(eQuality, Name); }
    }
    public string Description { get { return EquipDataSetting.descriptionText; } }

    public int Star { get { return EquipDataSetting.GetStars(); } }
    public int Tier { get { return EquipDataSetting.equipTier; } }
    public int Qualty { get { return EquipDataSetting.GetQuality(); } }
    public eQualityTypeData eQuality { get { return (eQualityTypeData)EquipDataSetting.GetQuality(); } }
    public int EquipPart { get { return EquipDataSetting.armorPart; } }
    public eEquipParts eEquipPart { get { return (eEquipParts)EquipDataSetting.armorPart; } }

    public bool IsEquipped { get { return roleSid > 0; } }
    /// <summary>
    /// Preview pieces have serial -1, so they are never owned.
    /// </summary>
    public bool IsOwned { get { return numberSerialID > 0; } }

    public bool IsSameEquipID(int iEquipID) { return equipID == iEquipID; }
    #endregion

    #region 被動技能
    public bool IsExistPassiveSkill()
    {
        return EquipDataSetting.equipSkill != null;
    }

    public string ToSkillDes()
    {
        return IsExistPassiveSkill() ? EquipDataSetting.equipSkill.desc : string.Empty;
    }
    #endregion

    #region 強化
    /// <summary>強化到下一級的設定 (同品階、等級 +1)，沒有時為 null</summary>
    private EquipEnhanceData GetNextEnhanceSetting()
    {
        int _nextLv = equipLV + 1;
        // FirstOrDefault returns the first matching row in table order, or null past the last
        // configured level.
        return Singleton<SettingsModule>.Ins.GetSettingsData<EquipEnhanceData>().FirstOrDefault(iRow => iRow.equipTier == Tier && iRow.enhnLV == _nextLv);
    }

    /// <summary>
    /// 強化一級的花費 (依裝備顏色)。已到最後一級時 Cost_Dust 為 int.MaxValue
    /// </summary>
    public ImproveCost GetEnhanceConsume()
    {
        EquipEnhanceData _next = GetNextEnhanceSetting();
        if (_next == null)
        {
            // A coin cost of 0 with int.MaxValue dust makes any check of owned dust fail at the
            // last level.
            return new ImproveCost(0, int.MaxValue);
        }
        // Only the four colours listed get their own columns; every other quality uses the gold
        // columns.
        switch (RPSUtility.Convert.GeteQualityDataBy(eQuality))
        {
            case eQualityTypeData.White: return new ImproveCost(_next.enhnCostCoinWhite, _next.enhnCostWhite);
            case eQualityTypeData.Green: return new ImproveCost(_next.enhnCostCoinGreen, _next.enhnCostGreen);
            case eQualityTypeData.Blue: return new ImproveCost(_next.enhnCostCoinBlue, _next.enhnCostBlue);
            case eQualityTypeData.Purple: return new ImproveCost(_next.enhnCostCoinPurp, _next.enhnCostPurp);
            default: return new ImproveCost(_next.enhnCostCoinGold, _next.enhnCostGold);
        }
    }

    /// <summary>強化一級後的裝備 (預覽)</summary>
    public Equip GetEq_ImproveOne()
    {
        // At the maximum level the preview keeps the same level. Either way the result is a new
        // unowned piece.
        return IsMaxLv() ? new Equip(equipID, equipLV) : new Equip(equipID, equipLV + 1);
    }

    /// <summary>沒有下一級的強化設定，或已到達強化等級上限</summary>
    public bool IsMaxLv()
    {
        // IsLvImporveToSettingLimit is true while below the limit. With a limit of 30, a piece at
        // level 30 counts as max even if a level-31 row exists.
        return GetNextEnhanceSetting() == null || !IsLvImporveToSettingLimit();
    }

    /// <summary>強化等級還沒到達設定的上限 (OtherSettings Equip_MaxLevel)</summary>
    public bool IsLvImporveToSettingLimit()
    {
        return equipLV < RPS_Const.LimitEquipLvByOtherSetting;
    }

    /// <summary>玩家等級足夠強化到下一級</summary>
    public bool IsPlayerLvEnoughImprove()
    {
        EquipEnhanceData _next = GetNextEnhanceSetting();
        // This is also false when no next row exists, so IsAchievePlayerLv is true at the last
        // level too.
        return _next != null && Singleton<PlayerModule>.Ins.lv >= _next.playerLvRequire;
    }

    /// <summary>強化等級已到達玩家等級允許的上限</summary>
    public bool IsAchievePlayerLv()
    {
        return !IsPlayerLvEnoughImprove();
    }
    #endregion

    #region 升階 (升星)
    /// <summary>升星的設定: 同品階、品質、星級、部位與攻擊屬性</summary>
    public EquipStarUpData GetStarUpSetting()
    {
        // A row whose attributeType is null matches any attribute. The part must be among the
        // row's armorPart values.
        return Singleton<SettingsModule>.Ins.GetSettingsData<EquipStarUpData>().FirstOrDefault(iRow =>
            iRow.equipTier == Tier && iRow.equipQuality == Qualty && iRow.starNow == Star &&
            iRow.armorPart.Contains(EquipPart) &&
            (iRow.attributeType == null || iRow.attributeType == EquipDataSetting.attributeType));
    }

    /// <summary>沒有下一星的裝備</summary>
    public bool IsMaxStar()
    {
        // A nextRankID of 0 or less means there is no next star.
        return EquipDataSetting.nextRankID <= 0;
    }

    /// <summary>升星所需的金錢</summary>
    public int GetPromoteCost()
    {
        EquipStarUpData _setting = GetStarUpSetting();
        // When no star-up row matches, the cost is 0.
        return _setting != null ? _setting.starUpMoneyCost : 0;
    }
    #endregion

    /// <summary>
    /// 裝備戰力: every property value at this enhance level (as the battle totals add them),
    /// scaled by the part and bonus coefficients (percent).
    /// </summary>
    public float GetFightingPower()
    {
        PropertyTypeData[] _types = EquipDataSetting.GetProperties();
        int[] _base = EquipDataSetting.GetBaseValues();
        int[] _streng = EquipDataSetting.GetStrenValues();
        float _sum = 0;
        for (int i = 0; i < _types.Length; i++)
        {
            // The arrays are indexed by the property count, so the base and strengthen arrays must
            // be at least that long. The per-level strengthen value is scaled by the level and
            // floored.
            _sum += _base[i] + Mathf.FloorToInt(_streng[i] / BattleValueFormula.ValuePercent * equipLV);
        }
        // Each coefficient is divided by BattleValueFormula.f, the one for the part and the other
        // for the bonus.
        return _sum * EquipDataSetting.partCPPercent / BattleValueFormula.f * EquipDataSetting.bonusCPPercent / BattleValueFormula.f;
    }
}
