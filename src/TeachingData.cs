/*
 * Reads a delimited text table into TeachingData records, one per data line after the header.
 * InstantiateObjBySwitchCaseEnumAll builds FieldInfos from the header and calls SetField for each
 * data line. SetField assigns each cell to a field by its position, following the field
 * declaration order here. That order puts touchSmallTalkStr at index 4 and range at 5, the reverse
 * of TeachingContinueData. Bad cells are logged and skipped one at a time. The two list fields are
 * never built from the text and always end up null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class TeachingData
{
	public int teachingAction_ID;
    public int teachingTriggerCheck_ID;
    public string takeName;
    /// <summary>
    /// Carries LanguageCheck, so SetField converts it through LanguageModule unless the language is
    /// zhtw or the cell is NULL or -1.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]    public string talkStr;
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]    public string touchSmallTalkStr;
    public int range;
    public string enableInputID;
    /// <summary>
    /// Parsed as an int from column 7. A non-numeric cell leaves it at 0.
    /// </summary>
    public int repeatable;
    /// <summary>
    /// SetField sets this to null whatever column 8 holds, so after loading it is null on every
    /// record.
    /// </summary>
    public List<TeachingContinueData> continuePoint;
    /// <summary>
    /// Column 9 is not read; after loading, this field is null on every record.
    /// </summary>
    public List<OtherRewardData> reward;

    public TeachingData()
    {



    }

    /// <summary>
    /// Builds one TeachingData per row after the header. At least the header line must be present,
    /// or allLines[0] throws.
    /// </summary>
    public static TeachingData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<TeachingData> result = new List<TeachingData>();
        // The first parsed line is used as the header, so the text must contain one.
        string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] firstLineFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // The array is indexed by cell position in SetField, so entry 3 must be talkStr's
        // FieldInfo, and so on.
        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(TeachingData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        // Starts at 1 so the header is not turned into a record.
        for (int i = 1; i < allLines.Length; i++)
        {
            TeachingData tObj = new TeachingData();
            SetField(ref tObj, firstLineFieldNames, fieldInfos, allLines[i]);
            // Rows are kept even when some cells failed. The only trace of a failure is the logged
            // error.
            result.Add(tObj);
        }
        return result.ToArray();
    }

    /// <summary>
    /// The switch ties each cell index to one field. Changing the table's column order without
    /// changing these cases puts values into the wrong fields, and int cells may then fail to
    /// parse.
    /// </summary>
    private static void SetField(ref TeachingData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tokenDatas = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // Missing trailing cells leave those fields at 0 or null.
        for (int i = 0; i < tokenDatas.Length; i++)
        {
            switch (i)
            {
                case 0:
                    try
                    {
                // Non-numeric or empty text makes int.Parse throw. The catch logs it and the field
                // stays 0.
                ref_obj.teachingAction_ID = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingData", "teachingAction_ID", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                ref_obj.teachingTriggerCheck_ID = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingData", "teachingTriggerCheck_ID", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        // takeName carries no attribute, so it keeps the raw cell text in every
                        // language.
                        ref_obj.takeName = tokenDatas[i];

                        //繁中不用轉換
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            break;
                        }

                        foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
                        {
                            // Compared after ToUpper, so any casing of "null" matches. The field
                            // then holds that literal text, not a null reference.
                            if (tokenDatas[i].ToUpper().Equals("NULL") || tokenDatas[i].ToUpper().Equals("-1"))
                            {
                                //沒填值或是不使用此欄位
                                continue;
                            }
                            else if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                // Converts from the original cell text. If this throws, the raw
                                // text assigned above stays.
                                ref_obj.takeName = LanguageModule.Ins.ConvertToTargetLanguage(tokenDatas[i]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingData", "takeName", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                        // Raw text is stored first, so it survives a failed lookup or conversion.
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
                                ref_obj.talkStr = LanguageModule.Ins.ConvertToTargetLanguage(tokenDatas[i]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingData", "talkStr", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 4:
                    try
                    {
                        // Index 4 here is touchSmallTalkStr. In TeachingContinueData, index 4 is
                        // range.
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
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingData", "touchSmallTalkStr", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 5:
                    try
                    {
                // range comes from index 5 in this table. A value such as "3" gives 3, and "x"
                // logs an error and leaves 0.
                ref_obj.range = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingData", "range", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 6:
                    try
                    {
                        // No attribute on enableInputID, so the value stays as raw text.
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
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingData", "enableInputID", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 7:
                    try
                    {
                // A missing column 7 leaves repeatable at 0, exactly as an unparsable value does.
                ref_obj.repeatable = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingData", "repeatable", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 8:
                    try
                    {
                // The cell text is ignored, and the catch can only report the value that was
                // present in the row.
                ref_obj.continuePoint = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingData", "continuePoint", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 9:
                    try
                    {
                // Same as continuePoint: the column is skipped and the field ends up null.
                ref_obj.reward = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TeachingData", "reward", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;

                default:
                    // Logged once for each cell past index 9. For example, 11 cells give one
                    // message, for index 10.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
