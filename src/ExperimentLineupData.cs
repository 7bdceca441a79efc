/*
 * Builds ExperimentLineupData rows from delimited settings text. InstantiateObjBySwitchCaseEnumAll
 * splits the text into lines, reads the first line as the header and hands each later line to
 * SetField. SetField fills one new object per row, choosing the field by column position. Each
 * cell is parsed inside its own try/catch, so a bad cell is logged and leaves its field at the
 * default, and the row is still kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using P31RestKit;
using CodeStage.AntiCheat.ObscuredTypes;

public class ExperimentLineupData
{
	public int experimentLineupID;
	public EnemyLineupData enemyLineupID;
	public EnemyLineupTypeData lineupType;
	public int lineupGroup;
	public int enemy1PowerCoef;
	public int enemy2PowerCoef;
	public int enemy3PowerCoef;
	public int enemy4PowerCoef;
	public int enemy5PowerCoef;

	public ExperimentLineupData ()
	{

	}
	
	/// <summary>
	/// The header line must exist: with no lines, allLines[0] throws. A header with N data lines
	/// returns N objects in line order, and a header-only text returns an empty array.
	/// </summary>
	public static ExperimentLineupData[] InstantiateObjBySwitchCaseEnumAll (string iAllDataText)
	{
		List<ExperimentLineupData> resultList = new List<ExperimentLineupData> ();
		string[] allLines = SettingsTextParser.ParseToLines (iAllDataText).ToArray ();
		// Split takes the splitter string as a character array, so each character in it separates
		// cells on its own.
		string[] fieldNames = allLines [0].Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ());
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings (typeof(ExperimentLineupData), allLines [0].Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ()));
		for (int i = 1; i<allLines.Length; ++i) {
			ExperimentLineupData tmp_obj = new ExperimentLineupData ();
			SetField (ref tmp_obj, fieldNames, fieldInfos, allLines [i]);
			resultList.Add (tmp_obj);
		}
		return resultList.ToArray ();
	}
	
	
	/// <summary>
	/// Columns are mapped by index through the switch, not by header name, so the sheet's column
	/// order must match the case order. A row with fewer cells leaves the later fields at 0 or null
	/// and logs nothing.
	/// </summary>
	private static void SetField (ref ExperimentLineupData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] tokens = iTokenStrOneLine.Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ());
		for (int i = 0; i<tokens.Length; ++i) {
			switch (i) {
			case 0:
				try {
					// int.Parse rejects an empty cell, such as one between two splitters in a row,
					// with a FormatException. The catch logs it and experimentLineupID stays 0.
					ref_obj.experimentLineupID = int.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentLineupData , field：experimentLineupID , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 1:
				try {
					 
					ref_obj.enemyLineupID = null;
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentLineupData , field：enemyLineupID , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 2:
				try {
					 
					ref_obj.lineupType = null;
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentLineupData , field：lineupType , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 3:
				try {
					ref_obj.lineupGroup = int.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentLineupData , field：lineupGroup , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 4:
				try {
					// Example: a row whose cells at indexes 4 to 8 read 100, 90, 80, 70 and 60
					// gives enemy1PowerCoef 100 through enemy5PowerCoef 60.
					ref_obj.enemy1PowerCoef = int.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentLineupData , field：enemy1PowerCoef , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 5:
				try {
					ref_obj.enemy2PowerCoef = int.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentLineupData , field：enemy2PowerCoef , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 6:
				try {
					ref_obj.enemy3PowerCoef = int.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentLineupData , field：enemy3PowerCoef , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 7:
				try {
					ref_obj.enemy4PowerCoef = int.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentLineupData , field：enemy4PowerCoef , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 8:
				try {
					ref_obj.enemy5PowerCoef = int.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExperimentLineupData , field：enemy5PowerCoef , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			// Runs once per extra cell, so a row with 11 cells logs this count-mismatch error
			// twice.
			default:
				Debug.LogError ("資料數量與欄位數量不符");
				break;
			}
		}
	}
	
}
