/*
 * Loads ExperimentSectionData rows from delimited settings text, taking the header first and then
 * the rows. SetField maps 16 cells (indexes 0 to 15) onto fields by position. Numeric cells are
 * parsed as int or sbyte. Text cells are copied as they are and, when the current language is not
 * zhtw, passed through LanguageModule.Ins.ConvertToTargetLanguage if their field carries
 * LanguageCheckAttribute. Each cell has its own try/catch that logs the sheet name, field and raw
 * value, so one failed cell does not drop the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using P31RestKit;
using CodeStage.AntiCheat.ObscuredTypes;

public class ExperimentSectionData
{
	public int experimentSectionID;
	/// <summary>
	/// SetField looks for this attribute before converting. Among the text fields here only
	/// sectionName has it, so sectionName is the only one translated.
	/// </summary>
	[LanguageCheck (LanguageCheckAttribute.LanguageType._language)]
	public string sectionName;
	public int sectionGroup;
	public ExperimentSectionData next;
	public string mapAssetID;
	public string beforeMovieID;
	public string afterMovieID;
	public ExperimentLineupData lineupGroup;
	public ExperimentBuffData buffGroup;
	public sbyte enemyLV;
	public sbyte enemyStar;
	public sbyte enemyQuality;
	public List<StageRewardData> rewardID;
	public int chgToObjID;
	public string camera;
	/// <summary>
	/// bgm's AssetIDCheck attribute does not pass the LanguageCheckAttribute test in SetField, so
	/// bgm keeps the raw cell text.
	/// </summary>
	[AssetIDCheck (AssetIDCheckAttribute.AssetIDType._assetID)]
	public string bgm;

	public ExperimentSectionData ()
	{

	}
	
	/// <summary>
	/// Returns one object per line after the header. The header is read from allLines[0] with no
	/// length check, so at least one line must exist.
	/// </summary>
	public static ExperimentSectionData[] InstantiateObjBySwitchCaseEnumAll (string iAllDataText)
	{
		List<ExperimentSectionData> resultList = new List<ExperimentSectionData> ();
		string[] allLines = SettingsTextParser.ParseToLines (iAllDataText).ToArray ();
		string[] fieldNames = allLines [0].Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ());
		// SetField later indexes fieldInfos by column position, so its order is expected to follow
		// the header columns.
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings (typeof(ExperimentSectionData), allLines [0].Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ()));
		for (int i = 1; i<allLines.Length; ++i) {
			ExperimentSectionData tmp_obj = new ExperimentSectionData ();
			SetField (ref tmp_obj, fieldNames, fieldInfos, allLines [i]);
			resultList.Add (tmp_obj);
		}
		return resultList.ToArray ();
	}
	
	
	/// <summary>
	/// Cell index i picks both the switch case and iFieldInfos[i], so the sheet, the case order and
	/// fieldInfos must all line up by position.
	/// </summary>
	private static void SetField (ref ExperimentSectionData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] tokens = iTokenStrOneLine.Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ());
		for (int i = 0; i<tokens.Length; ++i) {
			switch (i) {
			case 0:
				try {
					ref_obj.experimentSectionID = int.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：experimentSectionID , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 1:
				try {
					// The raw text is stored first. If the attribute lookup or conversion below
					// throws, the catch logs it and sectionName keeps the untranslated cell.
					ref_obj.sectionName = tokens [i];
					// For zhtw the empty branch skips all conversion and the raw cell is kept.
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
					} else {
						// Loops over every attribute on the field. Conversion happens only for an
						// attribute whose exact type is LanguageCheckAttribute, so a derived
						// attribute type would not trigger it.
						foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) {
							// Cells reading NULL (in any case) or -1 are treated as markers and
							// left unconverted, so the field keeps that literal text.
							if (tokens[i].ToUpper ().Equals ("NULL") || tokens[i].ToUpper ().Equals ("-1")) {
								continue;
							}
							if (attr.GetType () == typeof(LanguageCheckAttribute)) {
								ref_obj.sectionName = LanguageModule.Ins.ConvertToTargetLanguage (tokens [i]);
							}
						}
					}
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：sectionName , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 2:
				try {
					ref_obj.sectionGroup = int.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：sectionGroup , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 3:
				try {
					 
					ref_obj.next = null;
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：next , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 4:
				try {
					// mapAssetID has no LanguageCheck attribute. Outside zhtw the loop runs but
					// never converts, and the field holds the raw cell.
					ref_obj.mapAssetID = tokens [i];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
					} else {
						foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) {
							if (tokens[i].ToUpper ().Equals ("NULL") || tokens[i].ToUpper ().Equals ("-1")) {
								continue;
							}
							if (attr.GetType () == typeof(LanguageCheckAttribute)) {
								ref_obj.mapAssetID = LanguageModule.Ins.ConvertToTargetLanguage (tokens [i]);
							}
						}
					}
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：mapAssetID , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 5:
				try {
					ref_obj.beforeMovieID = tokens [i];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
					} else {
						foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) {
							if (tokens[i].ToUpper ().Equals ("NULL") || tokens[i].ToUpper ().Equals ("-1")) {
								continue;
							}
							if (attr.GetType () == typeof(LanguageCheckAttribute)) {
								ref_obj.beforeMovieID = LanguageModule.Ins.ConvertToTargetLanguage (tokens [i]);
							}
						}
					}
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：beforeMovieID , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 6:
				try {
					ref_obj.afterMovieID = tokens [i];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
					} else {
						foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) {
							if (tokens[i].ToUpper ().Equals ("NULL") || tokens[i].ToUpper ().Equals ("-1")) {
								continue;
							}
							if (attr.GetType () == typeof(LanguageCheckAttribute)) {
								ref_obj.afterMovieID = LanguageModule.Ins.ConvertToTargetLanguage (tokens [i]);
							}
						}
					}
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：afterMovieID , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 7:
				try {
					 
					ref_obj.lineupGroup = null;
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：lineupGroup , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 8:
				try {
					 
					ref_obj.buffGroup = null;
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：buffGroup , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 9:
				try {
					// sbyte accepts -128 to 127. A cell of 200 throws an OverflowException, which
					// is logged, and enemyLV stays 0.
					ref_obj.enemyLV = sbyte.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：enemyLV , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 10:
				try {
					ref_obj.enemyStar = sbyte.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：enemyStar , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 11:
				try {
					ref_obj.enemyQuality = sbyte.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：enemyQuality , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 12:
				try {
					 
					ref_obj.rewardID = null;
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：rewardID , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 13:
				try {
					// chgToObjID is a plain int column; an unparsable value is logged and the
					// field stays 0.
					ref_obj.chgToObjID = int.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：chgToObjID , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 14:
				try {
					// Follows the same copy-then-maybe-convert steps as sectionName. camera has no
					// LanguageCheck attribute, so it keeps the raw text.
					ref_obj.camera = tokens [i];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
					} else {
						foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) {
							if (tokens[i].ToUpper ().Equals ("NULL") || tokens[i].ToUpper ().Equals ("-1")) {
								continue;
							}
							if (attr.GetType () == typeof(LanguageCheckAttribute)) {
								ref_obj.camera = LanguageModule.Ins.ConvertToTargetLanguage (tokens [i]);
							}
						}
					}
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：camera , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 15:
				try {
					ref_obj.bgm = tokens [i];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
					} else {
						foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) {
							if (tokens[i].ToUpper ().Equals ("NULL") || tokens[i].ToUpper ().Equals ("-1")) {
								continue;
							}
							if (attr.GetType () == typeof(LanguageCheckAttribute)) {
								ref_obj.bgm = LanguageModule.Ins.ConvertToTargetLanguage (tokens [i]);
							}
						}
					}
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentSectionData , field：bgm , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			default:
				// Reached for a 17th or later cell. Each extra cell logs one count-mismatch error,
				// and the 16 known fields are still filled.
				Debug.LogError ("資料數量與欄位數量不符");
				break;
			}
		}
	}
	
}
