/*
 * Builds an array of DrawSingleData from a delimited settings table. The first line is the header;
 * each later line is split and parsed by SetField into one instance. All seven columns are
 * integers assigned by position, from 0 (drawID) to 6 (rewardMark). A cell that fails to parse is
 * logged and its field stays 0.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class DrawSingleData
{
    public int drawID;
    public int groupID;
    public int groupPersent;
    public int objectPersent;
    public int objectID;
    public int amount;
    public int rewardMark;
    

    /// <summary>
    /// The header at index 0 is required. The result holds one object per data line, in the order
    /// of the input.
    /// </summary>
    public static DrawSingleData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<DrawSingleData> cLocalList = new List<DrawSingleData>();

        string[] text_readlines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        var cText = text_readlines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // The field infos are resolved and checked against the header here, but SetField only
        // receives them and its integer cases never read them.
        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
            typeof(DrawSingleData),
            text_readlines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (var i = 1; i < text_readlines.Length; ++i)
        {
            var cInstance = new DrawSingleData();
            SetField(ref cInstance, cText, fieldInfos, text_readlines[i]);
            cLocalList.Add(cInstance);
        }
        return cLocalList.ToArray();
    }
    /// <summary>
    /// Parsing is positional: token i goes to case i, whatever the header says. A short line leaves
    /// its later fields at 0.
    /// </summary>
    static void SetField(ref DrawSingleData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tokenStrs = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (var i = 0; i < tokenStrs.Length; ++i)
        {
			switch (i)
			{
				case 0:
					try
					{
		                // A cell such as "3.5" or an empty cell throws inside int.Parse. The error
		                // is logged with the raw value, and drawID stays 0.
		                ref_obj.drawID = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawSingleData , field：drawID , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 1:
					try
					{
		                ref_obj.groupID = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawSingleData , field：groupID , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 2:
					try
					{
		                // A value outside the int range, such as "3000000000", throws
		                // OverflowException. It is logged in the same way.
		                ref_obj.groupPersent = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawSingleData , field：groupPersent , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 3:
					try
					{
		                ref_obj.objectPersent = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawSingleData , field：objectPersent , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 4:
					try
					{
		                ref_obj.objectID = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawSingleData , field：objectID , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 5:
					try
					{
		                ref_obj.amount = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawSingleData , field：amount , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 6:
					try
					{
		                ref_obj.rewardMark = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：DrawSingleData , field：rewardMark , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				// Tokens past index 6 each log one mismatch error and are otherwise ignored.
				default:
					Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
    }
}
