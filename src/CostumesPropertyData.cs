/*
 * Builds costume property records from a delimited text table, one CostumesPropertyData per line
 * after the header. SetField walks the tokens by position across nine columns: an id, then four
 * type-and-base pairs, with each numeric column parsed as an int. A failed parse is logged, and
 * only that field stays at its default. The FieldInfo array from the header lookup is passed in
 * but not read here.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// Up to four property slots. Each pairs a PropertyTypeData reference with an integer base value in
/// the next column.
/// </summary>
public class CostumesPropertyData
{
    //propertyID
    public int propertyID;
    //property1Type
    public PropertyTypeData property1Type;
    //property1Base
    public int property1Base;
    //property2Type
    public PropertyTypeData property2Type;
    //property2Base
    public int property2Base;
    //property3Type
    public PropertyTypeData property3Type;
    //property3Base
    public int property3Base;
    //property4Type
    public PropertyTypeData property4Type;
    //property4Base
    public int property4Base;

    #region 特殊實作
    /// <summary>特殊造型的方式，解析和建立資料</summary>
    public static CostumesPropertyData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<CostumesPropertyData> list = new List<CostumesPropertyData>();
        // The first line is the header. Empty text leaves no line to index, and this throws.
        string[] strAry_line = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = strAry_line[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(CostumesPropertyData), strAry_line[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        // Rows after the header each become a new object, so fields that are not filled keep 0 or
        // null.
        for (int i=1; i<strAry_line.Length; i++)
        {
            CostumesPropertyData tempObj = new CostumesPropertyData();
            SetField(ref tempObj, fieldNames, fieldInfos, strAry_line[i]);
            list.Add(tempObj);
        }
        return list.ToArray();
    }

    /// <summary>給一行字串做解析後，設置成此類別的單一物件</summary>
    private static void SetField(ref CostumesPropertyData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Column order: token 0 is propertyID, tokens 1, 3, 5 and 7 are the type columns, and
        // tokens 2, 4, 6 and 8 are the base values. For example, token 4 is property2Base.
        string[] tempAry = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // A row of only five tokens fills propertyID up to property2Base, and property3Base and
        // property4Base stay 0.
        for (int i = 0; i < tempAry.Length; i++)
        {
            switch (i)
            {
                case 0: //propertyID
                    {
                        try { ref_obj.propertyID = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesPropertyData , field：propertyID , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 1: //property1Type
                    {
                        try { ref_obj.property1Type = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesPropertyData , field：property1Type , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 2: //property1Base
                    {
                        // An empty cell makes int.Parse throw FormatException. It is logged,
                        // property1Base keeps 0, and parsing continues with the next column.
                        try { ref_obj.property1Base = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesPropertyData , field：property1Base , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 3: //property2Type
                    {
                        try { ref_obj.property2Type = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesPropertyData , field：property2Type , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 4: //property2Base
                    {
                        try { ref_obj.property2Base = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesPropertyData , field：property2Base , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 5: //property3Type
                    {
                        try { ref_obj.property3Type = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesPropertyData , field：property3Type , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 6: //property3Base
                    {
                        try { ref_obj.property3Base = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesPropertyData , field：property3Base , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 7: //property4Type
                    {
                        try { ref_obj.property4Type = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesPropertyData , field：property4Type , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 8: //property4Base
                    {
                        try { ref_obj.property4Base = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesPropertyData , field：property4Base , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                default:
                    {
                        // A tenth or later token logs one mismatch each and changes no field.
                        Debug.LogError("資料數量與欄位數量不符");
                        continue;
                    }
            }
        }
    }
    #endregion 特殊實作

}
