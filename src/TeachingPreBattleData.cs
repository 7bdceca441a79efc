/*
 * Parses a delimited text table into TeachingPreBattleData records, one per line after the header.
 * SetField fills the fields by column position in declaration order. The three int columns are
 * parsed with per-cell error logging. needRunSection, at index 2, is never read from the text and
 * stays null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class TeachingPreBattleData
{
	public int teachPreBattle_ID;
    public int needTrigger_ID;
    /// <summary>
    /// Column 2 is ignored by SetField; after loading, this field is null on every record.
    /// </summary>
    public SpecialSectionData needRunSection;
    public int checkTeachingID;

    public TeachingPreBattleData()
    {



    }

    /// <summary>
    /// Builds one TeachingPreBattleData per data row. The first line is the header, and an empty
    /// text makes allLines[0] throw.
    /// </summary>
    public static TeachingPreBattleData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<TeachingPreBattleData> result = new List<TeachingPreBattleData>();
        string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] firstLineFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(TeachingPreBattleData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for (int i = 1; i < allLines.Length; i++)
        {
            TeachingPreBattleData tObj = new TeachingPreBattleData();
            SetField(ref tObj, firstLineFieldNames, fieldInfos, allLines[i]);
            result.Add(tObj);
        }
        return result.ToArray();
    }

    private static void SetField(ref TeachingPreBattleData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tokenDatas = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // Rows with fewer than 4 cells leave the remaining fields at 0 or null.
        for (int i = 0; i < tokenDatas.Length; i++)
        {
            switch (i)
            {
                case 0:
                    try
                    {
                // A non-numeric cell is logged and leaves the ID at 0. The record is still added.
                ref_obj.teachPreBattle_ID = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingPreBattleData", "teachPreBattle_ID", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                ref_obj.needTrigger_ID = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingPreBattleData", "needTrigger_ID", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                // The cell's text is not parsed.
                ref_obj.needRunSection = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingPreBattleData", "needRunSection", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                // checkTeachingID sits at index 3, after the ignored needRunSection column, so
                // that column must still be present to keep this one aligned.
                ref_obj.checkTeachingID = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingPreBattleData", "checkTeachingID", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;

                default:
                    // Fires for each cell beyond index 3. For example, 6 cells log twice.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
