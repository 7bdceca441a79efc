/*
 * Holds the costs of up to five resets of a time-limited stage and loads them from delimited
 * settings text. InstantiateObjBySwitchCaseEnumAll treats the first line as a header and passes
 * each later line to SetField. SetField fills the fields by column position: 0 is the ID and 1 to
 * 5 are the costs of the first to fifth reset. Parse errors are logged per field and never stop
 * the load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 限時關卡重置
/// </summary> 
public class StageLimitRefreshData
{
    /// <summary>
    /// 限時關卡重置Id
    /// </summary>
    public int limitRefreshID;
    /// <summary>
    /// 第一次重置消耗
    /// </summary>
    public int refreshCostTimes1;
    /// <summary>
    /// 第二次重置消耗
    /// </summary>
    public int refreshCostTimes2;
    /// <summary>
    /// 第三次重置消耗
    /// </summary>
    public int refreshCostTimes3;
    /// <summary>
    /// 第四次重置消耗
    /// </summary>
    public int refreshCostTimes4;
    /// <summary>
    /// 第五次重置消耗
    /// </summary>
    public int refreshCostTimes5;

    public StageLimitRefreshData()
    { }

    public static StageLimitRefreshData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<StageLimitRefreshData> retDatas_ = new List<StageLimitRefreshData>();
        string[] allLinedata = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = allLinedata[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // The header is checked against this type's fields, but the columns are still assigned by
        // position in SetField.
        System.Reflection.FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(StageLimitRefreshData), allLinedata[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for (int i = 1; i < allLinedata.Length; i++)
        {
            StageLimitRefreshData obj_ = new StageLimitRefreshData();
            SetField(ref obj_, fieldNames, fieldInfos, allLinedata[i]);
            retDatas_.Add(obj_);
        }
        return retDatas_.ToArray();
    }

    private static void SetField(ref StageLimitRefreshData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // The token count decides what is set. A row with four tokens fills the ID and the first
        // three costs and leaves costs 4 and 5 at 0. A row with seven tokens logs the mismatch
        // once.
        string[] tokens_ = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (int i = 0; i < tokens_.Length; i++)
        {
            switch (i)
            {
                case 0:
                    try
                    {
                        // A bad ID is logged and left at 0, so several failed rows can end up
                        // sharing ID 0.
                        ref_obj.limitRefreshID = int.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageLimitRefreshData , field：limitRefreshID , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        // An empty or non-numeric cost is logged and stays 0, which reads the same
                        // as a free reset.
                        ref_obj.refreshCostTimes1 = int.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageLimitRefreshData , field：refreshCostTimes1 , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        ref_obj.refreshCostTimes2 = int.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageLimitRefreshData , field：refreshCostTimes2 , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                        ref_obj.refreshCostTimes3 = int.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageLimitRefreshData , field：refreshCostTimes3 , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 4:
                    try
                    {
                        ref_obj.refreshCostTimes4 = int.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageLimitRefreshData , field：refreshCostTimes4 , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 5:
                    try
                    {
                        ref_obj.refreshCostTimes5 = int.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageLimitRefreshData , field：refreshCostTimes5 , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                // Hit for every token past column 5. Earlier columns are already assigned by then.
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
