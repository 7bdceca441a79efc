/*
 * Builds ActivityDeadlineData objects from delimited settings text whose first line is a header
 * and whose other lines each become one object. InstantiateObjBySwitchCaseEnumAll resolves
 * FieldInfo objects from the header and passes each data line to SetField. SetField assigns cells
 * by column position: groupID, eventDeadlineID, startDate, endDate, startTime and endTime. The two
 * IDs are parsed as int, while the four date and time columns are kept as strings and are not
 * turned into DateTime values here. A cell that fails to parse is logged and leaves its field at
 * 0.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System;
using System.Linq;

public class ActivityDeadlineData
{
    /// <summary>
    /// Column 0, parsed with int.Parse; 0 if the cell is rejected.
    /// </summary>
    public int groupID;

    public int eventDeadlineID;

    /// <summary>
    /// Columns 2 to 5 are stored as raw text. None of them carries LanguageCheckAttribute here, so
    /// SetField's conversion branch never replaces them.
    /// </summary>
    public string startDate;

    public string endDate;

    public string startTime;

    public string endTime;

    public static ActivityDeadlineData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<ActivityDeadlineData> tmpList = new List<ActivityDeadlineData>();

        string[] tmpLineStrArr = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] tmpAllFieldStrArr = tmpLineStrArr[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // SetField looks up attributes in this array by column index, so its order must follow the
        // header.
        FieldInfo[] tmpFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(ActivityDeadlineData), tmpLineStrArr[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		// Starts at 1 so the header line is not parsed as data.
		for (int i = 1; i < tmpLineStrArr.Length; i++) {
			ActivityDeadlineData tmpObj = new ActivityDeadlineData();
            SetField(ref tmpObj, tmpAllFieldStrArr, tmpFieldInfos, tmpLineStrArr[i]);
			tmpList.Add (tmpObj);
		}

		return tmpList.ToArray ();
    }

    /// <summary>
    /// Position decides the field, from cell 0 into groupID through cell 5 into endTime. Missing
    /// trailing cells leave fields at their defaults, and each extra cell hits the default branch.
    /// </summary>
    private static void SetField(ref ActivityDeadlineData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tmpStringArr = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (int i = 0; i < tmpStringArr.Length; i++)
        {
            switch (i)
            {
                case 0: //groupID
                    try
                    {
                        // Non-numeric text, a value outside int range or an empty cell throws here
                        // and is caught below, leaving groupID at 0.
                        ref_obj.groupID = int.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActivityDeadlineData , field：groupID , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 1: //eventDeadlineID
                    try
                    {
                        ref_obj.eventDeadlineID = int.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActivityDeadlineData , field：eventDeadlineID , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 2: //startDate
                    try
                    {
                        ref_obj.startDate = tmpStringArr[i];
                        // Under zhtw, continue moves on to the next column with the raw text
                        // already stored.
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] tmpAttributes = Attribute.GetCustomAttributes(iFieldInfos[i] as MemberInfo);
                        foreach (Attribute selAttribute in tmpAttributes)
                        {
                            // "NULL" or "-1", matched in any letter case, keep the raw text; they
                            // are not replaced by an empty value.
                            if (tmpStringArr[i].ToUpper().Equals("NULL") || tmpStringArr[i].ToUpper().Equals("-1"))
                                continue;

                            if (selAttribute.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.startDate =
                                    Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmpStringArr[i]);
                            }
                        }

                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActivityDeadlineData , field：startDate , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 3: //endDate
                    try
                    {
                        ref_obj.endDate = tmpStringArr[i];
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] tmpAttributes = Attribute.GetCustomAttributes(iFieldInfos[i] as MemberInfo);
                        foreach (Attribute selAttribute in tmpAttributes)
                        {
                            if (tmpStringArr[i].ToUpper().Equals("NULL") || tmpStringArr[i].ToUpper().Equals("-1"))
                                continue;

                            if (selAttribute.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.endDate =
                                    Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmpStringArr[i]);
                            }
                        }

                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActivityDeadlineData , field：endDate , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 4: //startTime
                    try
                    {
                        // Same handling as startDate, so startTime and endTime hold the sheet's
                        // text exactly as split.
                        ref_obj.startTime = tmpStringArr[i];
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] tmpAttributes = Attribute.GetCustomAttributes(iFieldInfos[i] as MemberInfo);
                        foreach (Attribute selAttribute in tmpAttributes)
                        {
                            if (tmpStringArr[i].ToUpper().Equals("NULL") || tmpStringArr[i].ToUpper().Equals("-1"))
                                continue;

                            if (selAttribute.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.startTime =
                                    Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmpStringArr[i]);
                            }
                        }

                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActivityDeadlineData , field：startTime , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 5: //endTime
                    try
                    {
                        ref_obj.endTime = tmpStringArr[i];
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] tmpAttributes = Attribute.GetCustomAttributes(iFieldInfos[i] as MemberInfo);
                        foreach (Attribute selAttribute in tmpAttributes)
                        {
                            if (tmpStringArr[i].ToUpper().Equals("NULL") || tmpStringArr[i].ToUpper().Equals("-1"))
                                continue;

                            if (selAttribute.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.endTime =
                                    Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmpStringArr[i]);
                            }
                        }

                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActivityDeadlineData , field：endTime , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                default:
                    // Logged once per cell beyond index 5; the first six cells are still assigned.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
