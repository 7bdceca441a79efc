/*
 * Holds one row of the role qualification table and derives values from it.
 * InstantiateObjBySwitchCaseEnumAll splits the text into lines, treats the first line as a header,
 * checks its names against the class's fields, and passes each later line to SetField, which fills
 * the fields by column position. The three ReviseFactorRate properties and the eRear property are
 * computed from the parsed integer columns on first read and then cached in private fields.
 * Changing the public fields after a first read therefore does not change what those properties
 * return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Reflection;

/// <summary>
/// 人物資格資訊
/// </summary>
public class RoleQualificationData
{
    #region 資料欄位
    /// <summary>
    /// 人物資格ID
    /// </summary>
    public int roleQualificationID;

    /// <summary>
    /// 資格印記
    /// </summary>
    public int qualificationPrint;

    /// <summary>
    /// 人物基礎強度修正率(比率0~1)
    /// </summary>
    public int roleStatePowerRate;

    /// <summary>
    /// 升級經驗修正率(比率0~1)
    /// </summary>
    public int expDemandRate;

    /// <summary>
    /// 技能升級修正率(比率0~1)
    /// </summary>
    public int skillCoinDemandRate;

    /// <summary>
    /// 角色資格白框,Ex:R01
    /// </summary>
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string ui_AssetId;

    /// <summary>
    /// 滿突完畢贈禮物品ID
    /// </summary>
    public ItemData returnItemID;

    /// <summary>
    /// 滿突完畢贈禮物品數量
    /// </summary>
    public int returnItemAmount;

    #endregion

    #region 實作

    /// <summary>
    /// Starts at eRear.Default (assumed to be the enum's default value), so the eRear getter treats it
    /// as "not yet computed" and fills it on first read.
    /// </summary>
    private eRear m_eRear;


    /// <summary>
    /// 人物基礎強度修正率(比率0~1)
    /// </summary>
    private double m_cache_ReviseFactorRate_Power = -1;
    /// <summary>
    /// Uses -1 as the "not yet computed" marker. A roleStatePowerRate of 8500 gives 0.85 on first
    /// read, and that value is kept for later reads. A negative setting gives a negative result,
    /// which never passes the cache check, so it is recomputed on every read.
    /// </summary>
    public double ReviseFactorRate_Power
    {
        get
        {
            if (m_cache_ReviseFactorRate_Power < 0)
            {
                m_cache_ReviseFactorRate_Power = ReviseFactorRate(roleStatePowerRate);
            }
            return m_cache_ReviseFactorRate_Power;
        }
    }
    /// <summary>
    /// 角色升級品質修正
    /// </summary>
    private double m_cache_ReviseFactorRate_RoleExp = -1;
    /// <summary>
    /// Same lazy cache as ReviseFactorRate_Power, built from expDemandRate; for example 12000 gives
    /// 1.2.
    /// </summary>
    public double ReviseFactorRate_RoleExp
    {
        get
        {
            if (m_cache_ReviseFactorRate_RoleExp < 0)
            {
                m_cache_ReviseFactorRate_RoleExp = ReviseFactorRate(expDemandRate);
            }
            return m_cache_ReviseFactorRate_RoleExp;
        }
    }
    /// <summary>
    /// 技能升級品質修正
    /// </summary>
    private double m_cache_ReviseFactorRate_SkillUpgrade = -1;
    /// <summary>
    /// Same lazy cache as ReviseFactorRate_Power, built from skillCoinDemandRate. A setting of 0
    /// caches 0, which counts as computed because only values below zero trigger a rebuild.
    /// </summary>
    public double ReviseFactorRate_SkillUpgrade
    {
        get
        {
            if (m_cache_ReviseFactorRate_SkillUpgrade < 0)
            {
                m_cache_ReviseFactorRate_SkillUpgrade = ReviseFactorRate(skillCoinDemandRate);
            }
            return m_cache_ReviseFactorRate_SkillUpgrade;
        }
    }

    /// <summary>
    /// Converts a setting stored in ten-thousandths into a ratio. 8500 / 10000f is a float near
    /// 0.85, which widens to a double slightly off 0.85; Math.Round to 4 places brings it back to
    /// 0.85. 10000 gives 1.0.
    /// </summary>
    private double ReviseFactorRate(int iSettingValue)
    {
        return System.Math.Round(iSettingValue / 10000.0F, 4);
    }

    #region 人物稀有度

    /// <summary>
    /// 角色稀有度
    /// </summary>
    public eRear eRear
    {
        get
        {
            // Default serves as the "not yet computed" marker, so the mapping below runs on a
            // first read and its result is cached.
            if (m_eRear == eRear.Default)
            {
                // Every print of 20 or less is N, including 0 and negative values.
                if (qualificationPrint <= 20)
                {
                    m_eRear = eRear.N;
                }
                else
                {
                    switch (qualificationPrint)
                    {
                        case 21:
                            m_eRear = eRear.R;
                            break;
                        case 22:
                            m_eRear = eRear.SR;
                            break;
                        case 23:
                            m_eRear = eRear.SSR;
                            break;
                        case 24:
                            m_eRear = eRear.LR;
                            break;
                        case 25:
                        // Any print above 24 lands here, so 25 and 99 both give UR.
                        default:
                            m_eRear = eRear.UR;
                            break;
                    }
                }
            }
            return m_eRear;
        }
    }

    #endregion


    #region 解析程式

    /// <summary>
    /// Requires text with at least a header line, because rows[0] is read unconditionally; a header
    /// alone yields an empty array. Each later line becomes one object, in text order, even when
    /// some of its cells fail to parse.
    /// </summary>
    public static RoleQualificationData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<RoleQualificationData> temp_List = new List<RoleQualificationData>();
        string[] rows = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = rows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // 欄位名稱檢查
        FieldInfo[] iAryFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleQualificationData), rows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));


        //從第二行開始是資料，第一行是資料名稱
        for (int i = 1; i < rows.Length; i++)
        {
            RoleQualificationData temp_Obj = new RoleQualificationData();
            // Failures inside a row are logged per cell rather than thrown, so one bad cell does
            // not stop the load.
            SetField(ref temp_Obj, fieldNames, iAryFieldInfo, rows[i]);
            temp_List.Add(temp_Obj);
        }
        return temp_List.ToArray();
    }

    /// <summary>
    /// Maps cells to fields by position, not by header name, so the data's column order must match
    /// cases 0 to 7. Each cell is parsed in its own try block: an unparsable value logs an error
    /// and leaves that field at its default. A row with fewer cells leaves the trailing fields at
    /// their defaults without logging. Each cell past the eighth logs a count mismatch.
    /// </summary>
    private static void SetField(ref RoleQualificationData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] temp_ValueInfos = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        //迴圈內第幾次的欄位資料
        for (int fieldCounter = 0; fieldCounter < temp_ValueInfos.Length; fieldCounter++)
        {
            //單一行的第幾欄
            switch (fieldCounter)
            {
                case 0:
                    try
                    {
                        ref_obj.roleQualificationID = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualificationData , field：roleQualificationID , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        ref_obj.qualificationPrint = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualificationData , field：qualificationPrint , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        ref_obj.roleStatePowerRate = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualificationData , field：roleStatePowerRate , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                        ref_obj.expDemandRate = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualificationData , field：expDemandRate , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 4:
                    try
                    {
                        ref_obj.skillCoinDemandRate = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualificationData , field：skillCoinDemandRate , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 5:                    
                    try
                    {
                        // The raw cell is stored first, so it stays when the language is zhtw or
                        // when no conversion applies.
                        ref_obj.ui_AssetId = temp_ValueInfos[fieldCounter];

                        //語系檢查
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {                            
                        }
                        else
                        {
                            // Reads attributes from iFieldInfos at this column's position, so that
                            // array must line up with the columns. Cells reading NULL in any
                            // letter case, or -1, are left as the raw text.
                            foreach (var temp_Attr in Attribute.GetCustomAttributes(iFieldInfos[fieldCounter]))
                            {
                                if (temp_ValueInfos[fieldCounter].ToUpper().Equals("NULL") || temp_ValueInfos[fieldCounter].ToUpper().Equals("-1"))
                                    continue;

                                if (temp_Attr.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.ui_AssetId = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(temp_ValueInfos[fieldCounter]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualificationData , field：ui_AssetId , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 6:
                    try
                    {
                        ref_obj.returnItemID = null;
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualificationData , field：returnItemID , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 7:
                    try
                    {
                        ref_obj.returnItemAmount = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualificationData , field：returnItemAmount , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// True only when returnItemID's itemID equals iObjID and returnItemAmount equals iAmount. For
    /// example, a row holding item 5001 with amount 3 matches only the pair (5001, 3).
    /// </summary>
    public bool IsSame_FullStarBonus(int iObjID, int iAmount)
    {
        // Returns false if returnItemID is null, which is its state straight after parsing.
        return returnItemID != null && returnItemID.itemID.Equals(iObjID) && returnItemAmount.Equals(iAmount);
    }
    #endregion
}
