using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One enemy lineup row: five slots of base enemy ID, quality and strength type (EnemyTypeData).
/// </summary>
public class EnemyLineupData
{
    public int enemyLineupID;
    public int elementType;
    public int jobType;
    public int otherType;
    public int mainEnemy;
    public int bossOrNot;
    public int enemyID_1;
    public int enemyQuality_1;
    public EnemyTypeData enemyType_1;
    public int enemyID_2;
    public int enemyQuality_2;
    public EnemyTypeData enemyType_2;
    public int enemyID_3;
    public int enemyQuality_3;
    public EnemyTypeData enemyType_3;
    public int enemyID_4;
    public int enemyQuality_4;
    public EnemyTypeData enemyType_4;
    public int enemyID_5;
    public int enemyQuality_5;
    public EnemyTypeData enemyType_5;

    public static EnemyLineupData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<EnemyLineupData> cLocalList = new List<EnemyLineupData>();

        string[] text_readlines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        // These header names are kept only to label parse errors. The split treats every character
        // of the separator setting as a separator on its own.
        var cText = text_readlines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
            typeof(EnemyLineupData),
            text_readlines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        // Starts at 1 to skip the header, so a text with only a header gives an empty array.
        // Records keep the order of their lines.
        for (var i = 1; i < text_readlines.Length; ++i)
        {
            var cInstance = new EnemyLineupData();
            SetField(ref cInstance, cText, fieldInfos, text_readlines[i]);
            cLocalList.Add(cInstance);
        }
        return cLocalList.ToArray();
    }

    static void SetField(ref EnemyLineupData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Cells map to fields by position, not by header name. A short row leaves its later fields
        // at 0 or null; a long one reaches the default case once for each extra cell.
        string[] tokenStrs = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (var i = 0; i < tokenStrs.Length; ++i)
        {
            // The try wraps a single cell, so a failed parse is logged and the loop goes on. For
            // example, a third cell of "x" logs the third header name, leaves jobType at 0, and
            // the fourth cell is read next.
            try
            {
                switch (i)
                {
                    case 0: ref_obj.enemyLineupID = int.Parse(tokenStrs[i]); break;
                    case 1: ref_obj.elementType = int.Parse(tokenStrs[i]); break;
                    case 2: ref_obj.jobType = int.Parse(tokenStrs[i]); break;
                    case 3: ref_obj.otherType = int.Parse(tokenStrs[i]); break;
                    case 4: ref_obj.mainEnemy = int.Parse(tokenStrs[i]); break;
                    case 5: ref_obj.bossOrNot = int.Parse(tokenStrs[i]); break;
                    case 6: ref_obj.enemyID_1 = int.Parse(tokenStrs[i]); break;
                    case 7: ref_obj.enemyQuality_1 = int.Parse(tokenStrs[i]); break;
                    // A reference to another table: linked by the settings module after loading.
                    case 8: ref_obj.enemyType_1 = null; break;
                    case 9: ref_obj.enemyID_2 = int.Parse(tokenStrs[i]); break;
                    case 10: ref_obj.enemyQuality_2 = int.Parse(tokenStrs[i]); break;
                    // A reference to another table: linked by the settings module after loading.
                    case 11: ref_obj.enemyType_2 = null; break;
                    case 12: ref_obj.enemyID_3 = int.Parse(tokenStrs[i]); break;
                    case 13: ref_obj.enemyQuality_3 = int.Parse(tokenStrs[i]); break;
                    // A reference to another table: linked by the settings module after loading.
                    case 14: ref_obj.enemyType_3 = null; break;
                    case 15: ref_obj.enemyID_4 = int.Parse(tokenStrs[i]); break;
                    case 16: ref_obj.enemyQuality_4 = int.Parse(tokenStrs[i]); break;
                    // A reference to another table: linked by the settings module after loading.
                    case 17: ref_obj.enemyType_4 = null; break;
                    case 18: ref_obj.enemyID_5 = int.Parse(tokenStrs[i]); break;
                    case 19: ref_obj.enemyQuality_5 = int.Parse(tokenStrs[i]); break;
                    // A reference to another table: linked by the settings module after loading.
                    case 20: ref_obj.enemyType_5 = null; break;
                    default: Debug.LogError("資料數量與欄位數量不符"); break;
                }
            }
            catch (Exception ex)
            {
                // A cell past the header's length has no name, so its index is printed instead.
                Debug.LogErrorFormat("excel：EnemyLineupData , field：{0} , value = {1} , Error：{2}", i < iFieldNames.Length ? iFieldNames[i] : i.ToString(), tokenStrs[i], ex.ToString());
            }
        }
    }
}
