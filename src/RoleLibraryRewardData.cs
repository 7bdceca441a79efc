// ExcelDataReader Ver.2.0

using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

#region << excel說明 >>
//  ● 欄位清單 
//    欄位                                               型態                                              註解 
//    libraryID                                         (int)                                             N/A
//    libraryType                                       (int)                                             N/A
//    count                                             (int)                                             N/A
//    libraryText                                       (string)                                          N/A
//    libraryreward                                     (List<OtherRewardData>)                           N/A
#endregion
public class RoleLibraryRewardData
{
	/// <summary>
	/// Column 0 of every data row, parsed with int.Parse; a cell that is empty or not numeric is
	/// logged by SetField and the field stays 0.
	/// </summary>
	public int libraryID; // csvkey
	public int libraryType;
	public int count;
	/// <summary>
	/// SetField finds this attribute through reflection on the FieldInfo for column 3, and its
	/// presence is what makes the cell text go through LanguageModule conversion when the current
	/// language is not zhtw.
	/// </summary>
	[LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	public string libraryText;
	/// <summary>
	/// SetField never reads column 4 from the row: it always stores null here, whatever the cell
	/// holds.
	/// </summary>
	public List<OtherRewardData> libraryreward; //資料結構 OtherRewardData

	public RoleLibraryRewardData()
    {
	}

	/// <summary>
	/// Builds one object per data line: the first line is the header, and every later line is split
	/// into cells that SetField copies into the fields by column position. The text must contain at
	/// least the header line, because dataLines[0] is read with no length check.
	/// </summary>
	public static RoleLibraryRewardData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<RoleLibraryRewardData> tempNewList = new List<RoleLibraryRewardData>();
		string[] dataLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

		//把每行讀的資料先弄成陣列
		string[] mFieldNames = dataLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// SetField reads this array as iFieldInfos[i], using the column index of the cell, so its
		// order has to match the order of the cells in the data rows.
		FieldInfo[] mFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleLibraryRewardData), dataLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		//每行讀出的資料字串
		string tokenStr;

		// Starts at 1 to skip the header row. Each remaining line becomes exactly one object, even
		// when some of its cells fail to parse and are only logged.
		for (int i = 1; i < dataLines.Length; ++i)
		{
			RoleLibraryRewardData NewOne = new RoleLibraryRewardData(); //新的一個實體化
			tokenStr = dataLines[i]; //每行讀出來的文字            
			SetField(ref NewOne, mFieldNames, mFieldInfos, tokenStr); //設定裡面的訊息
			tempNewList.Add(NewOne); //把這個新的Data結構丟進List
		}

		return tempNewList.ToArray(); //回傳
	}

	/// <summary>
	/// Splits one row on the same splitter as the header and assigns each cell by its index. Each
	/// case catches its own exception, so one bad cell is logged and that field keeps its default
	/// while the other cells are still read. A short row leaves its trailing fields at their
	/// defaults and logs nothing.
	/// </summary>
	private static void SetField(ref RoleLibraryRewardData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] parameters = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < parameters.Length; ++i)
		{
			switch (i)
			{
				case 0: // libraryID
                    try
                    {
                        ref_obj.libraryID = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleLibraryRewardData , field：libraryID , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 1: // libraryType
                    try
                    {
                        ref_obj.libraryType = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleLibraryRewardData , field：libraryType , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 2: // count
                    try
                    {
                        ref_obj.count = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleLibraryRewardData , field：count , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 3: // libraryText
                    try
                    {
                        ref_obj.libraryText = parameters[i];
                        // Under zhtw this break leaves the switch right away, so the raw cell text
                        // is kept and the attributes are never looked up.
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            break;
                        }
                        
                        Attribute[] attrs = System.Attribute.GetCustomAttributes(iFieldInfos[i]);

                        for (int j = 0; j < attrs.Length; j++)
                        {
                            // A cell of "NULL" or "-1" (in any letter case) skips every pass of
                            // the loop, so it is stored as that literal text and never converted.
                            if (parameters[i].ToUpper().Equals("NULL") || parameters[i].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if (attrs[j].GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.libraryText = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(parameters[i]);
                            }
                        }
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleLibraryRewardData , field：libraryText , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 4: // libraryreward
                    try
                    {
                        ref_obj.libraryreward = null;
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleLibraryRewardData , field：libraryreward , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				default:
					// Reached once for each cell after index 4. For example, a row with 7 cells
					// logs this message twice.
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}

	//═════════════════════

	private bool m_isReceived = false;
	/// <summary>
	/// The flag starts false for each parsed object and only moves to true. No parsed column sets
	/// it, and nothing shown here resets it.
	/// </summary>
	public void SetReceived()
	{
		m_isReceived = true;
	}
	
	public bool IsReceived()
	{
		return m_isReceived;
	}

}
