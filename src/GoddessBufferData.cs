/*
 * Builds GoddessBufferData objects from a delimited settings table: the first parsed line is a
 * header, and each later line becomes one object whose fields SetField fills in column order.
 * Numeric cells go through int.Parse, and a cell that fails is logged and its field left at 0, so
 * loading continues past bad rows.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ExcelEnum;
using System.Reflection;

///<summary>
///女神強化表
///<summary>
public class GoddessBufferData
{
    /// <summary>
    /// 強化ID
    /// </summary>
    public int buffID;

    /// <summary>
    /// 屬性類型
    /// </summary>
    public PropertyTypeData properityID;

    /// <summary>
    /// 基礎值
    /// </summary>
    public int baseValue;

    /// <summary>
    /// 成長值
    /// </summary>
    public int growthValue;

    public static GoddessBufferData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<GoddessBufferData> info_list = new List<GoddessBufferData>();
        string[] lineTextArray = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        string[] fieldNameArrayFull = lineTextArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // The FieldInfos come from the header row's names and must be ready before the data loop,
        // which passes them to every SetField call.
        FieldInfo[] fieldInfoArrayGiven = Utility.GetFieldInfos_AndCheckFieldNames_Settings((typeof(GoddessBufferData)), lineTextArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (int i = 1; i < lineTextArray.Length; i++)
        {
            GoddessBufferData info = new GoddessBufferData();
            // A row is added even when some of its cells failed to parse; fields past the row's
            // last token keep their defaults.
            SetField(ref info, fieldNameArrayFull, fieldInfoArrayGiven, lineTextArray[i]);
            info_list.Add(info);
        }

        return info_list.ToArray();
    }

    private static void SetField(ref GoddessBufferData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Every character of the splitter setting acts as a separator, so an empty cell between
        // two separators still takes a column.
        string[] info_value_tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        for (int j = 0; j < info_value_tokens.Length; j++)
        {

            // Example: cells 7, 2, 100 and 15 give buffID 7, baseValue 100 and growthValue 15; the
            // second cell only advances the column index.
            switch (j)
            {
                case 0:
                    try
                    {
		                ref_obj.buffID = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessBufferData , field：buffID , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 1:
                    try
                    {
						// The cell text is not read here, so properityID is null for every row
						// after loading.
						ref_obj.properityID = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessBufferData , field：properityID , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 2:
                    try
                    {
		                ref_obj.baseValue = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessBufferData , field：baseValue , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 3:
                    try
                    {
		                ref_obj.growthValue = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessBufferData , field：growthValue , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                default:
                    // Logged once for each token beyond column 3, after the first four columns
                    // have already been set.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }

    }
}
