/*
 * Turns a delimited text table into EnemyLineupTypeData records. The first line is the header: its
 * split cells go to Utility for the field-name check and to SetField, which uses them only to name
 * columns in error logs. Each later line is split by the same project field separator, and its
 * cells are assigned to fields by position.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One enemy lineup type row: its ID and its name.
/// </summary>
public class EnemyLineupTypeData
{
    public int enemyLineupTypeID;
    public string enemyLineupTypeName;

    /// <summary>
    /// Row 0 is the header; each later line produces a record even if its cells fail.
    /// </summary>
    public static EnemyLineupTypeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<EnemyLineupTypeData> cLocalList = new List<EnemyLineupTypeData>();

        string[] text_readlines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        // Needs at least the header line, because index 0 is read with no check on an empty
        // result.
        var cText = text_readlines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
            typeof(EnemyLineupTypeData),
            text_readlines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (var i = 1; i < text_readlines.Length; ++i)
        {
            var cInstance = new EnemyLineupTypeData();
            SetField(ref cInstance, cText, fieldInfos, text_readlines[i]);
            cLocalList.Add(cInstance);
        }
        return cLocalList.ToArray();
    }

    static void SetField(ref EnemyLineupTypeData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tokenStrs = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // The loop runs over the line's cells, not the header's columns: missing cells leave the
        // name null or the ID 0, and each extra cell hits the default branch.
        for (var i = 0; i < tokenStrs.Length; ++i)
        {
            try
            {
                switch (i)
                {
                    case 0: ref_obj.enemyLineupTypeID = int.Parse(tokenStrs[i]); break;
                    // The name is stored as raw text, so this cell cannot fail to parse.
                    case 1: ref_obj.enemyLineupTypeName = tokenStrs[i]; break;
                    default: Debug.LogError("資料數量與欄位數量不符"); break;
                }
            }
            catch (Exception ex)
            {
                // The header name is used when the cell index is within the header; otherwise the
                // bare index is logged, so a third cell under a two-column header logs "2".
                Debug.LogErrorFormat("excel：EnemyLineupTypeData , field：{0} , value = {1} , Error：{2}", i < iFieldNames.Length ? iFieldNames[i] : i.ToString(), tokenStrs[i], ex.ToString());
            }
        }
    }
}
