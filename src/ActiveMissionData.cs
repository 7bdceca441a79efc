/*
 * Builds ActiveMissionData objects from delimited settings text. The first line is a header of
 * field names, and every later line becomes one object. InstantiateObjBySwitchCaseEnumAll splits
 * the text into lines, resolves FieldInfo objects from the header and hands each data line to
 * SetField. SetField assigns the cells to fields by column position through a fixed switch. A cell
 * that fails to parse is logged and leaves that field at its default, so one bad cell does not
 * stop the load. String columns may be replaced with translated text unless the current language
 * is zhtw, and UnifyMission lazily wraps the row in a UnifyMission that is built once and cached.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System;
using System.Linq;

public class ActiveMissionData
{
    /// <summary>
    /// Column 0, parsed with int.Parse; stays 0 if the cell is rejected.
    /// </summary>
    public int dmID;

    /// <summary>
    /// Column 1; SetField sets this to null whatever the cell holds, so after loading it is null
    /// unless something else assigns it.
    /// </summary>
    public ActivityMissionTimeData timeGroup;

    /// <summary>
    /// Column 2; this LanguageCheckAttribute is what lets SetField replace the raw text with
    /// ConvertToTargetLanguage output.
    /// </summary>
    [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
    public string misTitle;

    [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
    public string misDescription;

    /// <summary>
    /// Column 4, an sbyte: a cell outside -128..127 throws OverflowException, which is logged, and
    /// the field stays 0.
    /// </summary>
    public sbyte misSubSorting;

    /// <summary>
    /// Column 5; SetField always sets it to null.
    /// </summary>
    public ActiveMissionData nextMisSub;

    /// <summary>
    /// Column 6; its attribute is AssetIDCheckAttribute, not LanguageCheckAttribute, so SetField's
    /// conversion loop keeps the raw cell text.
    /// </summary>
    [AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string icon;

    /// <summary>
    /// Columns 7 and 8 (actionID, actionTarget) have no attributes declared here, so they keep the
    /// raw cell text.
    /// </summary>
    public string actionID;

    public string actionTarget;

    public int count;

    /// <summary>
    /// Column 10, an sbyte with the same -128..127 limit as misSubSorting.
    /// </summary>
    public sbyte addPoint;

    /// <summary>
    /// Column 11; SetField sets it to null rather than parsing the cell.
    /// </summary>
    public List<OtherRewardData> reward;

    public int rewardTipItem;

    public int itemAmount;

    public int missionVIPRequie;

    /// <summary>
    /// Column 15, the last column SetField maps; any cell after it falls to the default branch.
    /// </summary>
    public sbyte activeMissionType;

    /// <summary>
    /// Backing cache for the UnifyMission property; null until that property is first read.
    /// </summary>
    private UnifyMission m_unifyMission;

    public static ActiveMissionData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<ActiveMissionData> tmpList = new List<ActiveMissionData>();

        string[] tmpLineStrArr = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        // The header is split on every character of settingsSplitterOfFieldSymbol, the same
        // separators SetField uses for data lines, so header names and cells line up by index.
        string[] tmpAllFieldStrArr = tmpLineStrArr[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // SetField indexes this array by column position, so it must follow the header's column
        // order for the attribute lookup to reach the right field.
        FieldInfo[] tmpFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(ActiveMissionData), tmpLineStrArr[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		// Starts at 1 to skip the header; each data line gets a fresh object, even one whose cells
		// all fail to parse.
		for (int i = 1; i < tmpLineStrArr.Length; i++) {
			ActiveMissionData tmpObj = new ActiveMissionData();
            SetField(ref tmpObj, tmpAllFieldStrArr, tmpFieldInfos, tmpLineStrArr[i]);
			tmpList.Add (tmpObj);
		}

		return tmpList.ToArray ();
    }

    /// <summary>
    /// Maps cell i to field i by position only; header names play no part in which field a cell
    /// lands in. A row with fewer cells leaves the trailing fields at 0 or null. A row with more
    /// cells logs one error from the default branch per extra cell. An empty cell between two
    /// separators reaches int.Parse as an empty string and is logged as a FormatException.
    /// </summary>
    private static void SetField(ref ActiveMissionData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tmpStringArr = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (int i = 0; i < tmpStringArr.Length; i++)
        {
            switch (i)
            {
                case 0: //dmID
                    try
                    {
                        ref_obj.dmID = int.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：dmID , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }

                    break;

                case 1: //timeGroup
                    try
                    {
                        ref_obj.timeGroup = null;
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：timeGroup , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 2: //misTitle
                    try
                    {
                        // The raw cell is stored first, so it stays in place if the language check
                        // below exits early or the lookup throws.
                        ref_obj.misTitle = tmpStringArr[i];
                        // Inside the switch, continue jumps to the next column of the for loop, so
                        // under zhtw the raw text is kept and no attribute lookup happens.
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        // Takes the FieldInfo at the same index as the column. If iFieldInfos is
                        // shorter than the row, the IndexOutOfRangeException is caught below and
                        // the raw text remains.
                        Attribute[] tmpAttributes = Attribute.GetCustomAttributes(iFieldInfos[i] as MemberInfo);
                        foreach (Attribute selAttribute in tmpAttributes)
                        {
                            // "NULL" and "-1", in any letter case, are placeholder cells. This
                            // continue only moves on to the next attribute, and since every
                            // attribute meets the same test, a placeholder is never converted.
                            if (tmpStringArr[i].ToUpper().Equals("NULL") || tmpStringArr[i].ToUpper().Equals("-1"))
                                continue;

                            // Only an exact LanguageCheckAttribute type match triggers conversion;
                            // other attributes on the field are passed over.
                            if (selAttribute.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.misTitle =
                                    Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmpStringArr[i]);
                            }
                        }

                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：misTitle , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 3: //misDescription
                    try
                    {
                        // Same flow as misTitle: raw text first, then conversion only outside
                        // zhtw, only for non-placeholder cells, and only on a field marked
                        // LanguageCheckAttribute.
                        ref_obj.misDescription = tmpStringArr[i];
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] tmpAttributes = Attribute.GetCustomAttributes(iFieldInfos[i] as MemberInfo);
                        foreach (Attribute selAttribute in tmpAttributes)
                        {
                            if (tmpStringArr[i].ToUpper().Equals("NULL") || tmpStringArr[i].ToUpper().Equals("-1"))
                                continue;

                            if (selAttribute.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.misDescription =
                                    Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmpStringArr[i]);
                            }
                        }

                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：misDescription , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 4: //misSubSorting
                    try
                    {
                        ref_obj.misSubSorting = sbyte.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：misSubSorting , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 5: //nextMisSub
                    try
                    {
                        ref_obj.nextMisSub = null;
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：nextMisSub , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 6: //icon
                    try
                    {
                        // Same flow as misTitle, but with the attributes declared on icon no
                        // conversion happens, so the raw text stays.
                        ref_obj.icon = tmpStringArr[i];
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] tmpAttributes = Attribute.GetCustomAttributes(iFieldInfos[i] as MemberInfo);
                        foreach (Attribute selAttribute in tmpAttributes)
                        {
                            if (tmpStringArr[i].ToUpper().Equals("NULL") || tmpStringArr[i].ToUpper().Equals("-1"))
                                continue;

                            if (selAttribute.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.icon =
                                    Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmpStringArr[i]);
                            }
                        }

                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：icon , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 7: //actionID
                    try
                    {
                        // Same flow; actionID has no LanguageCheckAttribute, so the raw text
                        // stays, and actionTarget below behaves the same way.
                        ref_obj.actionID = tmpStringArr[i];
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] tmpAttributes = Attribute.GetCustomAttributes(iFieldInfos[i] as MemberInfo);
                        foreach (Attribute selAttribute in tmpAttributes)
                        {
                            if (tmpStringArr[i].ToUpper().Equals("NULL") || tmpStringArr[i].ToUpper().Equals("-1"))
                                continue;

                            if (selAttribute.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.actionID =
                                    Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmpStringArr[i]);
                            }
                        }

                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：actionID , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 8: //actionTarget
                    try
                    {
                        ref_obj.actionTarget = tmpStringArr[i];
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] tmpAttributes = Attribute.GetCustomAttributes(iFieldInfos[i] as MemberInfo);
                        foreach (Attribute selAttribute in tmpAttributes)
                        {
                            if (tmpStringArr[i].ToUpper().Equals("NULL") || tmpStringArr[i].ToUpper().Equals("-1"))
                                continue;

                            if (selAttribute.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.actionTarget =
                                    Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmpStringArr[i]);
                            }
                        }

                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：actionTarget , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 9: //count
                    try
                    {
                        ref_obj.count = int.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：count , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 10: //addPoint
                    try
                    {
                        ref_obj.addPoint = sbyte.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：addPoint , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 11: //reward
                    try
                    {
                        ref_obj.reward = null;
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：reward , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 12: //rewardTipItem
                    try
                    {
                        ref_obj.rewardTipItem = int.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：rewardTipItem , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 13: //itemAmount
                    try
                    {
                        ref_obj.itemAmount = int.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：itemAmount , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 14: //missionVIPRequie
                    try
                    {
                        ref_obj.missionVIPRequie = int.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：missionVIPRequie , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 15: //activeMissionType
                    try
                    {
                        ref_obj.activeMissionType = sbyte.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：ActiveMissionData , field：activeMissionType , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                // Reached once for every cell past index 15, so a row of 18 cells logs three
                // errors while its first 16 cells are still assigned.
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }

    /// <summary>
    /// Created from this row on the first read and cached in m_unifyMission; later reads return the
    /// same instance.
    /// </summary>
    public UnifyMission UnifyMission
    {
        get
        {
            if (m_unifyMission == null)
            {
                m_unifyMission = new UnifyMission(this);
            }
            return m_unifyMission;
        }
    }
}
