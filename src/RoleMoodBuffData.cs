// ExcelDataReader Ver.2.0

using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

#region << excel說明 >>
//  ● 欄位清單 
//    欄位                                               型態                                              註解 
//    moodBuffID                                        (int)                                             N/A
//    name                                              (string)                                          N/A
//    propertyTypeId                                    (PropertyTypeData)                                N/A
//    propertyBuffPercent                               (int)                                             N/A
//    propertyTypeId2                                   (PropertyTypeData)                                N/A
//    propertyBuffPercent2                              (int)                                             N/A
//    buffIcon                                          (string)                                          N/A
#endregion
public class RoleMoodBuffData
{
	/// <summary>
	/// Column 0 of each data row; a non-numeric cell is logged and the ID stays 0.
	/// </summary>
	public int moodBuffID; // csvkey
	/// <summary>
	/// The attribute on name is what lets column 1 be passed through LanguageModule conversion when
	/// the current language is not zhtw.
	/// </summary>
	[LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	public string name;
	/// <summary>
	/// Both PropertyTypeData columns (2 and 4) are ignored by SetField and always left null. Only
	/// the two percent columns are parsed as numbers.
	/// </summary>
	public PropertyTypeData propertyTypeId; //資料結構 PropertyTypeData
	public int propertyBuffPercent;
	public PropertyTypeData propertyTypeId2; //資料結構 PropertyTypeData
	public int propertyBuffPercent2;
	/// <summary>
	/// buffIcon has only AssetIDCheckAttribute, so SetField keeps its raw cell text even outside
	/// zhtw.
	/// </summary>
	[AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string buffIcon;

	public RoleMoodBuffData()
    {
	}

	/// <summary>
	/// Reads row 0 as the header and turns each later line into one object, in input order. The
	/// input must have at least the header line.
	/// </summary>
	public static RoleMoodBuffData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<RoleMoodBuffData> tempNewList = new List<RoleMoodBuffData>();
		string[] dataLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

		//把每行讀的資料先弄成陣列
		string[] mFieldNames = dataLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// The FieldInfo order has to match the column order, because SetField looks up attributes
		// with iFieldInfos[i] for columns 1 and 6.
		FieldInfo[] mFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleMoodBuffData), dataLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		//每行讀出的資料字串
		string tokenStr;

		// Skips the header at index 0. Rows with unparsable cells are still added, with those
		// fields at their defaults.
		for (int i = 1; i < dataLines.Length; ++i)
		{
			RoleMoodBuffData NewOne = new RoleMoodBuffData(); //新的一個實體化
			tokenStr = dataLines[i]; //每行讀出來的文字            
			SetField(ref NewOne, mFieldNames, mFieldInfos, tokenStr); //設定裡面的訊息
			tempNewList.Add(NewOne); //把這個新的Data結構丟進List
		}

		return tempNewList.ToArray(); //回傳
	}

	/// <summary>
	/// Assigns cells to fields by position only (0 to 6), catching and logging each cell's error
	/// separately so the rest of the row is still read.
	/// </summary>
	private static void SetField(ref RoleMoodBuffData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] parameters = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < parameters.Length; ++i)
		{
			switch (i)
			{
				case 0: // moodBuffID
                    try
                    {
                        ref_obj.moodBuffID = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMoodBuffData , field：moodBuffID , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 1: // name
                    try
                    {
                        // The raw text is stored before any conversion, so it remains when the
                        // current language is zhtw, when the cell is "NULL" or "-1", or when
                        // conversion throws.
                        ref_obj.name = parameters[i];
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            break;
                        }
                        
                        Attribute[] attrs = System.Attribute.GetCustomAttributes(iFieldInfos[i]);

                        for (int j = 0; j < attrs.Length; j++)
                        {
                            // This comparison ignores letter case, so "null" and "Null" are also
                            // kept as literal text.
                            if (parameters[i].ToUpper().Equals("NULL") || parameters[i].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if (attrs[j].GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(parameters[i]);
                            }
                        }
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMoodBuffData , field：name , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 2: // propertyTypeId
                    try
                    {
                        ref_obj.propertyTypeId = null;
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMoodBuffData , field：propertyTypeId , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 3: // propertyBuffPercent
                    try
                    {
                        // For example, "15" stores 15, and an empty cell throws a FormatException
                        // that is logged, leaving 0.
                        ref_obj.propertyBuffPercent = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMoodBuffData , field：propertyBuffPercent , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 4: // propertyTypeId2
                    try
                    {
                        ref_obj.propertyTypeId2 = null;
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMoodBuffData , field：propertyTypeId2 , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 5: // propertyBuffPercent2
                    try
                    {
                        ref_obj.propertyBuffPercent2 = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMoodBuffData , field：propertyBuffPercent2 , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 6: // buffIcon
                    try
                    {
                        ref_obj.buffIcon = parameters[i];
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            break;
                        }
                        
                        Attribute[] attrs = System.Attribute.GetCustomAttributes(iFieldInfos[i]);

                        for (int j = 0; j < attrs.Length; j++)
                        {
                            // Checked on each pass of the attribute loop, but for buffIcon no pass
                            // converts anyway, since the only attribute shown is
                            // AssetIDCheckAttribute.
                            if (parameters[i].ToUpper().Equals("NULL") || parameters[i].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if (attrs[j].GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.buffIcon = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(parameters[i]);
                            }
                        }
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMoodBuffData , field：buffIcon , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				default:
					// Logged once for each cell past index 6, so an 8-cell row produces one
					// message.
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}
}
