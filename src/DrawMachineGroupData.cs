/*
 * Builds an array of DrawMachineGroupData from a delimited settings table.
 * InstantiateObjBySwitchCaseEnumAll splits the text into lines and treats the first line as the
 * header. It resolves FieldInfos from that header through Utility, then passes every later line to
 * SetField. SetField assigns tokens by column position rather than header name, so the data's
 * column order must match the case numbers. Integer and array cells are parsed, while string cells
 * are copied and may be converted through LanguageModule. A cell that fails to parse is logged and
 * skipped, and its field keeps its default value.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class DrawMachineGroupData
{
    public int drawMachineGroupID;
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string groupIcon;
    /// <summary>
    /// Column 2. Unless the current language is zhtw or the cell is NULL or -1, SetField replaces
    /// this raw text with the converted string when the field info at this index has
    /// LanguageCheckAttribute.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string activityName;
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string activityTip;
    public int groupPriority;
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string groupBackground;
    public string activityScheduleStartDate;
    public string activityScheduleEndDate;
    public string stringValue;
    public int reset;
    /// <summary>
    /// Column 10. The cell is split with settingsSplitterOfArraySymbol and each piece becomes one
    /// int. If any piece fails to parse, the field stays null.
    /// </summary>
    public int[] needItemID;
    

    /// <summary>
    /// Index 0 is read unconditionally, so the text needs at least a header line. Each data line
    /// produces one instance: for example, a header plus 4 rows returns 4 objects.
    /// </summary>
    public static DrawMachineGroupData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<DrawMachineGroupData> cLocalList = new List<DrawMachineGroupData>();

        string[] text_readlines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        // The header tokens are passed to SetField as iFieldNames. The same split is repeated
        // below for the field lookup.
        var cText = text_readlines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // SetField reads iFieldInfos by the same index as the token position. It needs them for
        // the attribute check on string columns.
        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
            typeof(DrawMachineGroupData),
            text_readlines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (var i = 1; i < text_readlines.Length; ++i)
        {
            var cInstance = new DrawMachineGroupData();
            SetField(ref cInstance, cText, fieldInfos, text_readlines[i]);
            cLocalList.Add(cInstance);
        }
        return cLocalList.ToArray();
    }
    /// <summary>
    /// A line with fewer tokens leaves its trailing fields at their defaults. Each token past index
    /// 10 reaches the default case and logs one error.
    /// </summary>
    static void SetField(ref DrawMachineGroupData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tokenStrs = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (var i = 0; i < tokenStrs.Length; ++i)
        {
			switch (i)
			{
				case 0:
					try
					{
		                ref_obj.drawMachineGroupID = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawMachineGroupData , field：drawMachineGroupID , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 1:
					try
					{
		                ref_obj.groupIcon = tokenStrs[i];
						// This continue jumps to the next iteration of the outer for loop. In zhtw
						// the raw token is kept, and the next column is handled at once.
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
							continue;

						// Conversion happens only when the field info at index i has
						// LanguageCheckAttribute. Other attributes, such as AssetIDCheckAttribute,
						// leave the raw text in place.
						foreach (var attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
						{
							// The comparison uses ToUpper, so a cell of "null" also matches. Such
							// cells keep their raw text and skip conversion.
							if (tokenStrs[i].ToUpper().Equals("NULL") || tokenStrs[i].ToUpper().Equals("-1"))
								continue;
							if (attr.GetType() == typeof(LanguageCheckAttribute))
							{
								ref_obj.groupIcon = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokenStrs[i]);
							}
						}
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawMachineGroupData , field：groupIcon , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 2:
					try
					{
		                ref_obj.activityName = tokenStrs[i];
						// As in column 1, zhtw keeps the raw text by moving straight to the next
						// column.
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
							continue;

						foreach (var attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
						{
							if (tokenStrs[i].ToUpper().Equals("NULL") || tokenStrs[i].ToUpper().Equals("-1"))
								continue;
							if (attr.GetType() == typeof(LanguageCheckAttribute))
							{
								ref_obj.activityName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokenStrs[i]);
							}
						}
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawMachineGroupData , field：activityName , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 3:
					try
					{
		                ref_obj.activityTip = tokenStrs[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
							continue;

						foreach (var attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
						{
							if (tokenStrs[i].ToUpper().Equals("NULL") || tokenStrs[i].ToUpper().Equals("-1"))
								continue;
							if (attr.GetType() == typeof(LanguageCheckAttribute))
							{
								ref_obj.activityTip = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokenStrs[i]);
							}
						}
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawMachineGroupData , field：activityTip , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 4:
					try
					{
		                // For example, a cell of "abc" throws FormatException, which is logged,
		                // and groupPriority stays 0.
		                ref_obj.groupPriority = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawMachineGroupData , field：groupPriority , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 5:
					try
					{
		                ref_obj.groupBackground = tokenStrs[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
							continue;

						foreach (var attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
						{
							if (tokenStrs[i].ToUpper().Equals("NULL") || tokenStrs[i].ToUpper().Equals("-1"))
								continue;
							if (attr.GetType() == typeof(LanguageCheckAttribute))
							{
								ref_obj.groupBackground = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokenStrs[i]);
							}
						}
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawMachineGroupData , field：groupBackground , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 6:
					try
					{
		                ref_obj.activityScheduleStartDate = tokenStrs[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
							continue;

						foreach (var attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
						{
							if (tokenStrs[i].ToUpper().Equals("NULL") || tokenStrs[i].ToUpper().Equals("-1"))
								continue;
							if (attr.GetType() == typeof(LanguageCheckAttribute))
							{
								ref_obj.activityScheduleStartDate = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokenStrs[i]);
							}
						}
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawMachineGroupData , field：activityScheduleStartDate , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 7:
					try
					{
		                ref_obj.activityScheduleEndDate = tokenStrs[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
							continue;

						foreach (var attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
						{
							if (tokenStrs[i].ToUpper().Equals("NULL") || tokenStrs[i].ToUpper().Equals("-1"))
								continue;
							if (attr.GetType() == typeof(LanguageCheckAttribute))
							{
								ref_obj.activityScheduleEndDate = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokenStrs[i]);
							}
						}
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawMachineGroupData , field：activityScheduleEndDate , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 8:
					try
					{
		                ref_obj.stringValue = tokenStrs[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
							continue;

						foreach (var attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
						{
							if (tokenStrs[i].ToUpper().Equals("NULL") || tokenStrs[i].ToUpper().Equals("-1"))
								continue;
							if (attr.GetType() == typeof(LanguageCheckAttribute))
							{
								ref_obj.stringValue = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokenStrs[i]);
							}
						}
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawMachineGroupData , field：stringValue , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 9:
					try
					{
		                ref_obj.reset = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawMachineGroupData , field：reset , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 10:
					try
					{
		                string[] splitStrs = tokenStrs[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
						int[] tmpArray = new int[splitStrs.Length];

						for (int k = 0; k < splitStrs.Length; ++k)
						{
							tmpArray[k] = int.Parse(splitStrs[k]);
						}
		                ref_obj.needItemID = tmpArray;
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawMachineGroupData , field：needItemID , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				default:
					// This runs once for each surplus token, so a row with 13 tokens logs two
					// errors.
					Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
    }
}
