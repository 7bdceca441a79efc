/*
 * Turns a delimited text table into SystemIDData records, one per row after the header line.
 * InstantiateObjBySwitchCaseEnumAll splits the header once to get the FieldInfo array, then passes
 * every data row to SetField. SetField assigns values by column position, not by header name:
 * token 0 goes to systemID, token 9 goes to banner, and so on in field declaration order. Each
 * token is parsed inside its own try/catch, so a bad cell is logged and skipped without stopping
 * the row or the table. String cells marked with LanguageCheck are passed to LanguageModule for
 * conversion unless the current language is zhtw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class SystemIDData
{
	public int systemID;
    /// <summary>
    /// Carries LanguageCheck, so SetField converts it through LanguageModule unless the language is
    /// zhtw or the cell is NULL or -1.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]    public string systemName;
    public string uiName;
    /// <summary>
    /// SetField never reads this column's text; after loading, this field is null on every record.
    /// </summary>
    public StageSectionData openSystemLimit;
    public int systemUnlockPlayerLv;
    /// <summary>
    /// AssetIDCheck is not LanguageCheck, so the attribute loop in SetField leaves this value
    /// exactly as written in the table.
    /// </summary>
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]    public string systemIcon;
    public int launchBarNumber;
    public int barSectionNumber;
    public int sequenceNumber;
    public string banner;

    public SystemIDData()
    {



    }

    /// <summary>
    /// Builds one SystemIDData per data row. The first line is the header and is never turned into
    /// a record, so the text must hold at least that line or reading allLines[0] throws. A header-only
    /// table yields an empty array.
    /// </summary>
    public static SystemIDData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<SystemIDData> result = new List<SystemIDData>();
        // Row 0 is the header and rows 1 onward are data; each row is later cut into cells by the
        // same splitter.
        string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        // ToCharArray makes every character of the splitter string a separator on its own. For a
        // splitter of two characters, either one ends a cell.
        string[] firstLineFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // SetField indexes this array by cell position, so entry i must describe the field that
        // case i fills.
        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(SystemIDData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        // Starts at 1 so the header row is never parsed as data.
        for (int i = 1; i < allLines.Length; i++)
        {
            SystemIDData tObj = new SystemIDData();
            SetField(ref tObj, firstLineFieldNames, fieldInfos, allLines[i]);
            // A record is added even if some of its cells failed to parse. Failed int cells stay 0
            // and failed string cells keep their raw text.
            result.Add(tObj);
        }
        return result.ToArray();
    }

    /// <summary>
    /// Maps cell i to the i-th declared field through the switch. Because the mapping is
    /// positional, reordering, inserting or removing a field means renumbering these cases to match
    /// the table's columns.
    /// </summary>
    private static void SetField(ref SystemIDData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tokenDatas = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // A row with fewer cells than fields leaves the missing trailing fields at their defaults:
        // 0 for ints and null for strings.
        for (int i = 0; i < tokenDatas.Length; i++)
        {
            switch (i)
            {
                case 0:
                    try
                    {
                // A cell such as "abc", or an empty cell, makes int.Parse throw. The error is
                // logged with the table, field and value, and systemID stays 0.
                ref_obj.systemID = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SystemIDData", "systemID", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        // The raw text is stored before anything that can throw, so if the
                        // attribute lookup or the conversion fails, the catch still leaves the
                        // untranslated cell in place.
                        ref_obj.systemName = tokenDatas[i];

                        //繁中不用轉換
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            // This break leaves the switch, not a loop, so under zhtw the raw text
                            // is kept and the next cell is processed.
                            break;
                        }

                        // If iFieldInfos has no entry at index i, the resulting exception is
                        // caught below and the raw text remains.
                        foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
                        {
                            // The check is case-insensitive through ToUpper, so "null", "Null" and
                            // "NULL" all match. The field then keeps the literal text "null", not
                            // a null reference.
                            if (tokenDatas[i].ToUpper().Equals("NULL") || tokenDatas[i].ToUpper().Equals("-1"))
                            {
                                //沒填值或是不使用此欄位
                                continue;
                            }
                            else if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                // Each conversion starts again from the raw cell, so a second
                                // LanguageCheck attribute would give the same result rather than
                                // convert twice.
                                ref_obj.systemName = LanguageModule.Ins.ConvertToTargetLanguage(tokenDatas[i]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SystemIDData", "systemName", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        // uiName has no attributes, so the loop below finds nothing and the raw
                        // text is kept in every language.
                        ref_obj.uiName = tokenDatas[i];

                        //繁中不用轉換
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            break;
                        }

                        foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
                        {
                            if (tokenDatas[i].ToUpper().Equals("NULL") || tokenDatas[i].ToUpper().Equals("-1"))
                            {
                                //沒填值或是不使用此欄位
                                continue;
                            }
                            else if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.uiName = LanguageModule.Ins.ConvertToTargetLanguage(tokenDatas[i]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SystemIDData", "uiName", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                        // The cell's text is ignored here. The catch can only report the value
                        // that was present in the row.
                        ref_obj.openSystemLimit = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SystemIDData", "openSystemLimit", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 4:
                    try
                    {
                ref_obj.systemUnlockPlayerLv = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SystemIDData", "systemUnlockPlayerLv", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 5:
                    try
                    {
                        // The loop runs, but AssetIDCheck never matches the LanguageCheck test, so
                        // the icon ID is not converted.
                        ref_obj.systemIcon = tokenDatas[i];

                        //繁中不用轉換
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            break;
                        }

                        foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
                        {
                            if (tokenDatas[i].ToUpper().Equals("NULL") || tokenDatas[i].ToUpper().Equals("-1"))
                            {
                                //沒填值或是不使用此欄位
                                continue;
                            }
                            else if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.systemIcon = LanguageModule.Ins.ConvertToTargetLanguage(tokenDatas[i]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SystemIDData", "systemIcon", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 6:
                    try
                    {
                ref_obj.launchBarNumber = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SystemIDData", "launchBarNumber", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 7:
                    try
                    {
                ref_obj.barSectionNumber = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SystemIDData", "barSectionNumber", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 8:
                    try
                    {
                ref_obj.sequenceNumber = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SystemIDData", "sequenceNumber", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 9:
                    try
                    {
                        // banner has no attributes, so it always keeps the raw cell text.
                        ref_obj.banner = tokenDatas[i];

                        //繁中不用轉換
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            break;
                        }

                        foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
                        {
                            if (tokenDatas[i].ToUpper().Equals("NULL") || tokenDatas[i].ToUpper().Equals("-1"))
                            {
                                //沒填值或是不使用此欄位
                                continue;
                            }
                            else if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.banner = LanguageModule.Ins.ConvertToTargetLanguage(tokenDatas[i]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SystemIDData", "banner", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;

                default:
                    // Fires once for each cell past index 9. For example, a row with 12 cells logs
                    // this twice, for indexes 10 and 11, and those cells are dropped.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
