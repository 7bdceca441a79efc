/*
 * Loads banned-word entries from delimited settings text. The loader takes the first line as the
 * header and turns each later line into one object through SetField. SetField parses the ID and
 * stores the word column, converting it through LanguageModule when the current language is not
 * zhtw.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// SysBanWordData
/// </summary>
public class SysBanWordData
{
	/// <summary>
	/// BanWords_ID-違禁字表流水號
	/// </summary>
	public int banWordsID;

	/// <summary>
	/// BanWords-違禁字
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string banWords;

	/// <summary>
	/// Needs a header line at allLines[0]. A text with a header and N further lines returns N
	/// entries in input order, including rows whose ID failed to parse.
	/// </summary>
	public static SysBanWordData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<SysBanWordData> re;
		
		re = new List<SysBanWordData>();
		
		string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] allFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		FieldInfo[] allFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(SysBanWordData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
    	for (int i=1;i<allLines.Length;i++)    		
    	{
		SysBanWordData obj;

		obj = new SysBanWordData();
      	    	SetField(ref obj,allFieldNames,allFieldInfos,allLines[i]);		
      	    	re.Add(obj);
    	}
    	
		return re.ToArray();
	}

        private static void SetField(ref SysBanWordData ref_obj, string[] iFieldNames,FieldInfo[] iFieldInfos, string iTokenStrOneLine)
        {
            string[] tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

            for (int fieldsIndex = 0; fieldsIndex < tokens.Length; fieldsIndex++)
            {
                switch (fieldsIndex)
                {
                    case 0:
						try
						{
							ref_obj.banWordsID = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SysBanWordData , field：banWordsID , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 1:
						try
						{
							// Because the raw cell is stored first, a failure during the
							// conversion below still leaves the unconverted word in banWords.
							ref_obj.banWords = (tokens[fieldsIndex]);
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
		// Entries written as NULL or -1 are kept verbatim, even in languages other than zhtw.
		if ( tokens[fieldsIndex].ToUpper().Equals("NULL") || tokens[fieldsIndex].ToUpper().Equals("-1") ) continue;

		if ( attr.GetType() == typeof(LanguageCheckAttribute) )
		{
			// Under any language other than zhtw, banWords holds the converted text rather than
			// the cell.
			ref_obj.banWords =  LanguageModule.Ins.ConvertToTargetLanguage(tokens[fieldsIndex]);
		}
	}
}
#endregion
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SysBanWordData , field：banWords , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    default:
                        // Any token after the second lands here and is logged. For example, a word
                        // containing the field splitter character keeps only its part before the
                        // splitter, and the remainder is logged as an extra column.
                        Debug.LogError("資料數量與欄位數量不符");
                        break;
                }
            }			
		}
}
