/*
 * Loads AllianceData objects, each an id and an int value, from delimited settings text whose
 * first line is the header. Every later line becomes one object through SetField, which parses
 * cell 0 into allianceDataID and cell 1 into value.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System;
using System.Linq;

public class AllianceData
{
    public int allianceDataID;

    public int value;

    /// <summary>
    /// Needs the header line to exist; a header-only text yields an empty array.
    /// </summary>
    public static AllianceData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<AllianceData> tmpList = new List<AllianceData>();

        string[] tmpLineStrArr = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] tmpAllFieldStrArr = tmpLineStrArr[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] tmpFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(AllianceData), tmpLineStrArr[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		for (int i = 1; i < tmpLineStrArr.Length; i++) {
			AllianceData tmpObj = new AllianceData();
            SetField(ref tmpObj, tmpAllFieldStrArr, tmpFieldInfos, tmpLineStrArr[i]);
			tmpList.Add (tmpObj);
		}

		return tmpList.ToArray ();
    }

    /// <summary>
    /// Only cells 0 and 1 are read, and each further cell logs an error from the default branch. A
    /// cell that fails int.Parse is logged and leaves its field at 0. A row holding just "7" sets
    /// allianceDataID to 7 and leaves value at 0.
    /// </summary>
    private static void SetField(ref AllianceData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tmpStringArr = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (int i = 0; i < tmpStringArr.Length; i++)
        {
            switch (i)
            {
                case 0: //allianceDataID
                    try
                    {
                        ref_obj.allianceDataID = int.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：AllianceData , field：allianceDataID , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 1: //value
                    try
                    {
                        // Negative numbers parse normally; only non-numeric, empty or
                        // out-of-int-range text is rejected and logged.
                        ref_obj.value = int.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：AllianceData , field：value , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
