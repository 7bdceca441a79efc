/*
 * Holds one row of the role star-up table: the target star level, the qualification, the item to
 * consume, its amount and a money cost. Parsing reads a header line, checks its names against the
 * class, and fills each data line's fields by column position, logging per cell. PromoteItemID
 * reads the item ID from the costItemID reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Reflection;

/// <summary>
/// 人物星級升級資訊
/// </summary>
public class RoleStarUpData
{
    #region 資料欄位
    /// <summary>
    /// 要升到的星級數(+1)
    /// </summary>
    public int starLV;

    /// <summary>
    /// 人物資格資訊
    /// </summary>
    public RoleQualificationData roleQualification;

    /// <summary>
    /// 要消耗的道具ID
    /// </summary>
    public ItemData costItemID;

    /// <summary>
    /// 要消耗的道具數量
    /// </summary>
    public int costItemAmount;

    /// <summary>
    /// 要消耗的金錢數量
    /// </summary>
    public int moneyCost;

    #endregion

    #region 實作


    #region 解析程式

    /// <summary>
    /// Requires at least a header line, because rows[0] is read unconditionally. One object is
    /// produced per data line, in text order.
    /// </summary>
    public static RoleStarUpData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<RoleStarUpData> temp_List = new List<RoleStarUpData>();
        string[] rows = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = rows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // 欄位名稱檢查
        FieldInfo[] iAryFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleStarUpData), rows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));


        //從第二行開始是資料，第一行是資料名稱
        for (int i = 1; i < rows.Length; i++)
        {
            RoleStarUpData temp_Obj = new RoleStarUpData();
            SetField(ref temp_Obj, fieldNames, iAryFieldInfo, rows[i]);
            temp_List.Add(temp_Obj);
        }
        return temp_List.ToArray();
    }

    /// <summary>
    /// Cells 0 to 4 map by position to starLV, roleQualification, costItemID, costItemAmount and
    /// moneyCost. The integer cells use int.Parse, so "abc" or a blank logs an error and leaves the
    /// field at 0. Cells beyond the fifth each log a mismatch.
    /// </summary>
    private static void SetField(ref RoleStarUpData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] temp_ValueInfos = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        //迴圈內第幾次的欄位資料
        for (int fieldCounter = 0; fieldCounter < temp_ValueInfos.Length; fieldCounter++)
        {
            //單一行的第幾欄
            switch (fieldCounter)
            {
                case 0:
                    try
                    {
                        ref_obj.starLV = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarUpData , field：starLV , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        ref_obj.roleQualification = null;
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarUpData , field：roleQualification , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        ref_obj.costItemID = null;
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarUpData , field：costItemID , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                        ref_obj.costItemAmount = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarUpData , field：costItemAmount , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 4:
                    try
                    {
                        ref_obj.moneyCost = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarUpData , field：moneyCost , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Requires costItemID to be assigned; while it is null, reading this property throws
    /// NullReferenceException.
    /// </summary>
    public int PromoteItemID
    {
        get { return costItemID.itemID; }
    }
    #endregion
}
