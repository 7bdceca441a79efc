/*
 * Loads the goddess mood table into GoddessMoodData objects, one per line after the header.
 * SetField assigns columns by position: moodID, buffPercent and barValue through int.Parse, and
 * baseValue as text that LanguageModule's conversion may replace outside zhtw. A parse failure is
 * logged and leaves its field at 0.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ExcelEnum;
using System.Reflection;

///<summary>
///女神心情值表
///<summary>
public class GoddessMoodData
{
    /// <summary>
    /// 心情ID
    /// </summary>
    public int moodID;

    /// <summary>
    /// 加成比例
    /// </summary>
    public int buffPercent;

    /// <summary>
    /// 基礎說明
    /// </summary>
    public string baseValue;

    /// <summary>
    /// 心情顯示
    /// </summary>
    public int barValue;

    public static GoddessMoodData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<GoddessMoodData> info_list = new List<GoddessMoodData>();
        string[] lineTextArray = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        string[] fieldNameArrayFull = lineTextArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // These FieldInfos are indexed by column, and the baseValue case inspects them for
        // LanguageCheckAttribute.
        FieldInfo[] fieldInfoArrayGiven = Utility.GetFieldInfos_AndCheckFieldNames_Settings((typeof(GoddessMoodData)), lineTextArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (int i = 1; i < lineTextArray.Length; i++)
        {
            GoddessMoodData info = new GoddessMoodData();
            SetField(ref info, fieldNameArrayFull, fieldInfoArrayGiven, lineTextArray[i]);
            info_list.Add(info);
        }

        return info_list.ToArray();
    }

    private static void SetField(ref GoddessMoodData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] info_value_tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // Every token is visited; indexes 0 to 3 have cases, and any further token only logs.
        for (int j = 0; j < info_value_tokens.Length; j++)
        {

            switch (j)
            {
                case 0:
                    try
                    {
		                ref_obj.moodID = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessMoodData , field：moodID , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 1:
                    try
                    {
		                // Stored as the plain integer from the cell; a cell of 15 gives
		                // buffPercent 15, with no scaling applied here.
		                ref_obj.buffPercent = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessMoodData , field：buffPercent , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 2:
                    try
                    {
		                // baseValue is a string in this class, unlike the int field of the same
		                // name in GoddessBufferData, so the cell text is kept as written.
		                ref_obj.baseValue = info_value_tokens[j];

                        // Skips to the next column and bypasses the break, so zhtw keeps the raw
                        // text and never inspects attributes.
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] attributeArray = Attribute.GetCustomAttributes(iFieldInfos[j]);

                        foreach (Attribute attri in attributeArray)
                        {
                            // NULL in any letter case, or -1, keeps the raw cell text instead of
                            // converting it.
                            if(info_value_tokens[j].ToUpper().Equals("NULL") || info_value_tokens[j].ToUpper().Equals("-1"))
                                continue;

                            Type attriType = attri.GetType();

                            if (attriType != typeof(LanguageCheckAttribute))
                                continue;

                            ref_obj.baseValue = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(info_value_tokens[j]);
	                    }

                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessMoodData , field：baseValue , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 3:
                    try
                    {
		                ref_obj.barValue = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessMoodData , field：barValue , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                default:
                    // Logged once for each token beyond index 3.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }

    }


}
