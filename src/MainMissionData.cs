using UnityEngine;
using System.Collections.Generic;

public class MainMissionData
{
	#region 欄位
	public int mainMisID;
	[LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	public string misTitle;
	[LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	public string misDescription;
	public int mainMisSorting;
	public MainMissionData nextMainMis;
	public string actionID;
	public string actionTarget;
	public int count;
	public List<OtherRewardData> reward;
	#endregion

	#region 靜態建構物件, 取得靜態物件列表
	/// <summary>
	/// Returns one object per data line, in the same order as the text. Header-only text gives an
	/// empty array. Text that yields no lines at all makes lines[0] throw before any row is read.
	/// </summary>
	public static MainMissionData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<MainMissionData> resultList = new List<MainMissionData>();

		string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		// Split treats every character of the splitter setting as a separate delimiter, so a
		// two-character setting splits on either character.
		string[] firstTokens = lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		// SetField reads this array by column index, so fieldInfos[i] must describe header column
		// i for attribute lookups to hit the right field.
		System.Reflection.FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(MainMissionData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		for (int y = 1; y < lines.Length; y++)
		{
			MainMissionData tmpObj = new MainMissionData();
			SetField(ref tmpObj, firstTokens, fieldInfos, lines[y]);
			resultList.Add(tmpObj);
		}
		return resultList.ToArray();
	}
	#endregion

	#region 建構各個欄位, 將Excel文字資料轉換成資料陣列
	/// <summary>
	/// Assigns one row's tokens to ref_obj by position. A row with fewer than nine tokens leaves
	/// the trailing fields at their defaults without any log. Each token past index 8 falls to the
	/// default case and logs once.
	/// </summary>
	static void SetField(ref MainMissionData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] _tokenStrArr = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < _tokenStrArr.Length; i++)
		{
			switch (i)
			{
				case 0://mainMisID
					try
					{
						// "12a" or an empty token throws FormatException, and "3000000000" throws
						// OverflowException. Both are caught below, and mainMisID stays 0.
						ref_obj.mainMisID = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MainMissionData , field：mainMisID , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 1://misTitle
					try
					{
						ref_obj.misTitle = _tokenStrArr[i];
						// Under zhtw the raw cell text is kept. Every other language goes through
						// the attribute check below, and this property is re-read for every text
						// cell.
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
							//zhtw不做轉換 , 跳過後續判斷
						}
						else
						{
							// If fieldInfos is shorter than the row, this index throws, and the
							// catch logs it. misTitle has already been set to the raw token at
							// that point.
							System.Attribute[] attrArr = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
							foreach (System.Attribute attr in attrArr)
							{
								// The check is case-insensitive through ToUpper, so "null", "Null"
								// and "-1" keep the raw text instead of being converted. Because
								// it sits inside the loop, it is skipped entirely for a field with
								// no attributes.
								if (_tokenStrArr[i].ToUpper().Equals("NULL") || _tokenStrArr[i].ToUpper().Equals("-1")) { continue; }
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{
									// misTitle is declared with LanguageCheckAttribute, so outside
									// zhtw the converted text replaces the raw token.
									ref_obj.misTitle = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MainMissionData , field：misTitle , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 2://misDescription
					try
					{
						ref_obj.misDescription = _tokenStrArr[i];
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
									ref_obj.misDescription = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MainMissionData , field：misDescription , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 3://mainMisSorting
					try
					{
						ref_obj.mainMisSorting = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MainMissionData , field：mainMisSorting , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 4://nextMainMis
					try
					{
						ref_obj.nextMainMis = null;
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MainMissionData , field：nextMainMis , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 5://actionID
					try
					{
						ref_obj.actionID = _tokenStrArr[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
							//zhtw不做轉換 , 跳過後續判斷
						}
						else
						{
							// If iFieldInfos[5] is actionID, which declares no attributes, the
							// array is empty and the raw token stays stored. actionTarget behaves
							// the same way.
							System.Attribute[] attrArr = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
							foreach (System.Attribute attr in attrArr)
							{
								if (_tokenStrArr[i].ToUpper().Equals("NULL") || _tokenStrArr[i].ToUpper().Equals("-1")) { continue; }
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{
									ref_obj.actionID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MainMissionData , field：actionID , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 6://actionTarget
					try
					{
						ref_obj.actionTarget = _tokenStrArr[i];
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
									ref_obj.actionTarget = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MainMissionData , field：actionTarget , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 7://count
					try
					{
						// count follows the same parse rule: " 7" parses to 7 because int.Parse
						// allows surrounding whitespace, while "7.0" fails and leaves 0.
						ref_obj.count = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MainMissionData , field：count , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 8://reward
					try
					{
						ref_obj.reward = null;
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：MainMissionData , field：reward , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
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

	private UnifyMission m_unifyMission = null;
	public UnifyMission UnifyMission
	{
		get
		{
			// The first read creates the UnifyMission and later reads return the same cached one,
			// so all callers share it for this mission.
			if (m_unifyMission == null)
			{
				m_unifyMission = new UnifyMission(this);
			}
			return m_unifyMission;
		}
	}

	#endregion

}
