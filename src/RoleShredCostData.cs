/*
 * Holds one row of the role shred cost table. Each row is keyed by star level and qualification
 * and carries an item cost, an item return and a money cost. Loading is a single pass:
 * InstantiateObjBySwitchCaseEnumAll splits the text into lines and checks the header line's names
 * against the class. SetField then fills each object's five integer fields by column position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Reflection;

/// <summary>
/// 角色粉碎花費數值
/// </summary>
public class RoleShredCostData
{
    #region 資料欄位
    /// <summary>
    /// 角色星級
    /// </summary>
    public int starLV;

    /// <summary>
    /// 角色資格
    /// </summary>
    public int roleQualification;

    /// <summary>
    /// 粉碎竹蜻蜓消耗數量
    /// </summary>
    public int shredCost;

    /// <summary>
    /// 粉碎竹蜻蜓返還數量
    /// </summary>
    public int shredReturn;

    /// <summary>
    /// 粉碎金錢消耗
    /// </summary>
    public int moneyCost;
    #endregion

    #region 實作
    #region 解析程式

    /// <summary>
    /// Requires at least a header line, because rows[0] is read unconditionally. The result keeps
    /// the data lines' order, one object per line, including lines with cells that failed to parse.
    /// </summary>
    public static RoleShredCostData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<RoleShredCostData> temp_List = new List<RoleShredCostData>();
        string[] rows = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = rows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // 欄位名稱檢查
        FieldInfo[] iAryFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleShredCostData), rows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));


        //從第二行開始是資料，第一行是資料名稱
        for (int i = 1; i < rows.Length; i++)
        {
            RoleShredCostData temp_Obj = new RoleShredCostData();
            SetField(ref temp_Obj, fieldNames, iAryFieldInfo, rows[i]);
            temp_List.Add(temp_Obj);
        }
        return temp_List.ToArray();
    }

    /// <summary>
    /// Columns map by position to starLV, roleQualification, shredCost, shredReturn and moneyCost.
    /// Each cell is parsed in its own try block, so a failure logs the field name and raw value,
    /// and parsing moves on to the next cell.
    /// </summary>
    private static void SetField(ref RoleShredCostData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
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
                        // int.Parse rejects blanks and decimals; for example "12.5" logs an error
                        // and leaves starLV at 0.
                        ref_obj.starLV = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleShredCostData , field：starLV , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        ref_obj.roleQualification = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleShredCostData , field：roleQualification , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        ref_obj.shredCost = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleShredCostData , field：shredCost , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                        ref_obj.shredReturn = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleShredCostData , field：shredReturn , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 4:
                    try
                    {
                        ref_obj.moneyCost = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleShredCostData , field：moneyCost , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                // Reached once for each cell past the fifth, so a row with seven cells logs two
                // mismatches.
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
    #endregion
    #endregion
}
