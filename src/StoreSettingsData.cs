/*
 * Loads store configuration rows from delimited settings text into StoreSettingsData objects. The
 * static loader reads the header, then runs SetField on each later line. SetField switches on the
 * column index to parse ints, an sbyte and text, and for text columns it may swap the raw cell for
 * the current language's text. Failed cells are logged and keep their default value, and the row
 * object is still added to the result.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// StoreSettingsData
/// </summary>
public class StoreSettingsData
{
	/// <summary>
	/// Store-商店參照ID
	/// </summary>
	public int storeID;

	/// <summary>
	/// StoreEnum-商店編號
	/// </summary>
	public int enumNum;

	/// <summary>
	/// Page_Order-介面順序
	/// </summary>
	public int storePageOrder;

	/// <summary>
	/// Store_Enum-商店介面名稱
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string storePageName;

	/// <summary>
	/// Store_Open_State-商店開啟狀態
	/// </summary>
	public sbyte storeOpenState;

	/// <summary>
	/// System_NPC_DialogId-對話ID
	/// </summary>
	public int systemNPCDialogId;

	/// <summary>
	/// Daily_SpeicialOffer_Time-今日販賣次數
	/// </summary>
	public int dailySpeicialOfferTimes;

	/// <summary>
	/// Speicial_Offer_Require-鑽石
	/// </summary>
	public ItemData speicialOfferRequire;

	/// <summary>
	/// Daily_SpeicialOffer_Base-時間限定販賣基礎數量
	/// </summary>
	public int dailySpeicialOfferBase;

	/// <summary>
	/// Daily_SpeicialOffer_Increase-時間限定販賣增加數量
	/// </summary>
	public int dailySpeicialOfferIncrease;

	/// <summary>
	/// 商店CD
	/// </summary>
	public string time;

	/// <summary>
	/// coinsRequireVisible-金幣
	/// </summary>
	public ItemData coinsRequireVisible;

	/// <summary>
	/// Precondition: at least one parsed line must exist for the header. Row objects are appended
	/// in input order, so result element k comes from allLines[k + 1].
	/// </summary>
	public static StoreSettingsData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<StoreSettingsData> re;
		
		re = new List<StoreSettingsData>();
		
		string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] allFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		FieldInfo[] allFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(StoreSettingsData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
    	for (int i=1;i<allLines.Length;i++)    		
    	{
		StoreSettingsData obj;

		obj = new StoreSettingsData();
      	    	SetField(ref obj,allFieldNames,allFieldInfos,allLines[i]);		
      	    	re.Add(obj);
    	}
    	
		return re.ToArray();
	}

        private static void SetField(ref StoreSettingsData ref_obj, string[] iFieldNames,FieldInfo[] iFieldInfos, string iTokenStrOneLine)
        {
            // Tokens map to fields by position, from 0 for storeID through 11 for
            // coinsRequireVisible, regardless of the header text. A column missing from the middle
            // therefore shifts every later value into the next field's slot.
            string[] tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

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
							Debug.LogErrorFormat("excel：StoreSettingsData , field：storeID , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 1:
						try
						{
							ref_obj.enumNum = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StoreSettingsData , field：enumNum , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 2:
						try
						{
							ref_obj.storePageOrder = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StoreSettingsData , field：storePageOrder , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 3:
						try
						{
							ref_obj.storePageName = (tokens[fieldsIndex]);
#region 支持有語言學習功能的欄位
// 如果要支持有語言學習功能的欄位
// 然後因為目前是用上述的轉換語言機制...
// 所以要抓出轉換用的key時...就需要經過以下處理...
// 這中間有一些特殊處理....
// 1.如果是繁體中文的就繞過檢查...而且不用在作取出表示式了
if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
{
	// Conversion depends on the FieldInfo at this column index carrying LanguageCheckAttribute, so
	// iFieldInfos must line up with token positions. If iFieldInfos is shorter than the token
	// list, indexing throws, the catch logs it, and the raw cell assigned above is kept.
	object[] attrs = iFieldInfos[fieldsIndex].GetCustomAttributes(false);
	foreach (Attribute attr in attrs)
	{
		// Cells reading NULL, null or -1 are left unconverted; ToUpper makes the NULL test
		// case-insensitive.
		if ( tokens[fieldsIndex].ToUpper().Equals("NULL") || tokens[fieldsIndex].ToUpper().Equals("-1") ) continue;

		if ( attr.GetType() == typeof(LanguageCheckAttribute) )
		{
			// ConvertToTargetLanguage receives the raw cell, and its result replaces the value set
			// just above.
			ref_obj.storePageName =  LanguageModule.Ins.ConvertToTargetLanguage(tokens[fieldsIndex]);
		}
	}
}
#endregion
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StoreSettingsData , field：storePageName , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 4:
						try
						{
							// sbyte holds only -128 to 127, so a cell such as "200" throws an
							// OverflowException. The error is logged and storeOpenState stays 0.
							ref_obj.storeOpenState = sbyte.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StoreSettingsData , field：storeOpenState , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 5:
						try
						{
							ref_obj.systemNPCDialogId = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StoreSettingsData , field：systemNPCDialogId , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 6:
						try
						{
							ref_obj.dailySpeicialOfferTimes = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StoreSettingsData , field：dailySpeicialOfferTimes , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 7:
						try
						{
// Unsupported Type (ItemData) , "null".
						ref_obj.speicialOfferRequire = null;
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StoreSettingsData , field：speicialOfferRequire , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 8:
						try
						{
							ref_obj.dailySpeicialOfferBase = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StoreSettingsData , field：dailySpeicialOfferBase , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 9:
						try
						{
							ref_obj.dailySpeicialOfferIncrease = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StoreSettingsData , field：dailySpeicialOfferIncrease , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 10:
						try
						{
							ref_obj.time = (tokens[fieldsIndex]);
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
		if ( tokens[fieldsIndex].ToUpper().Equals("NULL") || tokens[fieldsIndex].ToUpper().Equals("-1") ) continue;

		if ( attr.GetType() == typeof(LanguageCheckAttribute) )
		{
			ref_obj.time =  LanguageModule.Ins.ConvertToTargetLanguage(tokens[fieldsIndex]);
		}
	}
}
#endregion
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StoreSettingsData , field：time , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 11:
						try
						{
// Unsupported Type (ItemData) , "null".
						ref_obj.coinsRequireVisible = null;
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：StoreSettingsData , field：coinsRequireVisible , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    default:
                        // Logged once for every token past index 11.
                        Debug.LogError("資料數量與欄位數量不符");
                        break;
                }
            }			
		}
}
