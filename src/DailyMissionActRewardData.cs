/*
 * Builds daily mission activity reward records from a delimited text table, one per line after the
 * header. SetField reads two columns by position: an integer id and a reward column. An extra
 * token logs a column mismatch, and an id that fails to parse is logged and left at 0.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class DailyMissionActRewardData
{
    //dmActRewardID
    public int dmActRewardID;
    //reward
    public List<OtherRewardData> reward;

    #region 特殊實作
    /// <summary>特殊造型的方式，解析和建立資料</summary>
    public static DailyMissionActRewardData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<DailyMissionActRewardData> list = new List<DailyMissionActRewardData>();
        string[] strAry_line = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = strAry_line[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(DailyMissionActRewardData), strAry_line[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for (int i=1; i<strAry_line.Length; i++)
        {
            // A new object for each data row, so its fields start at 0 and null.
            DailyMissionActRewardData tempObj = new DailyMissionActRewardData();
            SetField(ref tempObj, fieldNames, fieldInfos, strAry_line[i]);
            list.Add(tempObj);
        }
        return list.ToArray();
    }

    /// <summary>給一行字串做解析後，設置成此類別的單一物件</summary>
    private static void SetField(ref DailyMissionActRewardData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tempAry = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // Only two columns are expected. A row split into three tokens logs one mismatch for the
        // extra token.
        for (int i = 0; i < tempAry.Length; i++)
        {
            switch (i)
            {
                case 0: //dmActRewardID
                    {
                        // A non-numeric or empty id is caught and logged, and dmActRewardID stays
                        // 0.
                        try { ref_obj.dmActRewardID = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：DailyMissionActRewardData , field：dmActRewardID , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 1: //reward
                    {
                        try { ref_obj.reward = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：DailyMissionActRewardData , field：reward , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                default:
                    {
                        Debug.LogError("資料數量與欄位數量不符");
                        continue;
                    }
            }
        }
    }
    #endregion 特殊實作

}
