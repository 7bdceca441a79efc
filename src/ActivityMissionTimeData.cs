/*
 * Loads ActivityMissionTimeData objects from delimited settings text, with the header first and
 * one object per later line, and turns each row's date and time strings into DateTime values on
 * demand. SetField maps cells by position to timeGroupID, startDate, endDate, startTime and
 * endTime, logging parse errors per cell. DateTime_Start and DateTime_End each call ToDateTime on
 * their first read and cache the result in a private field, where a Ticks value of zero means not
 * yet computed. Dates are parsed only at that first read, so a malformed date shows up there as an
 * exception rather than at load time.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System;
using System.Linq;

public class ActivityMissionTimeData
{
    public int timeGroupID;

    public string startDate;

    public string endDate;

    public string startTime;

    public string endTime;

    /// <summary>
    /// A default DateTime has Ticks 0, which the properties treat as not yet computed.
    /// </summary>
    private DateTime m_dateTime_Start;
    private DateTime m_dateTime_End;

    /// <summary>
    /// Needs at least the header line. Returns one object per data line, and an empty array when
    /// only the header is present.
    /// </summary>
    public static ActivityMissionTimeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<ActivityMissionTimeData> tmpList = new List<ActivityMissionTimeData>();

        string[] tmpLineStrArr = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] tmpAllFieldStrArr = tmpLineStrArr[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // Ordered by header column, because SetField indexes it by cell position.
        FieldInfo[] tmpFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(ActivityMissionTimeData), tmpLineStrArr[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		for (int i = 1; i < tmpLineStrArr.Length; i++) {
			ActivityMissionTimeData tmpObj = new ActivityMissionTimeData();
            SetField(ref tmpObj, tmpAllFieldStrArr, tmpFieldInfos, tmpLineStrArr[i]);
			tmpList.Add (tmpObj);
		}

		return tmpList.ToArray ();
    }

    /// <summary>
    /// Cells map by position: 0 to timeGroupID, 1 to startDate, 2 to endDate, 3 to startTime and 4
    /// to endTime. Extra cells go to the default branch, and missing cells leave their fields at
    /// default.
    /// </summary>
    private static void SetField(ref ActivityMissionTimeData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tmpStringArr = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (int i = 0; i < tmpStringArr.Length; i++)
        {
            switch (i)
            {
                case 0: //timeGroupID
                    try
                    {
                        ref_obj.timeGroupID = int.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActivityMissionTimeData , field：timeGroupID , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 1: //startDate
                    try
                    {
                        ref_obj.startDate = tmpStringArr[i];
                        // Under zhtw, continue skips straight to the next column and keeps the raw
                        // text.
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] tmpAttributes = Attribute.GetCustomAttributes(iFieldInfos[i] as MemberInfo);
                        foreach (Attribute selAttribute in tmpAttributes)
                        {
                            // Placeholder cells "NULL" and "-1" keep their raw text. A "-1" date
                            // later splits on '-' into an empty first part, so int.Parse throws
                            // inside ToDateTime.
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
                        Debug.LogErrorFormat("excel：ActivityMissionTimeData , field：startDate , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 2: //endDate
                    try
                    {
                        // Same text handling as startDate; endDate, startTime and endTime are
                        // stored exactly as split.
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
                        Debug.LogErrorFormat("excel：ActivityMissionTimeData , field：endDate , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 3: //startTime
                    try
                    {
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
                        Debug.LogErrorFormat("excel：ActivityMissionTimeData , field：startTime , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 4: //endTime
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
                        Debug.LogErrorFormat("excel：ActivityMissionTimeData , field：endTime , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }

    /// <summary>
    /// The time is split on ':' into three ints, so "08:30:00" gives 8, 30, 0. When iTime equals
    /// RPS_Const.NullDataOnSetting as text, all three stay 0, which is midnight. The date is the
    /// part before the first space, split on '-' into year, month and day. A parse failure, a time
    /// with fewer than three parts, or an out-of-range component throws to the caller uncaught.
    /// </summary>
    private DateTime ToDateTime(string iDate, string iTime)
    {
        int[] tmpTimeArr = new int[3];
        // Compares against the string form of NullDataOnSetting, so the time cell must match that
        // text exactly to get midnight.
        if (!iTime.Equals(RPS_Const.NullDataOnSetting.ToString()))
        {
            string[] tmpTimeStr = iTime.Split(new char[] { ':' });
            for (int i = 0; i < tmpTimeArr.Length; i++)
            {
                tmpTimeArr[i] = int.Parse(tmpTimeStr[i]);
            }
        }
        // Anything after the first space, such as a time portion, is dropped; only the date
        // portion is read here.
        string[] tmpDateStr = iDate.Split(new char[] { ' ' })[0].Split(new char[] { '-' });
        
        return new DateTime(int.Parse(tmpDateStr[0]), int.Parse(tmpDateStr[1]), int.Parse(tmpDateStr[2])
                , tmpTimeArr[0], tmpTimeArr[1], tmpTimeArr[2]);
    }

    /// <summary>
    /// Computed from startDate and startTime on the first read and reused afterwards. If ToDateTime
    /// throws, nothing is cached, so each later read throws again.
    /// </summary>
    public DateTime DateTime_Start
    {
        get
        {
            if (m_dateTime_Start.Ticks == 0)
            {
                m_dateTime_Start = ToDateTime(this.startDate, this.startTime);
            }
            return m_dateTime_Start;
        }
    }

    public DateTime DateTime_End
    {
        get
        {
            // Same lazy rule, using endDate and endTime.
            if (m_dateTime_End.Ticks == 0)
            {
                m_dateTime_End = ToDateTime(this.endDate, this.endTime);
            }
            return m_dateTime_End;
        }
    }
}
