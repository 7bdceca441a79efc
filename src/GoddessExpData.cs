/*
 * Loads the goddess experience table: each line after the header becomes a GoddessExpData holding
 * a level in column 0 and an accumulated experience requirement in column 1, both read with
 * int.Parse. A bad cell is logged and left at 0, so a broken row still yields an entry.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ExcelEnum;
using System.Reflection;

///<summary>
///女神經驗表
///<summary>
public class GoddessExpData
{
    /// <summary>
    /// 女神等級
    /// </summary>
    public int LV;

    /// <summary>
    /// 累計經驗需求
    /// </summary>
    public int expSum;

    /// <summary>
    /// Rows come out in file order; this method does not sort them by LV or merge duplicate levels.
    /// </summary>
    public static GoddessExpData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<GoddessExpData> info_list = new List<GoddessExpData>();
        string[] lineTextArray = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        string[] fieldNameArrayFull = lineTextArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] fieldInfoArrayGiven = Utility.GetFieldInfos_AndCheckFieldNames_Settings((typeof(GoddessExpData)), lineTextArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (int i = 1; i < lineTextArray.Length; i++)
        {
            GoddessExpData info = new GoddessExpData();
            SetField(ref info, fieldNameArrayFull, fieldInfoArrayGiven, lineTextArray[i]);
            info_list.Add(info);
        }

        return info_list.ToArray();
    }

    private static void SetField(ref GoddessExpData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] info_value_tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        for (int j = 0; j < info_value_tokens.Length; j++)
        {

            switch (j)
            {
                case 0:
                    try
                    {
		                // Example: a row split into 5 and 1200 gives LV 5 and expSum 1200; a third
		                // token would reach the default case.
		                ref_obj.LV = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessExpData , field：LV , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 1:
                    try
                    {
		                ref_obj.expSum = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessExpData , field：expSum , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                default:
                    // Fires once for each token past index 1, after LV and expSum have already
                    // been set.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }

    }
}
