using UnityEngine;
using System.Collections.Generic;

public class NPCDialogData
{
	#region 欄位
	public int systemNPCDialogId;
	[AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string systemNPCModel;
	public int dialogType;
	[LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	public string dialogText;
	[AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string npcAction;
	#endregion

	#region 靜態建構物件, 取得靜態物件列表
	/// <summary>
	/// Produces one dialog object per line after the header, keeping the line order of the text.
	/// </summary>
	public static NPCDialogData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<NPCDialogData> resultList = new List<NPCDialogData>();

		string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] firstTokens = lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		// SetField reads attributes from fieldInfos[i] for column i, so the two must stay aligned.
		System.Reflection.FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(NPCDialogData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		for (int y = 1; y < lines.Length; y++)
		{
			NPCDialogData tmpObj = new NPCDialogData();
			SetField(ref tmpObj, firstTokens, fieldInfos, lines[y]);
			resultList.Add(tmpObj);
		}
		return resultList.ToArray();
	}
	#endregion

	#region 建構各個欄位, 將Excel文字資料轉換成資料陣列
	/// <summary>
	/// Five columns (0 to 4) are mapped, and extra tokens each log the mismatch error.
	/// </summary>
	static void SetField(ref NPCDialogData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] _tokenStrArr = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < _tokenStrArr.Length; i++)
		{
			switch (i)
			{
				case 0://systemNPCDialogId
					try
					{
						// A bad ID is logged and becomes 0, which is the same value as an ID of
						// "0".
						ref_obj.systemNPCDialogId = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：NPCDialogData , field：systemNPCDialogId , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 1://systemNPCModel
					try
					{
						ref_obj.systemNPCModel = _tokenStrArr[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
							//zhtw不做轉換 , 跳過後續判斷
						}
						else
						{
							// For systemNPCModel the array holds AssetIDCheckAttribute. The loop
							// runs once and checks the sentinel, but it never converts.
							System.Attribute[] attrArr = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
							foreach (System.Attribute attr in attrArr)
							{
								if (_tokenStrArr[i].ToUpper().Equals("NULL") || _tokenStrArr[i].ToUpper().Equals("-1")) { continue; }
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{
									ref_obj.systemNPCModel = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：NPCDialogData , field：systemNPCModel , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 2://dialogType
					try
					{
						// dialogType is kept as a plain integer. For example, "2" gives 2 and
						// "two" logs a FormatException and leaves 0.
						ref_obj.dialogType = int.Parse(_tokenStrArr[i]);
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：NPCDialogData , field：dialogType , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 3://dialogText
					try
					{
						ref_obj.dialogText = _tokenStrArr[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
							//zhtw不做轉換 , 跳過後續判斷
						}
						else
						{
							System.Attribute[] attrArr = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
							foreach (System.Attribute attr in attrArr)
							{
								// A dialogText of "-1" or "null" is stored literally rather than
								// being sent for conversion.
								if (_tokenStrArr[i].ToUpper().Equals("NULL") || _tokenStrArr[i].ToUpper().Equals("-1")) { continue; }
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{
									// This is the only text column in this class whose value can
									// change from the cell text, and only outside zhtw.
									ref_obj.dialogText = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：NPCDialogData , field：dialogText , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				case 4://npcAction
					try
					{
						ref_obj.npcAction = _tokenStrArr[i];
						if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
							//zhtw不做轉換 , 跳過後續判斷
						}
						else
						{
							// npcAction, like systemNPCModel, carries AssetIDCheckAttribute, so it
							// keeps the raw asset name in every language.
							System.Attribute[] attrArr = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
							foreach (System.Attribute attr in attrArr)
							{
								if (_tokenStrArr[i].ToUpper().Equals("NULL") || _tokenStrArr[i].ToUpper().Equals("-1")) { continue; }
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{
									ref_obj.npcAction = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_tokenStrArr[i]);
								}
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogErrorFormat("excel：NPCDialogData , field：npcAction , value = {0} , Error：{1}", _tokenStrArr[i].ToString(), ex.ToString());
					}
					break;
				default:
					// Reached for column 5 and beyond, and it logs once per extra token.
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}
	#endregion

	#region 實體函式
	#endregion

}
