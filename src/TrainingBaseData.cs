/*
 * Loads TrainingBaseData objects from delimited text, one per line after the header.
 * InstantiateObjBySwitchCaseEnumAll reads the header, gets field reflection data from Utility, and
 * calls SetField for each data line. SetField maps six cells by position to six fields, parsing
 * the numbers. Outside zhtw, it passes text from LanguageCheck-marked fields through the language
 * converter. Parse failures are logged with the table name, field name and raw value, and the
 * field keeps its default.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// RPS_Editor.Settings工具 讀取並開發ProjectDataStore工程用
/// 武道館基礎資料資料庫
/// </summary>
public class TrainingBaseData
{
    /// <summary>
    /// Column 0, read with sbyte.Parse, so only -128 to 127 fits; a cell of 200 throws
    /// OverflowException, is logged, and leaves 0.
    /// </summary>
    public sbyte trainingLV;
    /// <summary>
    /// Columns 1 to 3 below are read with int.Parse and stay 0 when parsing fails.
    /// </summary>
    public int trainingExp;
    public int amount;
    public int nextunlockPlayerLV;
    /// <summary>
    /// Column 4; it carries no LanguageCheck attribute, so when the field info at index 4 is this
    /// field's, the conversion loop finds no match and the raw text is kept.
    /// </summary>
    public string woodenDummy;
    /// <summary>
    /// Column 5, the last one; a sixth separator on a line would add a seventh cell that hits the
    /// default case.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string trainingName;

    /// <summary>
    /// Used by the loader to make one instance per data line before SetField fills it.
    /// </summary>
    public TrainingBaseData() { }

    /// <summary>
    /// 反序列化：將載入的文字檔解析成此物件陣列
    /// 此方法名稱固定：因為Excel轉換的標籤為settingsName = "TrainingBaseData"
    /// </summary>
    /// <param name="iAllDataText">文字檔的全部字串</param>
    /// <returns>此物件陣列</returns>
    public static TrainingBaseData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<TrainingBaseData> output = new List<TrainingBaseData>();

        // With zero lines, reading element 0 below throws, so the text needs at least its header.
        string[] allTextLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        //讀第一行
        string[] fieldNames = allTextLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        //讀第二行到最後一行
        //取得各欄位的的型別宣告資訊

        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
            typeof(TrainingBaseData),
            allTextLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        // Index 0 is the header; for a text of 1 header and 4 data lines, this yields 4 objects.
        for (int i = 1; i < allTextLines.Length; i++)
        {
            TrainingBaseData tmp = new TrainingBaseData();
            // SetField writes straight into tmp, so the object added next already holds the parsed
            // values.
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
    private static void SetField(ref TrainingBaseData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        //根據剖析文字的欄位名稱相常的物件屬性做指定
        string[] oneLineFields = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // Cells map to fields by position only; the header names do not change which field a cell
        // fills. A line with fewer than six cells leaves the later fields at their defaults with
        // no log.
        for (int fOrder = 0; fOrder < oneLineFields.Length; fOrder++)
        {
            switch (fOrder)
            {
                case 0:
                    try
                    {
                        // Any exception here, format or overflow, is caught so the remaining cells
                        // of the line are still read.
                        ref_obj.trainingLV = sbyte.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingBaseData", "trainingLV", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 1:
                    try
                    {
                        ref_obj.trainingExp = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingBaseData", "trainingExp", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 2:
                    try
                    {
                        ref_obj.amount = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingBaseData", "amount", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 3:
                    try
                    {
                        ref_obj.nextunlockPlayerLV = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingBaseData", "nextunlockPlayerLV", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 4:
                    try
                    {
                        // Raw text is stored first so the field keeps it if conversion throws or
                        // is skipped.
                        ref_obj.woodenDummy = oneLineFields[fOrder];
                        //語系轉換工具專用片段：開始
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            //語系代碼為台灣版 不處理
                        }
                        else
                        {
                            // Inherited attributes are not included; the lookup uses the field
                            // info at this column index.
                            object[] attributes = iFieldInfos[fOrder].GetCustomAttributes(false);
                            foreach (System.Attribute attr in attributes)
                            {
                                // NULL or -1, in any letter case, are left as raw text without
                                // conversion.
                                if (oneLineFields[fOrder].ToUpper().Equals("NULL") || oneLineFields[fOrder].ToUpper().Equals("-1")) { continue; }
                                if (attr.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.woodenDummy = LanguageModule.Ins.ConvertToTargetLanguage(oneLineFields[fOrder]);
                                }
                            }
                        }
                        //語系轉換工具專用片段：結束
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingBaseData", "woodenDummy", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 5:
                    try
                    {
                        ref_obj.trainingName = oneLineFields[fOrder];
                        //語系轉換工具專用片段：開始
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            //語系代碼為台灣版 不處理
                        }
                        else
                        {
                            // Same path as column 4, but this field is marked LanguageCheck, so
                            // outside zhtw its text is replaced by the converter's result.
                            object[] attributes = iFieldInfos[fOrder].GetCustomAttributes(false);
                            foreach (System.Attribute attr in attributes)
                            {
                                if (oneLineFields[fOrder].ToUpper().Equals("NULL") || oneLineFields[fOrder].ToUpper().Equals("-1")) { continue; }
                                if (attr.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.trainingName = LanguageModule.Ins.ConvertToTargetLanguage(oneLineFields[fOrder]);
                                }
                            }
                        }
                        //語系轉換工具專用片段：結束
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingBaseData", "trainingName", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                default:
                    // Logged once for each cell past the sixth; those cells are otherwise ignored.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
