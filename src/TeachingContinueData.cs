/*
 * Parses a delimited text table into TeachingContinueData records, one for each line after the
 * header. InstantiateObjBySwitchCaseEnumAll takes field metadata from the header and sends each
 * data line to SetField. SetField fills fields by column position in declaration order: 0 is
 * teachingAction_ID and 6 is enableInputID. Each cell has its own try/catch, so a bad value is
 * logged and the rest of the row still loads. talkStr and touchSmallTalkStr are converted through
 * LanguageModule unless the current language is zhtw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class TeachingContinueData
{
	public int teachingAction_ID;
    public int teachingTriggerCheck_ID;
    public string takeName;
    /// <summary>
    /// Carries LanguageCheck, so SetField converts it through LanguageModule unless the language is
    /// zhtw or the cell reads NULL or -1.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]    public string talkStr;
    public int range;
    /// <summary>
    /// Also marked LanguageCheck. It is column 5 here but column 4 in TeachingData, so the two
    /// tables' columns are not interchangeable.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]    public string touchSmallTalkStr;
    /// <summary>
    /// Kept as a string and has no attribute, so it is stored exactly as written in the table.
    /// </summary>
    public string enableInputID;

    public TeachingContinueData()
    {



    }

    /// <summary>
    /// Builds one TeachingContinueData per data row after the header line. The header must exist or
    /// allLines[0] throws, and a header-only table yields an empty array.
    /// </summary>
    public static TeachingContinueData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<TeachingContinueData> result = new List<TeachingContinueData>();
        string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] firstLineFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // SetField looks up this array by cell position, so its order must follow the table's
        // columns.
        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(TeachingContinueData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        // Index 0 is skipped because it is the header row.
        for (int i = 1; i < allLines.Length; i++)
        {
            TeachingContinueData tObj = new TeachingContinueData();
            SetField(ref tObj, firstLineFieldNames, fieldInfos, allLines[i]);
            // Records are added whether or not their cells parsed. Errors only appear in the log.
            result.Add(tObj);
        }
        return result.ToArray();
    }

    /// <summary>
    /// Cell i is routed to a field only by its index. Renaming a header column changes nothing
    /// here, but moving a column moves its data into the wrong field.
    /// </summary>
    private static void SetField(ref TeachingContinueData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tokenDatas = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // Short rows leave the later fields at their defaults (0 or null). Long rows fall through
        // to the default case.
        for (int i = 0; i < tokenDatas.Length; i++)
        {
            switch (i)
            {
                case 0:
                    try
                    {
                // A non-numeric or empty cell throws in int.Parse. The error is logged and the
                // field stays 0.
                ref_obj.teachingAction_ID = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingContinueData", "teachingAction_ID", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                ref_obj.teachingTriggerCheck_ID = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingContinueData", "teachingTriggerCheck_ID", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        // takeName has no attribute, so after this assignment the loop below has
                        // nothing to convert.
                        ref_obj.takeName = tokenDatas[i];

                        //繁中不用轉換
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            // Leaves the switch, keeping the raw text under zhtw.
                            break;
                        }

                        foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
                        {
                            // The match ignores case, so "null" and "-1" both skip conversion and
                            // the field keeps that literal text.
                            if (tokenDatas[i].ToUpper().Equals("NULL") || tokenDatas[i].ToUpper().Equals("-1"))
                            {
                                //沒填值或是不使用此欄位
                                continue;
                            }
                            else if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                // Any exception from the lookup or the conversion lands in the
                                // catch, and the raw value assigned above remains.
                                ref_obj.takeName = LanguageModule.Ins.ConvertToTargetLanguage(tokenDatas[i]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingContinueData", "takeName", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                        // Set raw first so that a failed conversion still leaves usable text in
                        // talkStr.
                        ref_obj.talkStr = tokenDatas[i];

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
                                // Runs only for a LanguageCheck attribute and converts from the
                                // original cell text.
                                ref_obj.talkStr = LanguageModule.Ins.ConvertToTargetLanguage(tokenDatas[i]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingContinueData", "talkStr", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 4:
                    try
                    {
                // range is parsed as a whole number. A value like "2.5" fails int.Parse and leaves
                // range at 0.
                ref_obj.range = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingContinueData", "range", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 5:
                    try
                    {
                        // Same conversion path as talkStr: raw text first, then LanguageModule
                        // unless zhtw or NULL/-1.
                        ref_obj.touchSmallTalkStr = tokenDatas[i];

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
                                ref_obj.touchSmallTalkStr = LanguageModule.Ins.ConvertToTargetLanguage(tokenDatas[i]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingContinueData", "touchSmallTalkStr", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 6:
                    try
                    {
                        // enableInputID is stored as text, not parsed as a number, so any cell
                        // content is accepted here.
                        ref_obj.enableInputID = tokenDatas[i];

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
                                ref_obj.enableInputID = LanguageModule.Ins.ConvertToTargetLanguage(tokenDatas[i]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingContinueData", "enableInputID", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;

                default:
                    // Logged once for each cell past index 6. A row with 9 cells logs twice, and
                    // the extra cells are discarded.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
