/*
 * Turns a delimited text table into TipTextData objects, with the first line as a header and each
 * later line as one object. InstantiateObjBySwitchCaseEnumAll splits the text into lines, fetches
 * field reflection data for the header, then passes each data line to SetField, which fills fields
 * by column position. A cell that fails to parse is logged and leaves its field at the default, so
 * one bad cell never stops the load.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// RPS_Editor.Settings工具 讀取並開發ProjectDataStore工程用
/// 提醒文字資料庫
/// </summary>
public class TipTextData
{
    /// <summary>
    /// Column 0; stays 0 when the cell fails int.Parse, such as an empty cell.
    /// </summary>
    public int tipGroup;
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string tip;

    public TipTextData() { }

    /// <summary>
    /// 反序列化：將載入的文字檔解析成此物件陣列
    /// 此方法名稱固定：因為Excel轉換的標籤為settingsName = "TipTextData"
    /// </summary>
    /// <param name="iAllDataText">文字檔的全部字串</param>
    /// <returns>此物件陣列</returns>
    public static TipTextData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<TipTextData> output = new List<TipTextData>();

        // At least the header line is required; with zero lines, reading element 0 below throws.
        string[] allTextLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        //讀第一行
        string[] fieldNames = allTextLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        //讀第二行到最後一行
        //取得各欄位的的型別宣告資訊

        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
            typeof(TipTextData),
            allTextLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        // Starts at 1 to skip the header; every data line yields one object, even when some of its
        // cells failed.
        for (int i = 1; i < allTextLines.Length; i++)
        {
            TipTextData tmp = new TipTextData();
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
    private static void SetField(ref TipTextData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        //根據剖析文字的欄位名稱相常的物件屬性做指定
        string[] oneLineFields = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // Every character of the splitter string separates cells and empty cells are kept, so a
        // line ending in a separator has one extra empty cell, which reaches the default case and
        // logs a count mismatch.
        for (int fOrder = 0; fOrder < oneLineFields.Length; fOrder++)
        {
            switch (fOrder)
            {
                case 0:
                    try
                    {
                        ref_obj.tipGroup = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TipTextData", "tipGroup", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 1:
                    try
                    {
                        // The raw text is stored before conversion, so if the converter throws,
                        // the field keeps the raw cell.
                        ref_obj.tip = oneLineFields[fOrder];
                        //語系轉換工具專用片段：開始
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            //語系代碼為台灣版 不處理
                        }
                        else
                        {
                            // The field info is picked by column position, so this relies on the
                            // array being in header column order.
                            object[] attributes = iFieldInfos[fOrder].GetCustomAttributes(false);
                            foreach (System.Attribute attr in attributes)
                            {
                                // NULL or -1 in any letter case skip conversion and stay as raw
                                // text; for example null stays null.
                                if (oneLineFields[fOrder].ToUpper().Equals("NULL") || oneLineFields[fOrder].ToUpper().Equals("-1")) { continue; }
                                if (attr.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.tip = LanguageModule.Ins.ConvertToTargetLanguage(oneLineFields[fOrder]);
                                }
                            }
                        }
                        //語系轉換工具專用片段：結束
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TipTextData", "tip", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
