/*
 * Loads MonthCardData rows from delimited text. The header line picks the reflected field list,
 * and SetField maps each following line by position onto fifteen columns. Integer columns such as
 * IDs, expiry values, coin amount, visibility thresholds and list order are parsed with int.Parse,
 * and a failing cell is logged and left at 0. Text columns are copied. Outside zhtw, name,
 * monthCardPromote and monthCardDescribe, which carry LanguageCheckAttribute, are replaced by
 * LanguageModule's converted text, while requireRank and banner keep their raw value.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonthCardData
{
	#region 欄位
	public int monthCardID;
	public int requireUnluckCardID;
	[LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	public string name;
	[LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	public string monthCardPromote;
	[LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	public string monthCardDescribe;
	public List<OtherRewardData> cardRewardID;
	public int daysExpired;
	public int waysExpired;
	public ItemData coinRequired;
	public int coinAmount;
	public string requireRank;
	public int playerLvVisibleLower;
	public int vipVisibleLower;
	public string banner;
	public int listOrder;
	#endregion

	#region 靜態建構物件, 取得靜態物件列表
	/// <summary>
	/// The result has one element per line after the header, in text order. An input with only a
	/// header returns an empty array.
	/// </summary>
	public static MonthCardData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<MonthCardData> resultList = new List<MonthCardData>();

		string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		// Two adjacent delimiters yield an empty token. int.Parse rejects it with a logged error,
		// while a text field simply stores "".
		string[] firstTokens = lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		// The order of this array must match the header columns, since attribute lookups in
		// SetField use the column index.
		System.Reflection.FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(MonthCardData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		// Each row gets a fresh instance, so a value missing from one row never carries over from
		// the row before it.
		for (int y = 1; y < lines.Length; y++)
		{
			MonthCardData tmpObj = new MonthCardData();
			SetField(ref tmpObj, firstTokens, fieldInfos, lines[y]);
			resultList.Add(tmpObj);
		}
		return resultList.ToArray();
	}
	#endregion

	#region 建構各個欄位, 將Excel文字資料轉換成資料陣列
	/// <summary>
	/// Fifteen columns (0 to 14) are mapped. A row of 17 tokens logs the mismatch error twice, once
	/// per extra token, while a row of 10 tokens leaves columns 10 to 14 at their defaults with no
	/// log.
	/// </summary>
	static void SetField(ref MonthCardData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] _tokenStrArr = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < _tokenStrArr.Length; i++)
		{
			switch (i)
			{
				case 0://monthCardID
					try
					{
						ref_obj.monthCardID = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：monthCardID , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 1://requireUnluckCardID
					try
					{
						// A cell of "0" and a failed parse both leave 0 here, so only the logged
						// error tells them apart.
						ref_obj.requireUnluckCardID = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：requireUnluckCardID , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 2://name
					try
					{
						ref_obj.name = _tokenStrArr[i];
						// The zhtw test runs again for every text cell, so a language change
						// between calls affects later rows.
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
							//zhtw不做轉換 , 跳過後續判斷
						}
						else
						{
							System.Attribute[] attrArr = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
							foreach (System.Attribute attr in attrArr)
							{
								// The sentinel match is case-insensitive: "Null" stays as typed,
								// while any other text is sent for conversion.
								if (_tokenStrArr[i].ToUpper().Equals("NULL") || _tokenStrArr[i].ToUpper().Equals("-1")) { continue; }
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{
									// name has LanguageCheckAttribute, so this branch replaces the
									// raw value whenever the language is not zhtw.
									ref_obj.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：name , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 3://monthCardPromote
					try
					{
						ref_obj.monthCardPromote = _tokenStrArr[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
							//zhtw不做轉換 , 跳過後續判斷
						}
						else
						{
							System.Attribute[] attrArr = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
							foreach (System.Attribute attr in attrArr)
							{
								if (_tokenStrArr[i].ToUpper().Equals("NULL") || _tokenStrArr[i].ToUpper().Equals("-1")) { continue; }
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{
									ref_obj.monthCardPromote = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：monthCardPromote , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 4://monthCardDescribe
					try
					{
						ref_obj.monthCardDescribe = _tokenStrArr[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
							//zhtw不做轉換 , 跳過後續判斷
						}
						else
						{
							System.Attribute[] attrArr = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
							foreach (System.Attribute attr in attrArr)
							{
								if (_tokenStrArr[i].ToUpper().Equals("NULL") || _tokenStrArr[i].ToUpper().Equals("-1")) { continue; }
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{
									// monthCardDescribe is converted the same way as name and
									// monthCardPromote, and the last attribute that matches
									// decides the stored value.
									ref_obj.monthCardDescribe = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：monthCardDescribe , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 5://cardRewardID
					try
					{
						ref_obj.cardRewardID = null;
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：cardRewardID , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 6://daysExpired
					try
					{
						// int.Parse accepts surrounding whitespace, so " 30" becomes 30, while
						// "30d" fails and leaves daysExpired at 0.
						ref_obj.daysExpired = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：daysExpired , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 7://waysExpired
					try
					{
						ref_obj.waysExpired = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：waysExpired , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 8://coinRequired
					try
					{
						ref_obj.coinRequired = null;
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：coinRequired , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 9://coinAmount
					try
					{
						// coinAmount beyond int range, such as "2147483648", raises
						// OverflowException, which is logged while the value stays 0.
						ref_obj.coinAmount = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：coinAmount , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 10://requireRank
					try
					{
						ref_obj.requireRank = _tokenStrArr[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
							//zhtw不做轉換 , 跳過後續判斷
						}
						else
						{
							// requireRank declares no attributes, so if fieldInfos is aligned this
							// array is empty and the raw rank text is kept.
							System.Attribute[] attrArr = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
							foreach (System.Attribute attr in attrArr)
							{
								if (_tokenStrArr[i].ToUpper().Equals("NULL") || _tokenStrArr[i].ToUpper().Equals("-1")) { continue; }
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{
									ref_obj.requireRank = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：requireRank , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 11://playerLvVisibleLower
					try
					{
						// playerLvVisibleLower and vipVisibleLower follow the same integer rule,
						// with 0 on any failure.
						ref_obj.playerLvVisibleLower = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：playerLvVisibleLower , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 12://vipVisibleLower
					try
					{
						ref_obj.vipVisibleLower = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：vipVisibleLower , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 13://banner
					try
					{
						ref_obj.banner = _tokenStrArr[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
							//zhtw不做轉換 , 跳過後續判斷
						}
						else
						{
							System.Attribute[] attrArr = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
							foreach (System.Attribute attr in attrArr)
							{
								if (_tokenStrArr[i].ToUpper().Equals("NULL") || _tokenStrArr[i].ToUpper().Equals("-1")) { continue; }
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{
									// banner has no LanguageCheckAttribute, so this assignment is
									// not reached for it when fieldInfos lines up with the
									// columns.
									ref_obj.banner = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：banner , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 14://listOrder
					try
					{
						// listOrder is column 14, the last one. Any token after it goes to the
						// default case.
						ref_obj.listOrder = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MonthCardData , field：listOrder , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				default:
					// This logs once per surplus token, and that token's value is discarded.
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}
	#endregion

	#region 實體函式
	#endregion

}
