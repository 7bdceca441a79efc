/*
 * Loads toll records from delimited settings text, each pairing a store reference and purchase
 * count with a cost. The loader reads the first line as the header, builds one object for each
 * later line through SetField, and SetField assigns tokens to fields strictly by column position.
 * Any cell that fails to parse is logged and skipped.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// StepTollSystemData
/// </summary>
public class StepTollSystemData
{
	/// <summary>
	/// Store-商店參照ID
	/// </summary>
	public int storeID;

	/// <summary>
	/// 購買次數-次販賣商品次數
	/// </summary>
	public int purchaseTimes;

	/// <summary>
	/// 花費類型ID
	/// </summary>
	public ItemData itemID;

	/// <summary>
	/// 花費金額
	/// </summary>
	public int itemCost;

	/// <summary>
	/// Every line after the header produces one element, in input order, so the returned array's
	/// length is allLines.Length minus one.
	/// </summary>
	public static StepTollSystemData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<StepTollSystemData> re;
		
		re = new List<StepTollSystemData>();
		
		string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] allFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		FieldInfo[] allFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(StepTollSystemData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
    	for (int i=1;i<allLines.Length;i++)    		
    	{
		StepTollSystemData obj;

		obj = new StepTollSystemData();
      	    	SetField(ref obj,allFieldNames,allFieldInfos,allLines[i]);		
      	    	re.Add(obj);
    	}
    	
		return re.ToArray();
	}

        private static void SetField(ref StepTollSystemData ref_obj, string[] iFieldNames,FieldInfo[] iFieldInfos, string iTokenStrOneLine)
        {
            string[] tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

            // The loop runs over the tokens actually present, so a short row leaves trailing
            // fields at their defaults. For example, a row of two tokens sets storeID and
            // purchaseTimes while itemCost stays 0.
            for (int fieldsIndex = 0; fieldsIndex < tokens.Length; fieldsIndex++)
            {
                switch (fieldsIndex)
                {
                    case 0:
						try
						{
							ref_obj.storeID = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StepTollSystemData , field：storeID , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 1:
						try
						{
							ref_obj.purchaseTimes = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StepTollSystemData , field：purchaseTimes , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 2:
						try
						{
// Unsupported Type (ItemData) , "null".
						ref_obj.itemID = null;
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StepTollSystemData , field：itemID , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 3:
						try
						{
							// A non-numeric or out-of-range cost such as "abc" or "3000000000"
							// throws. The error is logged with the raw cell and itemCost stays 0.
							ref_obj.itemCost = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StepTollSystemData , field：itemCost , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    default:
                        Debug.LogError("資料數量與欄位數量不符");
                        break;
                }
            }			
		}
}
