using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One enemy strength row (怪物強化類型): the elite display, the scale and the HP, damage, heal, shield,
/// mana, control, haste and cooldown rates in 1/10000, the skill switches (below 0 keep, 0 remove,
/// above 0 reload), a replacing element (RoleElementData ID, 0 or less none) and the boss AI number.
/// </summary>
public class EnemyTypeData
{
    /// <summary>
    /// EnemyType copies this from each row it merges, so the merged ID is that of the last non-null
    /// row.
    /// </summary>
    public int enemyTypeID;
    /// <summary>
    /// When rows are merged, the highest display wins.
    /// </summary>
    public int eliteDisplay;
    /// <summary>
    /// In EnemyType this rate and the HP, heal and shield rates multiply across rows, skipping
    /// values of 0 or less. The damage, mana, control, haste and cooldown rates simply add up.
    /// </summary>
    public int eliteScale_per;
    public int eliteHp_per;
    public int eliteDmgAmp_per;
    public int eliteDmgRdc_per;
    public int eliteHeal_per;
    public int eliteBarrier_per;
    public int eliteManaAmp_per;
    public int eliteCcRes_per;
    public int eliteAtkHaste_per;
    public int eliteCdHaste_per;
    public int normalAtkSwitch;
    public int loopSkillSwitch;
    public int awakeningSkillSwitch;
    /// <summary>
    /// EnemyType looks this up by RoleElementData elementID only when it is above 0, and a later
    /// row's element replaces an earlier one's.
    /// </summary>
    public int roleElementSwitch;
    /// <summary>
    /// EnemyType takes a row's AI number only when it is above 0.
    /// </summary>
    public int aiNum;

    /// <summary>
    /// Row 0 is the header; each later line produces a record even if its cells fail.
    /// </summary>
    public static EnemyTypeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<EnemyTypeData> cLocalList = new List<EnemyTypeData>();

        string[] text_readlines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        var cText = text_readlines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
            typeof(EnemyTypeData),
            text_readlines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (var i = 1; i < text_readlines.Length; ++i)
        {
            var cInstance = new EnemyTypeData();
            SetField(ref cInstance, cText, fieldInfos, text_readlines[i]);
            cLocalList.Add(cInstance);
        }
        return cLocalList.ToArray();
    }

    static void SetField(ref EnemyTypeData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tokenStrs = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (var i = 0; i < tokenStrs.Length; ++i)
        {
            try
            {
                switch (i)
                {
                    // int.Parse throws on an empty or non-numeric cell, and the catch below leaves
                    // the field at 0.
                    case 0: ref_obj.enemyTypeID = int.Parse(tokenStrs[i]); break;
                    case 1: ref_obj.eliteDisplay = int.Parse(tokenStrs[i]); break;
                    case 2: ref_obj.eliteScale_per = int.Parse(tokenStrs[i]); break;
                    case 3: ref_obj.eliteHp_per = int.Parse(tokenStrs[i]); break;
                    case 4: ref_obj.eliteDmgAmp_per = int.Parse(tokenStrs[i]); break;
                    case 5: ref_obj.eliteDmgRdc_per = int.Parse(tokenStrs[i]); break;
                    case 6: ref_obj.eliteHeal_per = int.Parse(tokenStrs[i]); break;
                    case 7: ref_obj.eliteBarrier_per = int.Parse(tokenStrs[i]); break;
                    case 8: ref_obj.eliteManaAmp_per = int.Parse(tokenStrs[i]); break;
                    case 9: ref_obj.eliteCcRes_per = int.Parse(tokenStrs[i]); break;
                    case 10: ref_obj.eliteAtkHaste_per = int.Parse(tokenStrs[i]); break;
                    case 11: ref_obj.eliteCdHaste_per = int.Parse(tokenStrs[i]); break;
                    // A switch cell that fails or is absent stays at 0. EnemyType treats any value
                    // of 0 or above as a real switch, so such a cell means remove, not keep.
                    case 12: ref_obj.normalAtkSwitch = int.Parse(tokenStrs[i]); break;
                    case 13: ref_obj.loopSkillSwitch = int.Parse(tokenStrs[i]); break;
                    case 14: ref_obj.awakeningSkillSwitch = int.Parse(tokenStrs[i]); break;
                    case 15: ref_obj.roleElementSwitch = int.Parse(tokenStrs[i]); break;
                    case 16: ref_obj.aiNum = int.Parse(tokenStrs[i]); break;
                    // This is reached once for each cell past the seventeenth.
                    default: Debug.LogError("資料數量與欄位數量不符"); break;
                }
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("excel：EnemyTypeData , field：{0} , value = {1} , Error：{2}", i < iFieldNames.Length ? iFieldNames[i] : i.ToString(), tokenStrs[i], ex.ToString());
            }
        }
    }
}
