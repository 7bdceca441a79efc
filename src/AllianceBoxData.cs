/*
 * Loads AllianceBoxData objects from delimited settings text, with the header line first and one
 * object per later line. SetField assigns cells to fields by column position. boxDataID, hvLv and
 * sendRewardAmount are parsed as int, with errors logged per cell. The two ItemData fields are set
 * to null during loading instead of being read from their cells.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System;
using System.Linq;

public class AllianceBoxData
{
    public int boxDataID;

    public int hvLv;

    /// <summary>
    /// Column 2; SetField assigns null regardless of the cell, and does the same for sendRewardID
    /// in column 3.
    /// </summary>
    public ItemData boxID;

    public ItemData sendRewardID;

    public int sendRewardAmount;

    public static AllianceBoxData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<AllianceBoxData> tmpList = new List<AllianceBoxData>();

        string[] tmpLineStrArr = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] tmpAllFieldStrArr = tmpLineStrArr[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] tmpFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(AllianceBoxData), tmpLineStrArr[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		for (int i = 1; i < tmpLineStrArr.Length; i++) {
			AllianceBoxData tmpObj = new AllianceBoxData();
            SetField(ref tmpObj, tmpAllFieldStrArr, tmpFieldInfos, tmpLineStrArr[i]);
			tmpList.Add (tmpObj);
		}

		return tmpList.ToArray ();
    }

    /// <summary>
    /// Cell 0 goes to boxDataID, 1 to hvLv, 2 to boxID, 3 to sendRewardID and 4 to
    /// sendRewardAmount. A cell that fails int.Parse is logged and leaves 0, and each cell past
    /// index 4 logs an error.
    /// </summary>
    private static void SetField(ref AllianceBoxData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tmpStringArr = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (int i = 0; i < tmpStringArr.Length; i++)
        {
            switch (i)
            {
                case 0: //boxDataID
                    try
                    {
                        ref_obj.boxDataID = int.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：AllianceBoxData , field：boxDataID , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 1: //hvLv
                    try
                    {
                        ref_obj.hvLv = int.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：AllianceBoxData , field：hvLv , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 2: //boxID
                    try
                    {
                        ref_obj.boxID = null;
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：AllianceBoxData , field：boxID , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 3: //sendRewardID
                    try
                    {
                        ref_obj.sendRewardID = null;
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：AllianceBoxData , field：sendRewardID , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                case 4: //sendRewardAmount
                    try
                    {
                        // An empty cell or non-numeric text throws FormatException here; it is
                        // logged below and sendRewardAmount stays 0.
                        ref_obj.sendRewardAmount = int.Parse(tmpStringArr[i]);
                    }
                    catch (Exception tmpEx)
                    {
                        Debug.LogErrorFormat("excel：AllianceBoxData , field：sendRewardAmount , value = {0} , Error：{1}", tmpStringArr[i].ToString(), tmpEx.ToString());
                    }
        
                    break;

                default:
                    // Logged once per cell beyond the fifth; earlier cells are still assigned.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
