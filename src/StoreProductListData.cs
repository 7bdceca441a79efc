/*
 * Loads a one-column table of list-order numbers from delimited settings text. The loader reads
 * the header line, then creates one object for each following line via SetField, which parses the
 * single column into listOrder.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// StoreProductListData
/// </summary>
public class StoreProductListData
{
	/// <summary>
	/// 排序
	/// </summary>
	public int listOrder;

	public static StoreProductListData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<StoreProductListData> re;
		
		re = new List<StoreProductListData>();
		
		string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] allFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		FieldInfo[] allFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(StoreProductListData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
    	for (int i=1;i<allLines.Length;i++)    		
    	{
		StoreProductListData obj;

		obj = new StoreProductListData();
      	    	SetField(ref obj,allFieldNames,allFieldInfos,allLines[i]);		
      	    	re.Add(obj);
    	}
    	
		return re.ToArray();
	}

        private static void SetField(ref StoreProductListData ref_obj, string[] iFieldNames,FieldInfo[] iFieldInfos, string iTokenStrOneLine)
        {
            string[] tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

            // Only index 0 has a case, so a row with more than one token logs the mismatch error
            // once for each extra token. With a comma splitter, the row "4,7,9" sets listOrder to
            // 4 and logs twice.
            for (int fieldsIndex = 0; fieldsIndex < tokens.Length; fieldsIndex++)
            {
                switch (fieldsIndex)
                {
                    case 0:
						try
						{
							// If a row is empty, splitting it yields one empty token, int.Parse
							// throws, and listOrder stays 0 after the error is logged.
							ref_obj.listOrder = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StoreProductListData , field：listOrder , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    default:
                        Debug.LogError("資料數量與欄位數量不符");
                        break;
                }
            }			
		}
}
