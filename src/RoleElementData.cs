/*
 * Builds an array of RoleElementData from .settings text, one object per line after the header.
 * The header line is resolved to FieldInfo entries through Utility. Each data line then goes to
 * SetField, which fills sixteen fields by column position: an id, a signed byte type, a name, an
 * asset id, and six attack and six defence integers. Each parse error is logged for its column and
 * leaves that field at its default. Of these fields, only elementName is declared with the
 * LanguageCheckAttribute that SetField looks for before converting text through LanguageModule
 * outside zhtw.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;	//用 FieldInfo 
using System.Linq;			//用., .ToList(), .ToArray();

public class RoleElementData
{
	//欄位訂義，請和.settings形式兩相對應
	public int elementID;
	public sbyte elementType;
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string elementName;
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string elementAssetId;
	public int windAtk_per;
	public int earthAtk_per;
	public int waterAtk_per;
	public int fireAtk_per;
	public int lightAtk_per;
	public int darkAtk_per;
	public int windDef_per;
	public int earthDef_per;
	public int waterDef_per;
	public int fireDef_per;
	public int lightDef_per;
	public int darkDef_per;

	public RoleElementData() {
	}

	/// <summary>
	/// 唯一的主建構函數
	/// 依給定資料一次生成全部實體.
	/// 回傳資料陣列.
	/// 用 .settings檔的方式資料
	/// </summary>
	/// <param name="iAllDataText">.settings</param>
	public static RoleElementData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText) {
		List<RoleElementData> output_dataList = new List<RoleElementData>();

		// An empty text leaves no header line, and lines[0] below throws IndexOutOfRangeException.
		string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] settingsFieldNames = lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// Header names are resolved once and reused for every row, and SetField reads iFieldInfos
		// at the same index as the column it is filling.
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleElementData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		for (int i = 1; i < lines.Length; i++) {
			RoleElementData roleElementData = new RoleElementData();
			SetField(ref roleElementData, settingsFieldNames, fieldInfos, lines[i]);
			output_dataList.Add(roleElementData);
		}
		return output_dataList.ToArray();
	}
	static void SetField(ref RoleElementData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine) {
		// ToCharArray turns the splitter symbol into a set of separators, so any one of its
		// characters ends a column, and two separators in a row produce an empty column.
		string[] settings1stFields = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < settings1stFields.Length; i++) {
			// The switch ties each column index to a field, so reordering columns in the .settings
			// file without reordering these cases puts values in the wrong fields.
			switch (i) {
			case 0:
				try {
					// An int.Parse failure, for instance on an empty column, is caught and logged
					// with the raw value, and elementID then stays 0.
					ref_obj.elementID = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：elementID , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 1:
				try {
					// sbyte accepts only -128 to 127, so a value such as 200 raises
					// OverflowException, which is logged and leaves elementType at 0.
					ref_obj.elementType = sbyte.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：elementType , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 2:
				try {
					// Assigned before conversion so that a failing conversion still leaves the
					// untranslated name in place.
					ref_obj.elementName = settings1stFields[i];
					// Under zhtw the raw name is kept; otherwise it is replaced by
					// ConvertToTargetLanguage, unless it reads NULL or -1 in any letter case.
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
						//這邊不改
					}
					else {
						foreach (System.Attribute attr in iFieldInfos[i].GetCustomAttributes(true)) {
							if (settings1stFields[i].ToUpper().Equals("NULL") || settings1stFields[i].ToUpper().Equals("-1")) {
								continue;
							}
							// Compared with ==, so only an attribute whose exact type is
							// LanguageCheckAttribute triggers conversion, and subclasses are
							// ignored.
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								ref_obj.elementName = LanguageModule.Ins.ConvertToTargetLanguage(settings1stFields[i]);
							}
						}
					}
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：elementName , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
					
				}
				break;		
			case 3:
				try {
					// elementAssetId is declared with AssetIDCheck, not LanguageCheck, so when
					// iFieldInfos[3] is this field the raw id is kept in every language.
					ref_obj.elementAssetId = settings1stFields[i];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
						//這邊不改
					}
					else {
						foreach (System.Attribute attr in iFieldInfos[i].GetCustomAttributes(true)) {
							if (settings1stFields[i].ToUpper().Equals("NULL") || settings1stFields[i].ToUpper().Equals("-1")) {
								continue;
							}
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								ref_obj.elementAssetId = LanguageModule.Ins.ConvertToTargetLanguage(settings1stFields[i]);
							}
						}
					}
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：elementAssetId , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
					
				}
				break;		
			case 4:
				try {
					// Columns 4 to 9 fill the attack integers in the order wind, earth, water,
					// fire, light, dark, and each parse failure leaves only that field at 0.
					ref_obj.windAtk_per = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：windAtk_per , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 5:
				try {
					ref_obj.earthAtk_per = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：earthAtk_per , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 6:
				try {
					ref_obj.waterAtk_per = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：waterAtk_per , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 7:
				try {
					ref_obj.fireAtk_per = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：fireAtk_per , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 8:
				try {
					ref_obj.lightAtk_per = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：lightAtk_per , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 9:
				try {
					ref_obj.darkAtk_per = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：darkAtk_per , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 10:
				try {
					// Columns 10 to 15 repeat the same element order for the defence integers.
					ref_obj.windDef_per = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：windDef_per , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 11:
				try {
					ref_obj.earthDef_per = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：earthDef_per , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 12:
				try {
					ref_obj.waterDef_per = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：waterDef_per , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 13:
				try {
					ref_obj.fireDef_per = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：fireDef_per , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 14:
				try {
					ref_obj.lightDef_per = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：lightDef_per , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;		
			case 15:
				try {
					ref_obj.darkDef_per = int.Parse(settings1stFields[i]);
				} catch (System.Exception e) {
					Debug.LogErrorFormat("excel：RoleElementData , field：darkDef_per , value = {0} , Error：{1}", settings1stFields[i].ToString(), e.ToString());
				}
				break;
			default:
				// Reached once for each column beyond the sixteenth, so an 18-column line fills
				// every field and logs this message twice. A line shorter than sixteen columns
				// logs nothing and leaves the missing fields at 0 or null.
				Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}
}
