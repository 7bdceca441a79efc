/*
 * Reads guide sentence rows, shaped like the dialog table. Each row after the header becomes an
 * object. enumName is copied raw from cell 0. text comes from cell 1 and is localized through
 * LanguageModule when the current language is not zhtw and the cell is not a NULL or -1 marker.
 * Each cell is wrapped in a try/catch that logs the error and moves on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using P31RestKit;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameTextGuideSentence
{
	public string enumName;
	[LanguageCheck (LanguageCheckAttribute.LanguageType._language)]
	public string text;

	public GameTextGuideSentence ()
	{

	}
	
	/// <summary>
	/// The header line must be present. Its split result feeds the field lookup that SetField
	/// indexes by column position.
	/// </summary>
	public static GameTextGuideSentence[] InstantiateObjBySwitchCaseEnumAll (string iAllDataText)
	{
		List<GameTextGuideSentence> resultList = new List<GameTextGuideSentence> ();
		string[] allLines = SettingsTextParser.ParseToLines (iAllDataText).ToArray ();
		string[] fieldNames = allLines [0].Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ());
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings (typeof(GameTextGuideSentence), allLines [0].Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ()));
		for (int i = 1; i<allLines.Length; ++i) {
			GameTextGuideSentence tmp_obj = new GameTextGuideSentence ();
			SetField (ref tmp_obj, fieldNames, fieldInfos, allLines [i]);
			resultList.Add (tmp_obj);
		}
		return resultList.ToArray ();
	}
	
	
	private static void SetField (ref GameTextGuideSentence ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] tokens = iTokenStrOneLine.Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ());
		for (int i = 0; i<tokens.Length; ++i) {
			switch (i) {
			case 0:
				try {
					ref_obj.enumName = tokens [i];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
					} else {
						foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) {
							if (tokens[i].ToUpper ().Equals ("NULL") || tokens[i].ToUpper ().Equals ("-1")) {
								continue;
							}
							if (attr.GetType () == typeof(LanguageCheckAttribute)) {
								ref_obj.enumName = LanguageModule.Ins.ConvertToTargetLanguage (tokens [i]);
							}
						}
					}
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：GameTextGuideSentence , field：enumName , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 1:
				try {
					ref_obj.text = tokens [i];
					// Under zhtw this raw copy is the final value. In other languages it is
					// overwritten only when the LanguageCheck attribute is found on
					// iFieldInfos[1].
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
					} else {
						// If fieldInfos has fewer than two entries, indexing throws; the catch
						// logs it and text keeps the raw cell.
						foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) {
							if (tokens[i].ToUpper ().Equals ("NULL") || tokens[i].ToUpper ().Equals ("-1")) {
								continue;
							}
							if (attr.GetType () == typeof(LanguageCheckAttribute)) {
								ref_obj.text = LanguageModule.Ins.ConvertToTargetLanguage (tokens [i]);
							}
						}
					}
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：GameTextGuideSentence , field：text , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			default:
				Debug.LogError ("資料數量與欄位數量不符");
				break;
			}
		}
	}
	
}
