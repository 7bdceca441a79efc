/*
 * Loads dialog sentence rows from delimited settings text, one object per line after the header.
 * SetField fills enumName from cell 0 and text from cell 1. Both cells are first copied raw.
 * Outside the zhtw language, a cell whose field carries LanguageCheckAttribute and is not a NULL
 * or -1 marker is replaced by its ConvertToTargetLanguage result, which applies to text but not to
 * enumName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using P31RestKit;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameTextDialogSentence
{
	/// <summary>
	/// enumName has no LanguageCheck attribute, so it stays the raw key text in every language.
	/// </summary>
	public string enumName;
	[LanguageCheck (LanguageCheckAttribute.LanguageType._language)]
	public string text;

	public GameTextDialogSentence ()
	{

	}
	
	public static GameTextDialogSentence[] InstantiateObjBySwitchCaseEnumAll (string iAllDataText)
	{
		List<GameTextDialogSentence> resultList = new List<GameTextDialogSentence> ();
		string[] allLines = SettingsTextParser.ParseToLines (iAllDataText).ToArray ();
		string[] fieldNames = allLines [0].Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ());
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings (typeof(GameTextDialogSentence), allLines [0].Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ()));
		for (int i = 1; i<allLines.Length; ++i) {
			GameTextDialogSentence tmp_obj = new GameTextDialogSentence ();
			SetField (ref tmp_obj, fieldNames, fieldInfos, allLines [i]);
			resultList.Add (tmp_obj);
		}
		return resultList.ToArray ();
	}
	
	
	private static void SetField (ref GameTextDialogSentence ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		// Each character of the splitter string separates cells. A sentence containing any of
		// those characters is cut into extra cells.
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
					Debug.LogErrorFormat ("excel：GameTextDialogSentence , field：enumName , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 1:
				try {
					// Example: with a language other than zhtw, a cell reading abc becomes
					// ConvertToTargetLanguage("abc"). A cell reading null stays null because the
					// upper-cased check matches NULL.
					ref_obj.text = tokens [i];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
					} else {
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
					Debug.LogErrorFormat ("excel：GameTextDialogSentence , field：text , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			default:
				// A third cell is unexpected and logs a count mismatch; by then enumName and text
				// are already set.
				Debug.LogError ("資料數量與欄位數量不符");
				break;
			}
		}
	}
	
}
