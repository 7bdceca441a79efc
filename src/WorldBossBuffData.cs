/*
 * Loads WorldBossBuffData objects from delimited text, one per line after the header.
 * InstantiateObjBySwitchCaseEnumAll reads the header and field reflection data, then SetField
 * fills fields by cell position. Column 0 is parsed as an int, while the buff and buffVfx cells
 * are not read and only set those fields to null. A bad ID cell is logged and leaves 0.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// RPS_Editor.Settings工具 讀取並開發ProjectDataStore工程用
/// 世界BOSS 加成Buff資料庫
/// </summary>
public class WorldBossBuffData
{
    /// <summary>
    /// Column 0; the only field whose value comes from the text.
    /// </summary>
    public int bossBuffID;
    /// <summary>
    /// 世界boss 增益buff
    /// </summary>
    public SkillData buff;
    /// <summary>
    /// 世界boss 增益Buff
    /// </summary>
    public SkillVFXData buffVfx;

    /// <summary>
    /// Creates each row's object before SetField fills it.
    /// </summary>
    public WorldBossBuffData() { }

    /// <summary>
    /// 反序列化：將載入的文字檔解析成此物件陣列
    /// 此方法名稱固定：因為Excel轉換的標籤為settingsName = "WorldBossBuffData"
    /// </summary>
    /// <param name="iAllDataText">文字檔的全部字串</param>
    /// <returns>此物件陣列</returns>
    public static WorldBossBuffData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<WorldBossBuffData> output = new List<WorldBossBuffData>();

        // The header line must exist; with zero lines, reading element 0 below throws.
        string[] allTextLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        //讀第一行
        string[] fieldNames = allTextLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        //讀第二行到最後一行
        //取得各欄位的的型別宣告資訊

        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
            typeof(WorldBossBuffData),
            allTextLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        // Skips the header at index 0; each data line adds one object.
        for (int i = 1; i < allTextLines.Length; i++)
        {
            WorldBossBuffData tmp = new WorldBossBuffData();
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
    private static void SetField(ref WorldBossBuffData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        //根據剖析文字的欄位名稱相常的物件屬性做指定
        string[] oneLineFields = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // Position decides the target field; a line with only one cell leaves buff and buffVfx
        // null as well, since null is their default.
        for (int fOrder = 0; fOrder < oneLineFields.Length; fOrder++)
        {
            switch (fOrder)
            {
                case 0:
                    try
                    {
                        // Format or overflow errors are logged with the raw cell, and bossBuffID
                        // stays 0.
                        ref_obj.bossBuffID = int.Parse(oneLineFields[fOrder]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "WorldBossBuffData", "bossBuffID", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 1:
                    try
                    {
                        // The cell text has no effect; buff is null after any line with at least
                        // two cells.
                        ref_obj.buff = null;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "WorldBossBuffData", "buff", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                case 2:
                    try
                    {
                        ref_obj.buffVfx = null;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat(
                            "excel：{0} , field：{1} , value = {2} , Error：{3}",
                            "WorldBossBuffData", "buffVfx", oneLineFields[fOrder].ToString(), ex.ToString()
                            );
                    }
                    break;
                default:
                    // Logged once for each cell after the third, such as an empty one from a
                    // trailing separator.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
