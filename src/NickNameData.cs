/*
 * Reads a two-column table of integer keys and text into NickNameData objects, one per line after
 * the header. The text column is converted through LanguageModule when the current language is not
 * zhtw, because the text field carries LanguageCheckAttribute. A bad key or text cell is logged
 * and that field is left at its default.
 */
using UnityEngine;
using System.Collections.Generic;

public class NickNameData
{
	#region 欄位
	public int key;
	[LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	public string text;
	#endregion

	#region 靜態建構物件, 取得靜態物件列表
	/// <summary>
	/// Header-only input gives an empty array. Otherwise the elements keep the order of the data
	/// lines.
	/// </summary>
	public static NickNameData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<NickNameData> resultList = new List<NickNameData>();

		string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] firstTokens = lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		System.Reflection.FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(NickNameData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		for (int y = 1; y < lines.Length; y++)
		{
			NickNameData tmpObj = new NickNameData();
			SetField(ref tmpObj, firstTokens, fieldInfos, lines[y]);
			resultList.Add(tmpObj);
		}
		return resultList.ToArray();
	}
	#endregion

	#region 建構各個欄位, 將Excel文字資料轉換成資料陣列
	/// <summary>
	/// Only columns 0 and 1 are mapped, so a row of three tokens logs the mismatch error once.
	/// </summary>
	static void SetField(ref NickNameData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] _tokenStrArr = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < _tokenStrArr.Length; i++)
		{
			switch (i)
			{
				case 0://key
					try
					{
						// A non-numeric key is logged and stays 0, so duplicate 0 keys can appear.
						ref_obj.key = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：NickNameData , field：key , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 1://text
					try
					{
						ref_obj.text = _tokenStrArr[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
							//zhtw不做轉換 , 跳過後續判斷
						}
						else
						{
							System.Attribute[] attrArr = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
							foreach (System.Attribute attr in attrArr)
							{
								// "NULL" or "-1", in any case, keeps the raw text unconverted.
								if (_tokenStrArr[i].ToUpper().Equals("NULL") || _tokenStrArr[i].ToUpper().Equals("-1")) { continue; }
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{
									ref_obj.text = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：NickNameData , field：text , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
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
