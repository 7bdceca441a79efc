/*
 * Builds costume effect records from a delimited text table, one CostumesVfxData per line after
 * the header. SetField maps four columns by position: an integer id, a model id string, and two
 * skill effect group columns. The model id goes through the same optional translation step as the
 * costume text fields. A failure in one column is logged without stopping the rest of the row.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class CostumesVfxData
{
    //costumesVfxID
    public int costumesVfxID;
    //modelID
    public string modelID;
    //skillVfxGroup
    public SkillVfxGroupData skillVfxGroup;
    //p2skillVfxGroup
    public SkillVfxGroupData p2skillVfxGroup;

    #region 特殊實作
    /// <summary>特殊造型的方式，解析和建立資料</summary>
    public static CostumesVfxData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<CostumesVfxData> list = new List<CostumesVfxData>();
        string[] strAry_line = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        // The header is split on every character of the configured splitter, the same way the data
        // rows are split.
        string[] fieldNames = strAry_line[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(CostumesVfxData), strAry_line[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for (int i=1; i<strAry_line.Length; i++)
        {
            CostumesVfxData tempObj = new CostumesVfxData();
            // SetField needs the FieldInfo array because the modelID column looks up attributes by
            // column index.
            SetField(ref tempObj, fieldNames, fieldInfos, strAry_line[i]);
            list.Add(tempObj);
        }
        return list.ToArray();
    }

    /// <summary>給一行字串做解析後，設置成此類別的單一物件</summary>
    private static void SetField(ref CostumesVfxData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Token 0 is costumesVfxID, 1 is modelID, 2 is skillVfxGroup and 3 is p2skillVfxGroup. Any
        // further token falls to the default case.
        string[] tempAry = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (int i = 0; i < tempAry.Length; i++)
        {
            switch (i)
            {
                case 0: //costumesVfxID
                    {
                        try { ref_obj.costumesVfxID = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesVfxData , field：costumesVfxID , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 1: //modelID
                    {
                        try
                        {
                            // modelID is declared without LanguageCheckAttribute. When
                            // iFieldInfos[1] is its FieldInfo, the loop below finds no match and
                            // the raw model id is kept in every language.
                            ref_obj.modelID = tempAry[i];
                            if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
                            {
                                foreach (object tempOne in Attribute.GetCustomAttributes(iFieldInfos[i]))//語言檢查欄位，逐個欄位檢查設計表屬性
                                {
                                    // A token of null (any case) or -1 skips translation and keeps
                                    // the raw value.
                                    if (tempAry[i].ToUpper().Equals("NULL") || tempAry[i].ToUpper().Equals("-1")) continue;//檢查是否空值，如果是空的，就不處理，維持繼續使用中文
                                    if (tempOne.GetType().Equals(typeof(LanguageCheckAttribute)))
                                    {
                                        ref_obj.modelID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempAry[i]);//以翻譯表取得並取代成英語
                                    }
                                }
                            }
                        }
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesVfxData , field：modelID , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 2: //skillVfxGroup
                    {
                        try { ref_obj.skillVfxGroup = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesVfxData , field：skillVfxGroup , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 3: //p2skillVfxGroup
                    {
                        try { ref_obj.p2skillVfxGroup = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesVfxData , field：p2skillVfxGroup , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                default:
                    {
                        // More than four tokens: each extra one logs a mismatch.
                        Debug.LogError("資料數量與欄位數量不符");
                        continue;
                    }
            }
        }
    }
    #endregion 特殊實作
}
