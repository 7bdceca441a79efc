/*
 * Holds one row of a restriction settings table and builds such rows from delimited text, using
 * the same loader shape as SpecialAreaData. The first line is the header, and each later line
 * becomes a new instance whose five columns SetField assigns by position, in the order restrainID,
 * people, sex, attributeType, roleInfoIDs. Every cell is parsed inside its own try/catch, so a bad
 * cell is logged and leaves that field at 0 or null.
 */
using System.Collections.Generic;
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One restriction row; the table's column order must match the field order declared here.
/// </summary>
public class SpecialRestrainData
{
    public int restrainID;         // 限制ＩＤ
    public int people;             // 人數
    public int sex;                // 性別
    public int attributeType;      // 屬性類型
    public int[] roleInfoIDs;      // 指定角色

    #region 靜態 取得物件
    /// <summary>
    /// 實體化物件陣列(透過多型中的switch-case)
    /// </summary>
    public static SpecialRestrainData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        // Requires at least the header line, since index 0 is read unchecked; a header-only text
        // yields an empty array.
        List<SpecialRestrainData> allObj = new List<SpecialRestrainData>();

        /* 每筆資料 */
        string[] allDataLioeText = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        /* 欄位名 */
        string[] fieldNameLineTexts = allDataLioeText[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        /* 欄位 */
        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(SpecialRestrainData), allDataLioeText[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        /* 取得各類型的遊戲物件，並將此遊戲物件存入陣列中 */
        for (int i = 1; i < allDataLioeText.Length; i++)
        {
            // A new instance per line, so short lines leave trailing fields at defaults.
            SpecialRestrainData obj = new SpecialRestrainData();
            /* 設定欄位 */
            SetField(ref obj, fieldNameLineTexts, fieldInfos, allDataLioeText[i]);
            allObj.Add(obj);
        }

        // Rows keep text order, and rows with failed cells are still included.
        return allObj.ToArray();
    }

    /// <summary>
    /// 設定欄位
    /// </summary>
    private static void SetField(ref SpecialRestrainData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        /* 每行文字 */
        string[] splitWordsBySplitterOfBattleTable = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        /* 每一行文字 */
        for (int i = 0; i < splitWordsBySplitterOfBattleTable.Length; i++)
        {
            // Column position alone picks the field.
            switch (i)
            {
                /* 限制ＩＤ */
                case 0:
                    try { ref_obj.restrainID = int.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialRestrainData , field：restrainID , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 人數 */
                case 1:
                    try { ref_obj.people = int.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialRestrainData , field：people , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 性別 */
                case 2:
                    try { ref_obj.sex = int.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialRestrainData , field：sex , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 屬性 */
                case 3:
                    try { ref_obj.attributeType = int.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialRestrainData , field：attributeType , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 指定角色 */
                case 4:
                    try
                    {
                        /* 依陣列分隔符號做分割，再逐一轉型至陣列中 */
                        string[] splitWords = splitWordsBySplitterOfBattleTable[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                        // Filled completely before assignment; an empty cell or any non-numeric ID
                        // throws, is logged and leaves roleInfoIDs null.
                        int[] vs = new int[splitWords.Length];
                        for (int j = 0; j < splitWords.Length; j++)
                        {
                            vs[j] = int.Parse(splitWords[j]);
                        }
                        ref_obj.roleInfoIDs = vs;
                    }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialRestrainData , field：roleInfoIDs , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;
                // Logged once for each cell past the fifth; those cells are otherwise ignored.
                default: Debug.LogError("資料數量與欄位數量不符"); break;
            }
        }
    }
    #endregion
}
