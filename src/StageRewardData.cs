/*
 * Holds a reward row (reward ID, linked item ID and maximum amount) and loads rows from delimited
 * settings text. The first line is the header. Each later line becomes one object through
 * SetField, which assigns columns 0 to 2 as integers by position and logs any value that fails to
 * parse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 道具獎勵資料
/// </summary> 
public class StageRewardData
{

    /// <summary>
    /// 獎勵ID
    /// </summary>
    public int rewardID;
    /// <summary>
    /// 相關連的道具ID
    /// </summary>
    public int chgToObjID;
    /// <summary>
    /// 最大值
    /// </summary>
    public int maxAmount;

    public StageRewardData()
    { }

    public static StageRewardData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<StageRewardData> retDatas_ = new List<StageRewardData>();
        // The header line is skipped below, so only the lines after it become rewards.
        string[] allLinedata = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = allLinedata[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        System.Reflection.FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(StageRewardData), allLinedata[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for (int i = 1; i < allLinedata.Length; i++)
        {
            StageRewardData obj_ = new StageRewardData();
            SetField(ref obj_, fieldNames, fieldInfos, allLinedata[i]);
            retDatas_.Add(obj_);
        }
        return retDatas_.ToArray();
    }

    private static void SetField(ref StageRewardData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // A row with four tokens fills all three fields and logs the mismatch once, for the fourth
        // token. A row with two tokens leaves maxAmount at 0.
        string[] tokens_ = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (int i = 0; i < tokens_.Length; i++)
        {
            switch (i)
            {
                case 0:
                    try
                    {
                        // A non-numeric ID is logged and left at 0 rather than aborting the row.
                        ref_obj.rewardID = int.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageRewardData , field：rewardID , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        ref_obj.chgToObjID = int.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageRewardData , field：chgToObjID , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        // int.Parse accepts an optional sign. A value beyond the int range, like
                        // 3000000000, throws OverflowException, and maxAmount stays 0.
                        ref_obj.maxAmount = int.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageRewardData , field：maxAmount , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
