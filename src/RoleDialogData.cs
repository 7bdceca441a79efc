/*
 * Turns the text of a .settings table into an array of RoleDialogData, one object per line after
 * the header. The first line is split into field names and resolved to FieldInfo entries through
 * Utility. Each later line then goes to SetField, which writes each column into a field chosen by
 * its position and logs bad values instead of throwing. When the current language is not zhtw,
 * text whose field carries LanguageCheckAttribute is converted through LanguageModule.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;	//用 FieldInfo 
using System.Linq;			//用., .ToList(), .ToArray();

public class RoleDialogData
{
	//欄位訂義，請和.settings形式兩相對應
	public int roleDialogId;
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string roleDialogText;
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string roleAction;
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string roleVoive;

	public RoleDialogData() {
	}

	/// <summary>
	/// 唯一的主建構函數
	/// 依給定資料一次生成全部實體.
	/// 回傳資料陣列.
	/// 用 .settings檔的方式資料
	/// </summary>
	/// <param name="iAllDataText">.settings</param>
	public static RoleDialogData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText) {
		List<RoleDialogData> output_dataList = new List<RoleDialogData>();

		// At least one line, the header, is required: if ParseToLines yields none, lines[0] throws
		// here and nothing is returned.
		string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] settingsFieldNames = lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// SetField indexes this array by column position, so entry i must describe the field that
		// column i fills.
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleDialogData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		// Starts at 1 to skip the header, so a header-only text gives an empty array.
		for (int i = 1; i < lines.Length; i++) {
			RoleDialogData roleDialogData = new RoleDialogData();
			SetField(ref roleDialogData, settingsFieldNames, fieldInfos, lines[i]);
			output_dataList.Add(roleDialogData);
		}
		return output_dataList.ToArray();
	}
	static void SetField(ref RoleDialogData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine) {
		string[] settings1stFields = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < settings1stFields.Length; i++) {
			// Columns map to fields by position alone: 0 is roleDialogId, 1 roleDialogText, 2
			// roleAction and 3 roleVoive. A line with only two columns leaves roleAction and
			// roleVoive null.
			switch (i) {
			case 0:
				// A value that int.Parse rejects, such as an empty column or NULL, is logged and
				// leaves roleDialogId at 0, and the remaining columns are still read.
				try {
					ref_obj.roleDialogId = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleDialogData , field：roleDialogId , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 1:
				try {
					// The raw text is stored before any conversion, so if the conversion throws,
					// the catch logs it and the untranslated value stays. Values reading NULL or
					// -1 in any letter case are never converted.
					ref_obj.roleDialogText = settings1stFields[i];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
						//這邊不改
					}
					else {
						foreach (System.Attribute attr in iFieldInfos[i].GetCustomAttributes(true)) {
							if (settings1stFields[i].ToUpper().Equals("NULL") || settings1stFields[i].ToUpper().Equals("-1")) {
								continue;
							}
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								ref_obj.roleDialogText = LanguageModule.Ins.ConvertToTargetLanguage(settings1stFields[i]);
							}
						}
					}
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleDialogData , field：roleDialogText , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
					
				}
				break;		
			case 2:
				try {
					// roleAction is declared with AssetIDCheck, not LanguageCheck, so when
					// iFieldInfos[2] is this field the loop below converts nothing and the raw
					// value stays.
					ref_obj.roleAction = settings1stFields[i];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
						//這邊不改
					}
					else {
						foreach (System.Attribute attr in iFieldInfos[i].GetCustomAttributes(true)) {
							if (settings1stFields[i].ToUpper().Equals("NULL") || settings1stFields[i].ToUpper().Equals("-1")) {
								continue;
							}
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								ref_obj.roleAction = LanguageModule.Ins.ConvertToTargetLanguage(settings1stFields[i]);
							}
						}
					}
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleDialogData , field：roleAction , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
					
				}
				break;		
			case 3:
				try {
					ref_obj.roleVoive = settings1stFields[i];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
						//這邊不改
					}
					else {
						foreach (System.Attribute attr in iFieldInfos[i].GetCustomAttributes(true)) {
							if (settings1stFields[i].ToUpper().Equals("NULL") || settings1stFields[i].ToUpper().Equals("-1")) {
								continue;
							}
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								ref_obj.roleVoive = LanguageModule.Ins.ConvertToTargetLanguage(settings1stFields[i]);
							}
						}
					}
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleDialogData , field：roleVoive , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
					
				}
				break;
			default:
				// Runs once for each column past the fourth, so a five-column line fills all four
				// fields and logs one mismatch.
				Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}
}
