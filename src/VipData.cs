/*
 * Loads VipData objects from delimited text, one per line after the header.
 * InstantiateObjBySwitchCaseEnumAll splits the text into lines, gets field reflection data for the
 * header, and hands each data line to SetField, which fills seventeen fields strictly by cell
 * position. Two string cells may be sent to the language converter when the current language is
 * not zhtw, and the gift reward cell only sets null. The remaining fourteen cells go through
 * int.Parse. Any cell that fails is logged, its field keeps its default, and the object is still
 * added.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// RPS_Editor.Settings工具 讀取並開發ProjectDataStore工程用
/// VIP
/// </summary>
public class VipData
{
    /// <summary>
    /// Column 0; int.Parse, 0 on failure.
    /// </summary>
    public int vipLV;
    /// <summary>
    /// Column 1; it has no LanguageCheck attribute, so the conversion loop keeps the raw text as
    /// long as the field info at index 1 is this field's.
    /// </summary>
    public string vipName;
    /// <summary>
    /// Marks column 2 for language conversion when the current language is not zhtw.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string depiction;
    /// <summary>
    /// Column 3; SetField stores null whatever the cell holds.
    /// </summary>
    public OtherRewardData vipGiftReward;
    /// <summary>
    /// Columns 4 through 16 are the fields from here down, in declaration order, each read with
    /// int.Parse and left 0 on failure.
    /// </summary>
    public int price;
    public int sellPrice;
    public int vipExp;
    public int pvpChallengeTimes;
    public int storeRefreshLimit;
    public int trainingSpeedUpTimes;
    public int limitsItemResetTimes;
    public int speicialStageExtraTimes;
    public int speicialStageExtraDrops;
    public int staminaBuyTimes;
    public int coinBuyTimes;
    public int skillPointBuyTimes;
    /// <summary>
    /// Column 16, the last mapped cell; a seventeenth separator on a line adds an eighteenth cell
    /// that hits the mismatch log.
    /// </summary>
    public int wuDouBuyTimes;

    /// <summary>
    /// One instance per data line is made here before SetField fills it.
    /// </summary>
    public VipData() { }

    /// <summary>
    /// 反序列化：將載入的文字檔解析成此物件陣列
    /// 此方法名稱固定：因為Excel轉換的標籤為settingsName = "VipData"
    /// </summary>
    /// <param name="iAllDataText">文字檔的全部字串</param>
    /// <returns>此物件陣列</returns>
    public static VipData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        // Rows collect here in file order and become the returned array.
        List<VipData> output = new List<VipData>();

        // The text needs its header line; with zero lines, reading element 0 below throws.
        string[] allTextLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        //讀第一行
        string[] fieldNames = allTextLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        //讀第二行到最後一行
        //取得各欄位的的型別宣告資訊

        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
            typeof(VipData),
            allTextLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        // Index 0 is the header, so a header plus 10 data lines returns 10 objects, in file order.
        for (int i = 1; i < allTextLines.Length; i++)
        {
            VipData tmp = new VipData();
            // SetField writes through the reference into tmp, so the object added next already
            // holds the parsed cells.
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
    private static void SetField(ref VipData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        //根據剖析文字的欄位名稱相常的物件屬性做指定
        string[] oneLineFields = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // The switch index is the cell position, not a header lookup; reordering columns in the
        // text without reordering the cases puts values into the wrong fields. A line with 5 cells
        // fills columns 0 to 4 and leaves the rest at their defaults without a log.
        for (int fOrder = 0; fOrder < oneLineFields.Length; fOrder++)
        {
            switch (fOrder)
            {
                case 0:
                    try
                    {
                        // Any exception from parsing, format or overflow, is caught so later cells
                        // of the line are still read.
                        ref_obj.vipLV = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "vipLV", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    // break ends only this switch case; the for loop continues with the next cell.
                    break;
                case 1:
                    try
                    {
                        // The raw cell is stored before the language check, so it stays if
                        // conversion is skipped or throws.
                        ref_obj.vipName = oneLineFields[fOrder];
                        //語系轉換工具專用片段：開始
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            //語系代碼為台灣版 不處理
                        }
                        else
                        {
                            // GetCustomAttributes(false) ignores inherited attributes and reads
                            // the field info at this column index.
                            object[] attributes = iFieldInfos[fOrder].GetCustomAttributes(false);
                            foreach (System.Attribute attr in attributes)
                            {
                                // Cells of NULL or -1 in any letter case skip conversion; for
                                // example -1 stays the string -1.
                                if (oneLineFields[fOrder].ToUpper().Equals("NULL") || oneLineFields[fOrder].ToUpper().Equals("-1")) { continue; }
                                if (attr.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.vipName = LanguageModule.Ins.ConvertToTargetLanguage(oneLineFields[fOrder]);
                                }
                            }
                        }
                        //語系轉換工具專用片段：結束
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "vipName", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 2:
                    try
                    {
                        // Same path as column 1, but this field is marked LanguageCheck, so
                        // outside zhtw the converter's result replaces the raw text.
                        ref_obj.depiction = oneLineFields[fOrder];
                        //語系轉換工具專用片段：開始
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            //語系代碼為台灣版 不處理
                        }
                        else
                        {
                            // The attribute lookup is repeated per line, so it runs once for every
                            // data row.
                            object[] attributes = iFieldInfos[fOrder].GetCustomAttributes(false);
                            foreach (System.Attribute attr in attributes)
                            {
                                if (oneLineFields[fOrder].ToUpper().Equals("NULL") || oneLineFields[fOrder].ToUpper().Equals("-1")) { continue; }
                                if (attr.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    // Only a LanguageCheckAttribute of exactly that type triggers
                                    // this; a subclass of it would not match the GetType
                                    // comparison.
                                    ref_obj.depiction = LanguageModule.Ins.ConvertToTargetLanguage(oneLineFields[fOrder]);
                                }
                            }
                        }
                        //語系轉換工具專用片段：結束
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "depiction", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 3:
                    try
                    {
                        // The cell text is not parsed; even an empty cell leaves null here.
                        ref_obj.vipGiftReward = null;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "vipGiftReward", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 4:
                    try
                    {
                        // An empty cell, from two separators in a row since Split keeps empty
                        // entries, throws FormatException here and leaves price 0.
                        ref_obj.price = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "price", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 5:
                    try
                    {
                        // Cells such as 1,000 with a group separator fail int.Parse under the
                        // default number style and are logged.
                        ref_obj.sellPrice = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "sellPrice", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 6:
                    try
                    {
                        // Values above 2147483647 throw OverflowException, get logged, and leave
                        // vipExp 0.
                        ref_obj.vipExp = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "vipExp", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 7:
                    try
                    {
                        // Whitespace around the number is allowed by int.Parse, so a cell with
                        // spaces around 5 still gives 5.
                        ref_obj.pvpChallengeTimes = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "pvpChallengeTimes", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 8:
                    try
                    {
                        ref_obj.storeRefreshLimit = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "storeRefreshLimit", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 9:
                    try
                    {
                        ref_obj.trainingSpeedUpTimes = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "trainingSpeedUpTimes", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 10:
                    try
                    {
                        ref_obj.limitsItemResetTimes = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "limitsItemResetTimes", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 11:
                    try
                    {
                        ref_obj.speicialStageExtraTimes = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "speicialStageExtraTimes", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 12:
                    try
                    {
                        // Like every int column, a leading plus or minus sign is accepted, so -3
                        // parses to -3.
                        ref_obj.speicialStageExtraDrops = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "speicialStageExtraDrops", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 13:
                    try
                    {
                        // Each int column stands alone and no case reads another field, so the
                        // order of the int cases matters only in matching column positions.
                        ref_obj.staminaBuyTimes = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "staminaBuyTimes", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 14:
                    try
                    {
                        // Parsed with the current culture's number format, as int.Parse does
                        // without a provider.
                        ref_obj.coinBuyTimes = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "coinBuyTimes", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 15:
                    try
                    {
                        // A failure in one cell affects only its own field; skillPointBuyTimes
                        // failing still lets column 16 fill wuDouBuyTimes.
                        ref_obj.skillPointBuyTimes = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "skillPointBuyTimes", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 16:
                    try
                    {
                        // The last case mapped to a field; after it, the loop ends or moves to the
                        // default case.
                        ref_obj.wuDouBuyTimes = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "VipData", "wuDouBuyTimes", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                default:
                    // Logged once per extra cell; with 19 cells the message appears twice.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
