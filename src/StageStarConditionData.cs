/*
 * Builds an array of star-condition records from delimited settings text.
 * InstantiateObjBySwitchCaseEnumAll splits the text into lines, treats the first line as the
 * header, and passes each later line to SetField. SetField fills one new object per line by column
 * position. Text columns marked with LanguageCheck are swapped for the current language's text
 * unless the language is zhtw, and GetRealDesc returns the stored description.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// StageStarConditionData
/// </summary>
public class StageStarConditionData
{
	/// <summary>
	/// 獲星條件編號
	/// </summary>
	public int starConditionID;

	/// <summary>
	/// 條件類型
	/// </summary>
	public int conditionType;

	/// <summary>
	/// 獲星條件描述
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string depiction;

	/// <summary>
	/// 數值
	/// </summary>
	public int[] value;

	/// <summary>
	/// Precondition: the parsed text has at least one line, because allLines[0] is read without a
	/// check; with only a header line the result is an empty array. A row is appended even when
	/// some of its columns failed to parse, so bad cells yield objects with default values rather
	/// than missing rows.
	/// </summary>
	public static StageStarConditionData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<StageStarConditionData> re;
		
		re = new List<StageStarConditionData>();
		
		string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] allFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		FieldInfo[] allFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(StageStarConditionData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
    	for (int i=1;i<allLines.Length;i++)    		
    	{
		StageStarConditionData obj;

		obj = new StageStarConditionData();
      	    	SetField(ref obj,allFieldNames,allFieldInfos,allLines[i]);		
      	    	re.Add(obj);
    	}
    	
		return re.ToArray();
	}

        private static void SetField(ref StageStarConditionData ref_obj, string[] iFieldNames,FieldInfo[] iFieldInfos, string iTokenStrOneLine)
        {
            // Each character of the field splitter string acts as its own delimiter. Columns are
            // matched by index, not by header name: token 0 feeds starConditionID, token 1
            // conditionType and so on, so reordering header names does not reorder the data. A row
            // with fewer tokens leaves the later fields at 0 or null.
            string[] tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

            for (int fieldsIndex = 0; fieldsIndex < tokens.Length; fieldsIndex++)
            {
                switch (fieldsIndex)
                {
                    case 0:
						try
						{
							ref_obj.starConditionID = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StageStarConditionData , field：starConditionID , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 1:
						try
						{
							ref_obj.conditionType = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StageStarConditionData , field：conditionType , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 2:
						try
						{
							ref_obj.depiction = (tokens[fieldsIndex]);
#region 支持有語言學習功能的欄位
// 如果要支持有語言學習功能的欄位
// 然後因為目前是用上述的轉換語言機制...
// 所以要抓出轉換用的key時...就需要經過以下處理...
// 這中間有一些特殊處理....
// 1.如果是繁體中文的就繞過檢查...而且不用在作取出表示式了
if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
{
	object[] attrs = iFieldInfos[fieldsIndex].GetCustomAttributes(false);
	foreach (Attribute attr in attrs)
	{
		// The placeholders NULL (in any letter case) and -1 skip conversion and keep the raw
		// token.
		if ( tokens[fieldsIndex].ToUpper().Equals("NULL") || tokens[fieldsIndex].ToUpper().Equals("-1") ) continue;

		if ( attr.GetType() == typeof(LanguageCheckAttribute) )
		{
			ref_obj.depiction =  LanguageModule.Ins.ConvertToTargetLanguage(tokens[fieldsIndex]);
		}
	}
}
#endregion
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StageStarConditionData , field：depiction , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 3:
						try
						{
							// Example: if the array splitter were a comma, the cell "3,5" becomes
							// {3, 5}. A single bad element throws before the assignment, so value
							// stays null for that row.
							string[] subValues = tokens[fieldsIndex].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
							int[] intArr = new int[subValues.Length];
								
							for(int subValuesIndex = 0 ; subValuesIndex < subValues.Length ; subValuesIndex++ ) intArr[subValuesIndex] = int.Parse(subValues[subValuesIndex]);
							
							ref_obj.value = intArr;
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StageStarConditionData , field：value , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    default:
                        // Reached once for each token past index 3; a row with a trailing field
                        // splitter after four values logs this once, for the empty fifth token.
                        Debug.LogError("資料數量與欄位數量不符");
                        break;
                }
            }			
		}
 
    #region ExtendFunction
	/// <summary>
	/// Returns depiction as loaded, which already holds the converted text when the language
	/// conversion ran.
	/// </summary>
	public string GetRealDesc()
 	{
 		return depiction;
 	}		
    #endregion
}
