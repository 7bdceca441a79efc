/*
 * Reads a settings text table into YimoDailyRewardData records, one per line after the header line
 * of field names; the header is checked against the class's fields first. SetField assigns cells
 * by position: integers through int.Parse, and the camera column as text, with the same language
 * step used for string columns. A bad cell logs an error naming the field and its text, and the
 * field keeps its default.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class YimoDailyRewardData
{
	public int dailyRewardID;	//ID
	public int killCount;	//撃牛數
	public OtherRewardData killReward;	//撃牛獎勵
	/// <summary>
	/// This attribute is not LanguageCheckAttribute, so SetField's exact type test never converts
	/// battleRoomInCamera, and it keeps its cell text.
	/// </summary>
	[AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string battleRoomInCamera;	//戰鬥場景Camera
	public int dailyRewardGroup;	//KILL獎勵數值分組(可操作讀取的部分)

	public YimoDailyRewardData()
	{
		
	}

	
	/// <summary>
	/// The header is required: with no lines, reading index 0 throws before any row is parsed.
	/// </summary>
	public static YimoDailyRewardData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<YimoDailyRewardData> tmpList = new List<YimoDailyRewardData>();
		
		string[] tmp_AllDataSplit = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] tmp_AllFieldNames = tmp_AllDataSplit[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// 獲取 YimoDailyRewardData 所有的欄位型別，並且檢查是不是有在 YimoDailyRewardData 內找到同名的欄位，若沒有則噴錯，同名則會回傳對應的欄位型別
		FieldInfo[] tmp_AllFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(YimoDailyRewardData), tmp_AllDataSplit[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		for(int inLineIndex=1; inLineIndex<tmp_AllDataSplit.Length; inLineIndex++)
		{
			YimoDailyRewardData tmp_Obj = new YimoDailyRewardData();
			SetField(ref tmp_Obj, tmp_AllFieldNames, tmp_AllFieldInfos, tmp_AllDataSplit[inLineIndex]);
			tmpList.Add(tmp_Obj);
		}

		// End Return Check
		return tmpList.ToArray();
	}

	private static void SetField(ref YimoDailyRewardData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] tmp_PerFieldsOfLine = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		// Loops over the cells actually present. For example, a row of four cells sets the first
		// four fields and leaves dailyRewardGroup at 0, while a row of six logs one count mismatch
		// for the sixth cell.
		for(int cellIndex=0; cellIndex<tmp_PerFieldsOfLine.Length; cellIndex++)
		{
			switch(cellIndex)
			{
				case 0:
					try
					{
						ref_obj.dailyRewardID = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoDailyRewardData , field：dailyRewardID , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 1:
					try
					{
						ref_obj.killCount = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoDailyRewardData , field：killCount , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 2:
					try
					{
						ref_obj.killReward = null;
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoDailyRewardData , field：killReward , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 3:
					try
					{
						ref_obj.battleRoomInCamera = tmp_PerFieldsOfLine[cellIndex];
							// 判斷生成檔案s如果為ZHTW，不做多語系檢查
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
						}
						else
						{
							// Skipped when the current language code is zhtw. Otherwise each
							// attribute of the field at this column is visited, and only an exact
							// LanguageCheckAttribute would replace the text; this field does not
							// have one.
							foreach(System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[cellIndex]) )
							{
									if (tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("NULL") || tmp_PerFieldsOfLine[cellIndex].ToUpper().Equals("-1")) continue;

									if(attr.GetType() == typeof(LanguageCheckAttribute))
								{
										ref_obj.battleRoomInCamera = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tmp_PerFieldsOfLine[cellIndex]);
								}
							}
						}
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoDailyRewardData , field：battleRoomInCamera , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 4:
					try
					{
						// This dailyRewardGroup is an integer column read with int.Parse. An empty
						// or non-numeric cell leaves it at 0.
						ref_obj.dailyRewardGroup = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoDailyRewardData , field：dailyRewardGroup , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;
			

				default:
					UnityEngine.Debug.LogError("資料數量與欄位數量不符");
				break;
			}

		}

	}
}
