/*
 * Holds one row of the role star growth table: an ID and six growth settings, one per star level.
 * Parsing reads a header line, checks its names against the class, and fills each data line's
 * fields by column position, logging rather than throwing on bad cells. GetStarGrow then picks the
 * setting for a given star level and scales it from hundredths into an int through
 * BattleFormula.FloatToInt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Reflection;

/// <summary>
/// 人物星級成長配置
/// </summary>
public class RoleStarGrowData
{
    #region 資料欄位
    /// <summary>
    /// ID
    /// </summary>
    public int ID;

    /// <summary>
    /// 通用族一星成長
    /// </summary>
    public int starGrow1;

    /// <summary>
    /// 通用族二星成長
    /// </summary>
    public int starGrow2;

    /// <summary>
    /// 通用族三星成長
    /// </summary>
    public int starGrow3;

    /// <summary>
    /// 通用族四星成長
    /// </summary>
    public int starGrow4;

    /// <summary>
    /// 通用族五星成長
    /// </summary>
    public int starGrow5;

    /// <summary>
    /// 通用族六星成長
    /// </summary>
    public int starGrow6;
    #endregion

    #region 實作
    #region 解析程式

    /// <summary>
    /// Requires at least a header line, because rows[0] is read unconditionally. Each data line
    /// yields one object, in text order, whether or not all of its cells parsed.
    /// </summary>
    public static RoleStarGrowData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<RoleStarGrowData> temp_List = new List<RoleStarGrowData>();
        string[] rows = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = rows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // 欄位名稱檢查
        FieldInfo[] iAryFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleStarGrowData), rows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));


        //從第二行開始是資料，第一行是資料名稱
        for (int i = 1; i < rows.Length; i++)
        {
            RoleStarGrowData temp_Obj = new RoleStarGrowData();
            SetField(ref temp_Obj, fieldNames, iAryFieldInfo, rows[i]);
            temp_List.Add(temp_Obj);
        }
        return temp_List.ToArray();
    }

    /// <summary>
    /// Cell 0 is ID and cells 1 to 6 are starGrow1 to starGrow6, matched by position, not by header
    /// name. A bad cell logs an error and leaves its field at 0. Extra cells each log a mismatch,
    /// and missing trailing cells leave their fields at 0.
    /// </summary>
    private static void SetField(ref RoleStarGrowData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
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
                        ref_obj.ID = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarGrowData , field：ID , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        ref_obj.starGrow1 = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarGrowData , field：starGrow1 , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        ref_obj.starGrow2 = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarGrowData , field：starGrow2 , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                        ref_obj.starGrow3 = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarGrowData , field：starGrow3 , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 4:
                    try
                    {
                        ref_obj.starGrow4 = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarGrowData , field：starGrow4 , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 5:
                    try
                    {
                        ref_obj.starGrow5 = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarGrowData , field：starGrow5 , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 6:
                    try
                    {
                        ref_obj.starGrow6 = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStarGrowData , field：starGrow6 , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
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
    /// Star levels run from 1 to 6, and level n reads starGrown.
    /// </summary>
    public int GetStarGrow(int iStarLevel)
    {
        // Rebuilt on every call, so it always reflects the current field values; index 0 holds the
        // one-star setting.
        int[] temp_AryStarGrow = new int[] {
            starGrow1, starGrow2, starGrow3,
            starGrow4, starGrow5, starGrow6};

        // Only the upper bound is checked: level 7 logs an error and returns 0. A level of 0 or
        // below instead indexes out of range and throws IndexOutOfRangeException.
        if (iStarLevel > temp_AryStarGrow.Length)
        {
            Debug.LogError("星數 : " + iStarLevel + " 大於 RoleStarGrowData 所設定的成長星級");
            return 0;
        }
        // Settings are stored in hundredths: a starGrow3 of 250 becomes 2.5f before
        // BattleFormula.FloatToInt turns it into the returned int.
        int tmp_result = BattleFormula.FloatToInt(temp_AryStarGrow[iStarLevel - 1] / 100.0F);
        return tmp_result;
    }
    #endregion
}
