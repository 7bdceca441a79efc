/*
 * Loads TrainingData objects from delimited text, one per line after the header.
 * InstantiateObjBySwitchCaseEnumAll reads the header, gets field reflection data, and sends each
 * data line to SetField, which fills eight fields by cell position. Numeric cells go through
 * int.Parse or sbyte.Parse, the name cell may be language-converted, and the item cell is not read
 * at all. Failures are logged and leave the field at its default.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// RPS_Editor.Settings工具 讀取並開發ProjectDataStore工程用
/// 武道館功能資料資料庫
/// </summary>
public class TrainingData
{
    /// <summary>
    /// Column 0; 0 when the cell fails int.Parse.
    /// </summary>
    public int trainingID;
    /// <summary>
    /// Column 1; the attribute makes this cell pass through the language converter when the current
    /// language is not zhtw.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string trainingName;
    /// <summary>
    /// Columns 2 and 3 are read with int.Parse and stay 0 on failure.
    /// </summary>
    public int coolDown;
    public int trainingExpMultiple;
    /// <summary>
    /// Column 4; SetField does not read this cell and sets null whenever the line has a fifth cell.
    /// </summary>
    public ItemData useItemID;
    /// <summary>
    /// Column 5; int.Parse, 0 on failure.
    /// </summary>
    public int itemAmount;
    /// <summary>
    /// Column 6, read with sbyte.Parse, so a value outside -128 to 127, such as 150, is logged and
    /// leaves 0.
    /// </summary>
    public sbyte ratio;
    /// <summary>
    /// Column 7, the last mapped cell; int.Parse, 0 on failure.
    /// </summary>
    public int maxToll;

    /// <summary>
    /// One instance per data line is created with this before SetField fills it.
    /// </summary>
    public TrainingData() { }

    /// <summary>
    /// 反序列化：將載入的文字檔解析成此物件陣列
    /// 此方法名稱固定：因為Excel轉換的標籤為settingsName = "TrainingData"
    /// </summary>
    /// <param name="iAllDataText">文字檔的全部字串</param>
    /// <returns>此物件陣列</returns>
    public static TrainingData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<TrainingData> output = new List<TrainingData>();

        // The header must exist; with zero lines, reading element 0 below throws.
        string[] allTextLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        //讀第一行
        string[] fieldNames = allTextLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        //讀第二行到最後一行
        //取得各欄位的的型別宣告資訊

        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
            typeof(TrainingData),
            allTextLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        // Skips index 0, the header; each later line adds one object even if some of its cells
        // were logged as bad.
        for (int i = 1; i < allTextLines.Length; i++)
        {
            TrainingData tmp = new TrainingData();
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
    private static void SetField(ref TrainingData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        //根據剖析文字的欄位名稱相常的物件屬性做指定
        string[] oneLineFields = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // Cells map to fields purely by position. Because every character of the splitter string
        // separates and empty cells are kept, an empty cell in column 2 fails int.Parse and leaves
        // coolDown 0.
        for (int fOrder = 0; fOrder < oneLineFields.Length; fOrder++)
        {
            switch (fOrder)
            {
                case 0:
                    try
                    {
                        ref_obj.trainingID = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingData", "trainingID", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 1:
                    try
                    {
                        // Stored raw first, so a throw inside the converter leaves the raw text in
                        // place.
                        ref_obj.trainingName = oneLineFields[fOrder];
                        //語系轉換工具專用片段：開始
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            //語系代碼為台灣版 不處理
                        }
                        else
                        {
                            // The attribute list comes from the field info at this column index,
                            // not looked up by field name.
                            object[] attributes = iFieldInfos[fOrder].GetCustomAttributes(false);
                            foreach (System.Attribute attr in attributes)
                            {
                                // Cells of NULL or -1, in any letter case, skip conversion; for
                                // example Null stays Null.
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
                            "TrainingData", "trainingName", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 2:
                    try
                    {
                        ref_obj.coolDown = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingData", "coolDown", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 3:
                    try
                    {
                        ref_obj.trainingExpMultiple = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingData", "trainingExpMultiple", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 4:
                    try
                    {
                        // The cell text is not parsed; its content has no effect on the result.
                        ref_obj.useItemID = null;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingData", "useItemID", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 5:
                    try
                    {
                        ref_obj.itemAmount = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingData", "itemAmount", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 6:
                    try
                    {
                        // An exception here does not stop the loop; column 7 is still read.
                        ref_obj.ratio = sbyte.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingData", "ratio", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 7:
                    try
                    {
                        ref_obj.maxToll = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TrainingData", "maxToll", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                default:
                    // Reached once for each cell beyond the eighth, for example a trailing
                    // separator that adds an empty ninth cell.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
