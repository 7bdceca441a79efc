/*
 * Loads ExtraEnergyData rows from delimited settings text. The first line is the header, and each
 * later line becomes one object through SetField. SetField reads seven cells by position: menuID,
 * number, assetID, three reference-typed columns and itemAmount. Parse failures are logged per
 * cell and leave that field at its default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using P31RestKit;
using CodeStage.AntiCheat.ObscuredTypes;

public class ExtraEnergyData
{
	public int menuID;
	public sbyte number;
	public string assetID;
	public OtherRewardData selfReward;
	public OtherRewardData friendReward;
	public ItemData useItemID;
	public int itemAmount;

	public ExtraEnergyData ()
	{

	}
	
	/// <summary>
	/// With a header and three data lines the result holds three objects in the same order. An
	/// input with no lines throws at allLines[0].
	/// </summary>
	public static ExtraEnergyData[] InstantiateObjBySwitchCaseEnumAll (string iAllDataText)
	{
		List<ExtraEnergyData> resultList = new List<ExtraEnergyData> ();
		string[] allLines = SettingsTextParser.ParseToLines (iAllDataText).ToArray ();
		string[] fieldNames = allLines [0].Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ());
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings (typeof(ExtraEnergyData), allLines [0].Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ()));
		for (int i = 1; i<allLines.Length; ++i) {
			ExtraEnergyData tmp_obj = new ExtraEnergyData ();
			SetField (ref tmp_obj, fieldNames, fieldInfos, allLines [i]);
			resultList.Add (tmp_obj);
		}
		return resultList.ToArray ();
	}
	
	
	private static void SetField (ref ExtraEnergyData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		// A trailing splitter at the end of a row yields one more, empty token. That token counts
		// as an extra cell and reaches the default branch.
		string[] tokens = iTokenStrOneLine.Split (RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray ());
		for (int i = 0; i<tokens.Length; ++i) {
			switch (i) {
			case 0:
				try {
					ref_obj.menuID = int.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExtraEnergyData , field：menuID , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 1:
				try {
					// number is an sbyte, so only -128 to 127 parse. A cell of 128 is logged as an
					// overflow and number stays 0.
					ref_obj.number = sbyte.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExtraEnergyData , field：number , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 2:
				try {
					// assetID has no LanguageCheck attribute. Outside zhtw the attribute loop
					// finds nothing to convert, and the raw cell stays.
					ref_obj.assetID = tokens [i];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
					} else {
						foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) {
							if (tokens[i].ToUpper ().Equals ("NULL") || tokens[i].ToUpper ().Equals ("-1")) {
								continue;
							}
							if (attr.GetType () == typeof(LanguageCheckAttribute)) {
								ref_obj.assetID = LanguageModule.Ins.ConvertToTargetLanguage (tokens [i]);
							}
						}
					}
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExtraEnergyData , field：assetID , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 3:
				try {
					 
					ref_obj.selfReward = null;
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExtraEnergyData , field：selfReward , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 4:
				try {
					 
					ref_obj.friendReward = null;
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExtraEnergyData , field：friendReward , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 5:
				try {
					 
					ref_obj.useItemID = null;
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExtraEnergyData , field：useItemID , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			case 6:
				try {
					// itemAmount is the last mapped column (index 6). An eighth cell goes to the
					// default branch and logs a count mismatch.
					ref_obj.itemAmount = int.Parse (tokens [i]);
				} catch (Exception e) {
					Debug.LogErrorFormat ("excel：ExtraEnergyData , field：itemAmount , value = {0} , Error：{1}", tokens [i].ToString (), e.ToString ());
				}
				break;
			
			default:
				Debug.LogError ("資料數量與欄位數量不符");
				break;
			}
		}
	}
	
}
