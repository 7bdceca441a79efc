/*
 * Reads a two-column .settings table into RoleExpData objects, one per line after the header, with
 * LV from column 0 and expSum from column 1. The header is resolved to FieldInfo entries through
 * Utility before rows are parsed, and each bad integer is logged and left at 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;	//用 FieldInfo 
using System.Linq;			//用., .ToList(), .ToArray();

public class RoleExpData
{
	//欄位訂義，請和.settings形式兩相對應
	public int LV;
	public int expSum;

	public RoleExpData() {
	}

	/// <summary>
	/// 唯一的主建構函數
	/// 依給定資料一次生成全部實體.
	/// 回傳資料陣列.
	/// 用 .settings檔的方式資料
	/// </summary>
	/// <param name="iAllDataText">.settings</param>
	public static RoleExpData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText) {
		List<RoleExpData> output_dataList = new List<RoleExpData>();

		string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] settingsFieldNames = lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleExpData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		// Index 1 skips the header, so a header-only table returns an empty array.
		for (int i = 1; i < lines.Length; i++) {
			RoleExpData roleExpData = new RoleExpData();
			SetField(ref roleExpData, settingsFieldNames, fieldInfos, lines[i]);
			output_dataList.Add(roleExpData);
		}
		return output_dataList.ToArray();
	}
	static void SetField(ref RoleExpData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine) {
		string[] settings1stFields = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// Columns are matched to fields by index, not by header name.
		for (int i = 0; i < settings1stFields.Length; i++) {
			switch (i) {
			case 0:
				try {
					ref_obj.LV = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleExpData , field：LV , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 1:
				try {
					ref_obj.expSum = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleExpData , field：expSum , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;
			// A third or later column logs the mismatch once per extra column, and a one-column
			// line leaves expSum at 0.
			default:
				Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}
}
