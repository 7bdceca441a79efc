/*
 * Builds YimoBossData records from a settings text table whose first line names the fields and
 * whose other lines each become one record. SetField maps cells to fields by position through a
 * fixed switch, parses the integer columns with int.Parse and copies the string columns as text.
 * String columns also go through a language step: unless the current language code is zhtw, it
 * reads the field's attributes through the FieldInfo at the same position, and a
 * LanguageCheckAttribute makes LanguageModule's conversion replace the text. An error in one cell
 * is logged and leaves that field at its default, and the remaining cells are still read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class YimoBossData
{
	public int bossID;	//ID
	/// <summary>
	/// This attribute is what makes SetField hand the cell text to LanguageModule for conversion
	/// when the current language is not zhtw.
	/// </summary>
	[LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	public string bossName;	//忌模獸名字
	public int type;	//對戰類型1
	public string model;	//3d模型1
	public YimoPartData partGroup;	//忌模獸的部件
	public string uiPartRootStr;	//3D模型掛載部件的位置
	public string sceneName;	//背景場景檔
	public string uiRTCamera;	//UI的Camera
	public string startDate;	//開始日期
	public string endDate;	//結束日期
	public int chance;	//挑戰次數
	public int hideBOSSID;	//目前沒用「對照一灣鄉BOSS」
	public string url;
	public YimoDailyRewardData dailyRewardGroup;	//每日獎勵

	public YimoBossData()
	{
		
	}

	
	/// <summary>
	/// The header line is split twice, once for the names passed on to SetField and once for the
	/// field check. Both splits use the same splitter, so they hold the same names. Every line
	/// returned after the header becomes a new object whatever its content, so a short line still
	/// produces a record whose unread fields keep 0 or null.
	/// </summary>
	public static YimoBossData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<YimoBossData> tmpList = new List<YimoBossData>();
		
		string[] tmp_AllDataSplit = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] tmp_AllFieldNames = tmp_AllDataSplit[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// 獲取 YimoBossData 所有的欄位型別，並且檢查是不是有在 YimoBossData 內找到同名的欄位，若沒有則噴錯，同名則會回傳對應的欄位型別
		FieldInfo[] tmp_AllFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(YimoBossData), tmp_AllDataSplit[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		for(int inLineIndex=1; inLineIndex<tmp_AllDataSplit.Length; inLineIndex++)
		{
			YimoBossData tmp_Obj = new YimoBossData();
			SetField(ref tmp_Obj, tmp_AllFieldNames, tmp_AllFieldInfos, tmp_AllDataSplit[inLineIndex]);
			tmpList.Add(tmp_Obj);
		}

		// End Return Check
		return tmpList.ToArray();
	}

	/// <summary>
	/// The cell's position decides the field: 14 cases cover indexes 0 to 13, and any further cell
	/// logs a count mismatch through the default case. The string cases index iFieldInfos by the
	/// same position, so it must follow the header order for the attribute lookup to reach the
	/// right field.
	/// </summary>
	private static void SetField(ref YimoBossData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] tmp_PerFieldsOfLine = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		for(int cellIndex=0; cellIndex<tmp_PerFieldsOfLine.Length; cellIndex++)
		{
			switch(cellIndex)
			{
				case 0:
					try
					{
						ref_obj.bossID = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoBossData , field：bossID , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 1:
					try
					{
						// The raw text is stored first, so in zhtw, or when no language attribute
						// applies, the field keeps the cell text exactly.
						ref_obj.bossName = tmp_PerFieldsOfLine[cellIndex];
							// 判斷生成檔案s如果為ZHTW，不做多語系檢查
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
						}
						else
						{
							// Runs only for languages other than zhtw, and checks each attribute
							// on the field at this column. bossName carries
							// LanguageCheckAttribute, so its text is converted. The other string
							// columns in this class carry no attributes and keep their raw text.
							foreach(System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[cellIndex]) )
							{
									// A cell of null in any letter case, or -1, counts as empty
									// and skips the conversion, leaving the raw text. For example,
									// a bossName cell of Null stays Null and is not looked up.
									if (tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("NULL") || tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("-1")) continue;

									// The test is on the exact attribute type, so only
									// LanguageCheckAttribute itself triggers the conversion. The
									// value returned by ConvertToTargetLanguage replaces the raw
									// text.
									if(attr.GetType() == typeof(LanguageCheckAttribute))
								{
										ref_obj.bossName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmp_PerFieldsOfLine[cellIndex]);
								}
							}
						}
					}
					catch(System.Exception e)
					{
						// Exceptions from GetCustomAttributes or from the conversion also land
						// here. The raw text stored before them is kept.
						UnityEngine.Debug.LogErrorFormat("excel：YimoBossData , field：bossName , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 2:
					try
					{
						ref_obj.type = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoBossData , field：type , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 3:
					try
					{
						// model, uiPartRootStr, sceneName, uiRTCamera, startDate, endDate and url
						// follow the same string path as bossName. These fields have no attribute,
						// so the loop finds nothing to convert and each keeps its cell text
						// unchanged.
						ref_obj.model = tmp_PerFieldsOfLine[cellIndex];
							// 判斷生成檔案s如果為ZHTW，不做多語系檢查
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
						}
						else
						{
							foreach(System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[cellIndex]) )
							{
									if (tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("NULL") || tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("-1")) continue;

									if(attr.GetType() == typeof(LanguageCheckAttribute))
								{
										ref_obj.model = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmp_PerFieldsOfLine[cellIndex]);
								}
							}
						}
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoBossData , field：model , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 4:
					try
					{
						ref_obj.partGroup = null;
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoBossData , field：partGroup , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 5:
					try
					{
						ref_obj.uiPartRootStr = tmp_PerFieldsOfLine[cellIndex];
							// 判斷生成檔案s如果為ZHTW，不做多語系檢查
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
						}
						else
						{
							foreach(System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[cellIndex]) )
							{
									if (tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("NULL") || tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("-1")) continue;

									if(attr.GetType() == typeof(LanguageCheckAttribute))
								{
										ref_obj.uiPartRootStr = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmp_PerFieldsOfLine[cellIndex]);
								}
							}
						}
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoBossData , field：uiPartRootStr , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 6:
					try
					{
						ref_obj.sceneName = tmp_PerFieldsOfLine[cellIndex];
							// 判斷生成檔案s如果為ZHTW，不做多語系檢查
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
						}
						else
						{
							foreach(System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[cellIndex]) )
							{
									if (tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("NULL") || tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("-1")) continue;

									if(attr.GetType() == typeof(LanguageCheckAttribute))
								{
										ref_obj.sceneName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmp_PerFieldsOfLine[cellIndex]);
								}
							}
						}
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoBossData , field：sceneName , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 7:
					try
					{
						ref_obj.uiRTCamera = tmp_PerFieldsOfLine[cellIndex];
							// 判斷生成檔案s如果為ZHTW，不做多語系檢查
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
						}
						else
						{
							foreach(System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[cellIndex]) )
							{
									if (tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("NULL") || tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("-1")) continue;

									if(attr.GetType() == typeof(LanguageCheckAttribute))
								{
										ref_obj.uiRTCamera = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmp_PerFieldsOfLine[cellIndex]);
								}
							}
						}
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoBossData , field：uiRTCamera , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 8:
					try
					{
						// Dates are stored as plain text and are not parsed here, so a malformed
						// date is not caught at load time.
						ref_obj.startDate = tmp_PerFieldsOfLine[cellIndex];
							// 判斷生成檔案s如果為ZHTW，不做多語系檢查
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
						}
						else
						{
							foreach(System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[cellIndex]) )
							{
									if (tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("NULL") || tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("-1")) continue;

									if(attr.GetType() == typeof(LanguageCheckAttribute))
								{
										ref_obj.startDate = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmp_PerFieldsOfLine[cellIndex]);
								}
							}
						}
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoBossData , field：startDate , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 9:
					try
					{
						ref_obj.endDate = tmp_PerFieldsOfLine[cellIndex];
							// 判斷生成檔案s如果為ZHTW，不做多語系檢查
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
						}
						else
						{
							foreach(System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[cellIndex]) )
							{
									if (tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("NULL") || tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("-1")) continue;

									if(attr.GetType() == typeof(LanguageCheckAttribute))
								{
										ref_obj.endDate = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmp_PerFieldsOfLine[cellIndex]);
								}
							}
						}
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoBossData , field：endDate , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 10:
					try
					{
						// chance and hideBOSSID are integers. A cell that does not parse,
						// including an empty one, logs an error and leaves the field at 0.
						ref_obj.chance = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoBossData , field：chance , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 11:
					try
					{
						ref_obj.hideBOSSID = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoBossData , field：hideBOSSID , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 12:
					try
					{
						// url goes through the same language step as the other strings. A cell
						// reading -1 is stored as the text -1, not as an empty value.
						ref_obj.url = tmp_PerFieldsOfLine[cellIndex];
							// 判斷生成檔案s如果為ZHTW，不做多語系檢查
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
						}
						else
						{
							foreach(System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[cellIndex]) )
							{
									if (tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("NULL") || tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("-1")) continue;

									if(attr.GetType() == typeof(LanguageCheckAttribute))
								{
										ref_obj.url = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmp_PerFieldsOfLine[cellIndex]);
								}
							}
						}
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoBossData , field：url , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 13:
					try
					{
						ref_obj.dailyRewardGroup = null;
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoBossData , field：dailyRewardGroup , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;
			

				default:
					// Logged once per extra cell, so a row with two surplus cells gives two
					// identical messages. The text of the extra cells is not stored.
					UnityEngine.Debug.LogError("資料數量與欄位數量不符");
				break;
			}

		}

	}
}
