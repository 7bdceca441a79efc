/*
 * Turns delimited settings text into FriendData objects. The header line feeds only the field
 * lookup, and each data row's first two cells are parsed as int into friendDataID and value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using P31RestKit;
using CodeStage.AntiCheat.ObscuredTypes;

public class FriendData
{
	public int friendDataID;
	public int value;

	public FriendData ()
	{

	}
	
	/// <summary>
	/// The header line must be present. A header followed by the rows 1,10 and 2,20 (using the
	/// configured splitter) yields two objects, (1, 10) and (2, 20).
	/// </summary>
	public static FriendData[] InstantiateObjBySwitchCaseEnumAll (string iAllDataText)
	{
		List<FriendData> resultList = new List<FriendData> ();
		string[] allLines = SettingsTextParser.ParseToLines (iAllDataText).ToArray ();
		string[] fieldNames = allLines [0].Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ());
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings (typeof(FriendData), allLines [0].Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ()));
		for (int i = 1; i<allLines.Length; ++i) {
			FriendData tmp_obj = new FriendData ();
			SetField (ref tmp_obj, fieldNames, fieldInfos, allLines [i]);
			resultList.Add (tmp_obj);
		}
		return resultList.ToArray ();
	}
	
	
	private static void SetField (ref FriendData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] tokens = iTokenStrOneLine.Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ());
		for (int i = 0; i<tokens.Length; ++i) {
			switch (i) {
			case 0:
				try {
					ref_obj.friendDataID = int.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：FriendData , field：friendDataID , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 1:
				try {
					// A non-numeric value logs the raw text and leaves value at 0.
					ref_obj.value = int.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：FriendData , field：value , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			// A third or later cell logs a count-mismatch error, and the two ints already set are
			// kept.
			default:
				Debug.LogError ("資料數量與欄位數量不符");
				break;
			}
		}
	}
	
}
