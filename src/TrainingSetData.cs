/*
 * Loads TrainingSetData objects from delimited text, one per line after the header.
 * InstantiateObjBySwitchCaseEnumAll reads the header and field reflection data, then SetField
 * parses the three cells of each line by position with int.Parse. A failed cell is logged with the
 * table name, field name and raw value, and the field stays 0.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// RPS_Editor.Settings工具 讀取並開發ProjectDataStore工程用
/// 武道館功能資料資料庫
/// </summary>
public class TrainingSetData
{
    /// <summary>
    /// Column 0; unlockPlayerLv and vipLv are columns 1 and 2.
    /// </summary>
    public int trainingID;
    public int unlockPlayerLv;
    public int vipLv;

    /// <summary>
    /// Used by the loader to create each row's object before SetField fills it.
    /// </summary>
    public TrainingSetData() { }

    /// <summary>
    /// 反序列化：將載入的文字檔解析成此物件陣列
    /// 此方法名稱固定：因為Excel轉換的標籤為settingsName = "TrainingSetData"
    /// </summary>
    /// <param name="iAllDataText">文字檔的全部字串</param>
    /// <returns>此物件陣列</returns>
    public static TrainingSetData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<TrainingSetData> output = new List<TrainingSetData>();

        // Needs at least the header line; with zero lines, reading element 0 below throws.
        string[] allTextLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        //讀第一行
        string[] fieldNames = allTextLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        //讀第二行到最後一行
        //取得各欄位的的型別宣告資訊

        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
            typeof(TrainingSetData),
            allTextLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        // Index 0 is the header, so 1 header plus 3 data lines yields 3 objects.
        for (int i = 1; i < allTextLines.Length; i++)
        {
            TrainingSetData tmp = new TrainingSetData();
            SetField(ref tmp, fieldNames, fieldInfos, allTextLines[i]);
            output.Add(tmp);
        }

        //回傳此陣列
        return output.ToArray();
    }

    /// <summary>
    /// 反序列化：將此文字行的內容解析到此參考物件的欄位中
    /// </summary>
    /// <param name="iFieldNames">欄位名稱陣列</param>
    /// <param name="iFieldInfos">欄位型別資訊</param>
    /// <param name="iTokenStrOneLine">一行字串</param>
    private static void SetField(ref TrainingSetData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        //根據剖析文字的欄位名稱相常的物件屬性做指定
        string[] oneLineFields = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // Position alone decides the target field; a line with 2 cells leaves vipLv 0 without any
        // log.
        for (int fOrder = 0; fOrder < oneLineFields.Length; fOrder++)
        {
            switch (fOrder)
            {
                case 0:
                    try
                    {
                        // A cell like 1.5 or an empty cell throws FormatException here, is logged,
                        // and trainingID keeps 0 while the loop continues.
                        ref_obj.trainingID = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingSetData", "trainingID", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 1:
                    try
                    {
                        ref_obj.unlockPlayerLv = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingSetData", "unlockPlayerLv", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 2:
                    try
                    {
                        // A value beyond the int range, such as 3000000000, throws
                        // OverflowException and is logged like a format error.
                        ref_obj.vipLv = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingSetData", "vipLv", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                default:
                    // Logged once per cell beyond the third, such as the empty cell a trailing
                    // separator produces.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
