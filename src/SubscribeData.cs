/*
 * Reads subscription-tier rows from delimited settings text into SubscribeData objects. The loader
 * treats the first parsed line as the header, fetches FieldInfo data for it through Utility, and
 * calls SetField for each remaining line. SetField assigns the fourteen columns by position,
 * parsing numbers with int.Parse and taking text cells as they are. For text fields marked with
 * LanguageCheck, the cell may be replaced with text for the current language. Any cell that fails
 * is logged with its raw value and leaves that field at its default.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// SubscribeData
/// </summary>
public class SubscribeData
{
	/// <summary>
	/// SubscribeID-訂閱ID
	/// </summary>
	public int subscribeID;

	/// <summary>
	/// SubscribeLV-訂閱等級
	/// </summary>
	public int subscribeLV;

	/// <summary>
	/// SubscribeTitle-訂閱類型
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string subscribeTitle;

	/// <summary>
	/// Subscribe_Depiction-訂閱說明
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string depiction;

	/// <summary>
	/// Pic-插圖
	/// </summary>
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string pic;

	/// <summary>
	/// Deposit_Bonus-訂閱額外獎勵
	/// </summary>
	public int depositBonus;

	/// <summary>
	/// Daily_Reward-每日獎勵
	/// </summary>
	public OtherRewardData dailyReward;

	/// <summary>
	/// Subscribe_Reward-下一階級權限介紹
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string nextSubscribeRight;

	/// <summary>
	/// Extra_Energy_Limit-額外體力上限
	/// </summary>
	public int extraEnergyLimit;

	/// <summary>
	/// Summon_Cost_Down-召喚費用減免%
	/// </summary>
	public int summonCostDown;

	/// <summary>
	/// Enhance_Cost_Down-強化費用減免%
	/// </summary>
	public int enhanceCostDown;

	/// <summary>
	/// Costume_Amplification-服裝使用部分增幅%
	/// </summary>
	public int costumeAmplification;

	/// <summary>
	/// Training_Bonus_EXP-養成場額外EXP%
	/// </summary>
	public int trainingBonusEXP;

	/// <summary>
	/// Extra_AD_Taping_3-額外封印解放時間
	/// </summary>
	public int extraADTaping;

	/// <summary>
	/// Fails on allLines[0] if the text parses to no lines at all. Rows are not checked for a
	/// repeated subscribeID or subscribeLV, so two lines with the same ID give two elements.
	/// </summary>
	public static SubscribeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<SubscribeData> re;
		
		re = new List<SubscribeData>();
		
		string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] allFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		FieldInfo[] allFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(SubscribeData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
    	for (int i=1;i<allLines.Length;i++)    		
    	{
		SubscribeData obj;

		obj = new SubscribeData();
      	    	SetField(ref obj,allFieldNames,allFieldInfos,allLines[i]);		
      	    	re.Add(obj);
    	}
    	
		return re.ToArray();
	}

        private static void SetField(ref SubscribeData ref_obj, string[] iFieldNames,FieldInfo[] iFieldInfos, string iTokenStrOneLine)
        {
            // The token count, not the header, bounds the loop. A row of 10 tokens leaves the four
            // fields from index 10 onward (enhanceCostDown through extraADTaping) at 0.
            string[] tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

            for (int fieldsIndex = 0; fieldsIndex < tokens.Length; fieldsIndex++)
            {
                switch (fieldsIndex)
                {
                    case 0:
						try
						{
							// A blank or non-numeric ID cell is logged and leaves subscribeID at
							// 0; the row is still returned.
							ref_obj.subscribeID = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SubscribeData , field：subscribeID , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 1:
						try
						{
							ref_obj.subscribeLV = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SubscribeData , field：subscribeLV , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 2:
						try
						{
							ref_obj.subscribeTitle = (tokens[fieldsIndex]);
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
		// A NULL or -1 placeholder bypasses conversion, so the title stays exactly as written in
		// the cell.
		if ( tokens[fieldsIndex].ToUpper().Equals("NULL") || tokens[fieldsIndex].ToUpper().Equals("-1") ) continue;

		if ( attr.GetType() == typeof(LanguageCheckAttribute) )
		{
			ref_obj.subscribeTitle =  LanguageModule.Ins.ConvertToTargetLanguage(tokens[fieldsIndex]);
		}
	}
}
#endregion
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SubscribeData , field：subscribeTitle , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 3:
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
							Debug.LogErrorFormat("excel：SubscribeData , field：depiction , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 4:
						try
						{
							// pic is declared with AssetIDCheck, not LanguageCheck, so the block
							// below converts it only if the FieldInfo at index 4 carries a
							// LanguageCheckAttribute. With the declared attributes, the raw asset
							// cell stays in pic.
							ref_obj.pic = (tokens[fieldsIndex]);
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
			ref_obj.pic =  LanguageModule.Ins.ConvertToTargetLanguage(tokens[fieldsIndex]);
		}
	}
}
#endregion
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SubscribeData , field：pic , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 5:
						try
						{
							// Parsed as a whole number, so a cell such as "10%" throws and
							// depositBonus stays 0.
							ref_obj.depositBonus = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SubscribeData , field：depositBonus , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 6:
						try
						{
// Unsupported Type (OtherRewardData) , "null".
						ref_obj.dailyReward = null;
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SubscribeData , field：dailyReward , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 7:
						try
						{
							ref_obj.nextSubscribeRight = (tokens[fieldsIndex]);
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
			ref_obj.nextSubscribeRight =  LanguageModule.Ins.ConvertToTargetLanguage(tokens[fieldsIndex]);
		}
	}
}
#endregion
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SubscribeData , field：nextSubscribeRight , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 8:
						try
						{
							ref_obj.extraEnergyLimit = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SubscribeData , field：extraEnergyLimit , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 9:
						try
						{
							// These percentage-labelled columns are stored as plain integers, so a
							// cell of "15" is kept as 15, not 0.15.
							ref_obj.summonCostDown = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SubscribeData , field：summonCostDown , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 10:
						try
						{
							ref_obj.enhanceCostDown = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SubscribeData , field：enhanceCostDown , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 11:
						try
						{
							ref_obj.costumeAmplification = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SubscribeData , field：costumeAmplification , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 12:
						try
						{
							ref_obj.trainingBonusEXP = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SubscribeData , field：trainingBonusEXP , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    case 13:
						try
						{
							// This is the last mapped column; index 13 is the upper bound of the
							// switch.
							ref_obj.extraADTaping = int.Parse(tokens[fieldsIndex]);
						}
						catch(Exception e)
						{
							Debug.LogErrorFormat("excel：SubscribeData , field：extraADTaping , value = {0} , Error：{1}" , tokens[fieldsIndex].ToString(),e.ToString() );
						}
                        break;
                    default:
                        // Logs once per token beyond the 14 handled columns. A row ending with a
                        // field splitter after 14 values logs once, for the empty 15th token.
                        Debug.LogError("資料數量與欄位數量不符");
                        break;
                }
            }			
		}
}
