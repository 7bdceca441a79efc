/*
 * Builds an array of DrawTenData from a delimited settings table. The first line is the header,
 * and each later line is parsed by SetField into one instance. Four integer columns are assigned
 * by position, and each cell that fails to parse is logged and left at 0.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class DrawTenData
{
    public int sortID;
    public int objectPersent;
    public int objectID;
    public int amount;
    

    /// <summary>
    /// At least one line, the header, must be present. Four data lines under the header give an
    /// array of 4.
    /// </summary>
    public static DrawTenData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<DrawTenData> cLocalList = new List<DrawTenData>();

        string[] text_readlines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        var cText = text_readlines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
            typeof(DrawTenData),
            text_readlines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (var i = 1; i < text_readlines.Length; ++i)
        {
            var cInstance = new DrawTenData();
            SetField(ref cInstance, cText, fieldInfos, text_readlines[i]);
            cLocalList.Add(cInstance);
        }
        return cLocalList.ToArray();
    }
    /// <summary>
    /// Only the token index chooses the field, so columns must appear in the order sortID,
    /// objectPersent, objectID, amount.
    /// </summary>
    static void SetField(ref DrawTenData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tokenStrs = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (var i = 0; i < tokenStrs.Length; ++i)
        {
			switch (i)
			{
				case 0:
					try
					{
		                ref_obj.sortID = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawTenData , field：sortID , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 1:
					try
					{
		                // A failed parse here only affects objectPersent. The loop continues with
		                // the remaining columns of the same line.
		                ref_obj.objectPersent = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawTenData , field：objectPersent , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 2:
					try
					{
		                ref_obj.objectID = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawTenData , field：objectID , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 3:
					try
					{
		                ref_obj.amount = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawTenData , field：amount , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				// A line with 6 tokens logs this error twice, once for index 4 and once for index
				// 5.
				default:
					Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
    }
}
