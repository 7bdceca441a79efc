/*
 * Loads TreasureRankRewardData objects from delimited text, one per line after the header.
 * InstantiateObjBySwitchCaseEnumAll reads the header and field reflection data, then SetField
 * fills fields by cell position. Four int cells are parsed, and the fifth cell only sets
 * rewardItem to null. Parse failures are logged with table name, field name and raw value, and
 * leave the field at 0.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// RPS_Editor.Settings工具 讀取並開發ProjectDataStore工程用
/// 寶物尋寶賽名次獎勵
/// </summary>
public class TreasureRankRewardData
{
    /// <summary>
    /// Columns 0 to 3 fill rewardID, startRanking, endRanking and group in that order, each with
    /// int.Parse.
    /// </summary>
    public int rewardID;
    public int startRanking;
    public int endRanking;
    public int group;
    /// <summary>
    /// Column 4; the loader never reads its text and leaves null.
    /// </summary>
    public OtherRewardData rewardItem;

    /// <summary>
    /// Creates the empty object that SetField fills for each data line.
    /// </summary>
    public TreasureRankRewardData() { }

    /// <summary>
    /// 反序列化：將載入的文字檔解析成此物件陣列
    /// 此方法名稱固定：因為Excel轉換的標籤為settingsName = "TreasureRankRewardData"
    /// </summary>
    /// <param name="iAllDataText">文字檔的全部字串</param>
    /// <returns>此物件陣列</returns>
    public static TreasureRankRewardData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<TreasureRankRewardData> output = new List<TreasureRankRewardData>();

        // The header line must exist; with zero lines, reading element 0 below throws.
        string[] allTextLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        //讀第一行
        string[] fieldNames = allTextLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        //讀第二行到最後一行
        //取得各欄位的的型別宣告資訊

        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
            typeof(TreasureRankRewardData),
            allTextLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        // Skips the header at index 0; a line whose cells all fail still adds an object with every
        // int field 0.
        for (int i = 1; i < allTextLines.Length; i++)
        {
            TreasureRankRewardData tmp = new TreasureRankRewardData();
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
    private static void SetField(ref TreasureRankRewardData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        //根據剖析文字的欄位名稱相常的物件屬性做指定
        string[] oneLineFields = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // Every character of the splitter string is a separator and empty cells are kept, so two
        // separators in a row give an empty cell that int.Parse rejects.
        for (int fOrder = 0; fOrder < oneLineFields.Length; fOrder++)
        {
            switch (fOrder)
            {
                case 0:
                    try
                    {
                        // On failure the catch logs and falls through to break, so the next cell
                        // is still processed.
                        ref_obj.rewardID = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TreasureRankRewardData", "rewardID", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 1:
                    try
                    {
                        ref_obj.startRanking = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TreasureRankRewardData", "startRanking", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 2:
                    try
                    {
                        // A cell such as 10 sets endRanking to 10; an entry with a decimal point,
                        // like 10.0, throws FormatException and leaves 0.
                        ref_obj.endRanking = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TreasureRankRewardData", "endRanking", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 3:
                    try
                    {
                        ref_obj.group = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TreasureRankRewardData", "group", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 4:
                    try
                    {
                        // Assigning null does not depend on the cell, so any text in column 4
                        // gives the same result.
                        ref_obj.rewardItem = null;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "TreasureRankRewardData", "rewardItem", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                default:
                    // Logged once for each cell after the fifth; the extra cell is otherwise
                    // ignored.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
