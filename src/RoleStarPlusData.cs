/*
 * Holds one row of the role star bonus table: a star value, a group, a current star count and a
 * bonus integer. InstantiateObjBySwitchCaseEnumAll reads the header line, checks its names against
 * the class, and passes each later line to SetField. SetField parses the four integer columns by
 * position and logs any cell that fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Reflection;

/// <summary>
/// 人物星級所造成的加乘數值
/// </summary>
public class RoleStarPlusData
{
    #region 資料欄位
    /// <summary>
    /// 人物星級對應數值
    /// </summary>
    public int roleStarValue;

    /// <summary>
    /// 人物星級對應數值
    /// </summary>
    public int roleStarGroup;

    /// <summary>
    /// 人物現在的星級數
    /// </summary>
    public int roleNowStar;

    /// <summary>
    /// 人物星級加乘(%)
    /// </summary>
    public int roleStarPlus_per;
    #endregion

    #region 實作
    #region 解析程式

    /// <summary>
    /// Requires at least a header line, because rows[0] is read unconditionally. Every data line
    /// produces one object, in text order.
    /// </summary>
    public static RoleStarPlusData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<RoleStarPlusData> temp_List = new List<RoleStarPlusData>();
        string[] rows = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = rows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // 欄位名稱檢查
        FieldInfo[] iAryFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleStarPlusData), rows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));


        //從第二行開始是資料，第一行是資料名稱
        for (int i = 1; i < rows.Length; i++)
        {
            RoleStarPlusData temp_Obj = new RoleStarPlusData();
            SetField(ref temp_Obj, fieldNames, iAryFieldInfo, rows[i]);
            temp_List.Add(temp_Obj);
        }
        return temp_List.ToArray();
    }

    /// <summary>
    /// Columns 0 to 3 fill roleStarValue, roleStarGroup, roleNowStar and roleStarPlus_per in that
    /// order. A failed parse logs the field and raw value and leaves the field at 0. Any fifth or
    /// later cell logs a mismatch.
    /// </summary>
    private static void SetField(ref RoleStarPlusData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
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
                        ref_obj.roleStarValue = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarPlusData , field：roleStarValue , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        ref_obj.roleStarGroup = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarPlusData , field：roleStarGroup , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        ref_obj.roleNowStar = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarPlusData , field：roleNowStar , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                        // Kept as the raw integer from the cell; nothing here scales it.
                        ref_obj.roleStarPlus_per = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarPlusData , field：roleStarPlus_per , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                // Hit once for each cell past the fourth.
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
    #endregion
    #endregion
}
