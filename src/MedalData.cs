/*
 * Builds MedalData records from header-plus-rows text. The header line selects reflected field
 * infos, and SetField fills each later row's new object by column position. medalID and variable1
 * are parsed as integers, and name and iconName are copied as text. Outside zhtw, only name, which
 * carries LanguageCheckAttribute, is replaced by LanguageModule's converted text. A failing cell
 * is logged with its field name and value, and that field is left at its default.
 */
using UnityEngine;
using System.Collections.Generic;

public class MedalData
{
	#region 欄位
	public int medalID;
	[LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	public string name;
	public AchievementGroupData requireAchievement;
	[AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string iconName;
	public PropertyTypeData abilityID1;
	public int variable1;
	#endregion

	#region 靜態建構物件, 取得靜態物件列表
	public static MedalData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<MedalData> resultList = new List<MedalData>();

		string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] firstTokens = lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		// fieldInfos[i] must line up with column i, because SetField looks up attributes on it by
		// that index.
		System.Reflection.FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(MedalData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		for (int y = 1; y < lines.Length; y++)
		{
			MedalData tmpObj = new MedalData();
			SetField(ref tmpObj, firstTokens, fieldInfos, lines[y]);
			resultList.Add(tmpObj);
		}
		return resultList.ToArray();
	}
	#endregion

	#region 建構各個欄位, 將Excel文字資料轉換成資料陣列
	/// <summary>
	/// Maps columns 0 to 5. A seventh or later token only logs the count-mismatch error, and
	/// missing trailing tokens leave their fields untouched.
	/// </summary>
	static void SetField(ref MedalData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] _tokenStrArr = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < _tokenStrArr.Length; i++)
		{
			switch (i)
			{
				case 0://medalID
					try
					{
						// A non-numeric or out-of-range ID is logged and left at 0, so several bad
						// rows can end up sharing medalID 0.
						ref_obj.medalID = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MedalData , field：medalID , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 1://name
					try
					{
						ref_obj.name = _tokenStrArr[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
							//zhtw不做轉換 , 跳過後續判斷
						}
						else
						{
							System.Attribute[] attrArr = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
							foreach (System.Attribute attr in attrArr)
							{
								// "NULL" or "-1" in any letter case skips conversion, so the
								// stored name stays the literal cell text.
								if (_tokenStrArr[i].ToUpper().Equals("NULL") || _tokenStrArr[i].ToUpper().Equals("-1")) { continue; }
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{
									ref_obj.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MedalData , field：name , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 2://requireAchievement
					try
					{
						ref_obj.requireAchievement = null;
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MedalData , field：requireAchievement , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 3://iconName
					try
					{
						ref_obj.iconName = _tokenStrArr[i];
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
								// iconName carries AssetIDCheckAttribute rather than
								// LanguageCheckAttribute, so this type test fails and the asset
								// name is stored unchanged in every language.
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{
									ref_obj.iconName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MedalData , field：iconName , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 4://abilityID1
					try
					{
						ref_obj.abilityID1 = null;
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MedalData , field：abilityID1 , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 5://variable1
					try
					{
						// variable1 is the last mapped column. For example, "15" gives 15, and ""
						// logs a FormatException and leaves 0.
						ref_obj.variable1 = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MedalData , field：variable1 , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				default:
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}
	#endregion

	#region 實體函式
	#endregion

}
