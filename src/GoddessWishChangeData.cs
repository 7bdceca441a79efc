/*
 * Loads the goddess wish random-reward group table: each line after the header becomes a
 * GoddessWishChangeData with a group ID, a minimum amount and a maximum amount, each read by
 * int.Parse. GoddessWishData.MaxRewardCount fetches the rows for one changeID and takes the
 * largest maxAmount among them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ExcelEnum;
using System.Reflection;

///<summary>
///女神許願隨機獎勵組
///<summary>
public class GoddessWishChangeData
{
    /// <summary>
    /// 組別
    /// </summary>
    public int changeID;

    /// <summary>
    /// 最小數量
    /// </summary>
    public int minAmount;

    /// <summary>
    /// 最大數量
    /// </summary>
    public int maxAmount;

    public static GoddessWishChangeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<GoddessWishChangeData> info_list = new List<GoddessWishChangeData>();
        string[] lineTextArray = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        string[] fieldNameArrayFull = lineTextArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] fieldInfoArrayGiven = Utility.GetFieldInfos_AndCheckFieldNames_Settings((typeof(GoddessWishChangeData)), lineTextArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (int i = 1; i < lineTextArray.Length; i++)
        {
            // Every data line becomes a separate entry; rows are not grouped by changeID here.
            GoddessWishChangeData info = new GoddessWishChangeData();
            SetField(ref info, fieldNameArrayFull, fieldInfoArrayGiven, lineTextArray[i]);
            info_list.Add(info);
        }

        return info_list.ToArray();
    }

    private static void SetField(ref GoddessWishChangeData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] info_value_tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        for (int j = 0; j < info_value_tokens.Length; j++)
        {

            switch (j)
            {
                case 0:
                    try
                    {
		                ref_obj.changeID = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessWishChangeData , field：changeID , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 1:
                    try
                    {
		                // minAmount and maxAmount are parsed independently; a row with cells 2, 1
		                // and 4 gives changeID 2, minAmount 1 and maxAmount 4.
		                ref_obj.minAmount = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessWishChangeData , field：minAmount , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 2:
                    try
                    {
		                // This maxAmount is the value MaxRewardCount compares across all rows that
		                // share the same changeID.
		                ref_obj.maxAmount = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessWishChangeData , field：maxAmount , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                default:
                    // Logged once for each token past index 2.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }

    }
}
