/*
 * Loads AlliancePitData rows from delimited table text: the header line is skipped and each later
 * line becomes one object, filled by SetField through three positional columns. Parse failures are
 * logged per field and leave that field at its default, so a malformed row is still returned.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using System.Linq;

using UnityEngine;

public class AlliancePitData
{
	public int    pitDataID;
	public int    number;
	public OtherRewardData pitRewardID;

	public AlliancePitData ()
	{
	}

	public static AlliancePitData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<AlliancePitData> lzt_obj = new List<AlliancePitData>();

		string[] lines = iAllDataText.ParseToLines().ToArray();
		// lines[0] must exist; an input that ParseToLines turns into no lines throws
		// IndexOutOfRangeException here.
		string[] fieldNames = lines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		// FieldInfo objects obtain from field objects.
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(AlliancePitData), lines[ 0 ].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		for ( int lineIdx = 1; lineIdx < lines.Length; lineIdx++ )
		{
			AlliancePitData temp = new AlliancePitData();

			SetField( ref temp, fieldNames, fieldInfos, lines[ lineIdx ] );

			lzt_obj.Add( temp );

		}//for ( int lineIdx = 1; lineIdx < lines.Length; lineIdx++ )

		return lzt_obj.ToArray();
	}

	/// <summary>
	/// Tokens map to pitDataID, number and pitRewardID by position 0 to 2; header names play no
	/// part, and any fourth token logs a mismatch in the default branch.
	/// </summary>
	static void SetField( ref AlliancePitData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine )
	{
		string[] tokens = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		for ( int idx = 0; idx < tokens.Length; idx++ )
		{
			switch ( idx )//從excel欄位數量而定，非index
			{
				case 0:
					try
					{
						ref_obj.pitDataID = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：pitDataID , value = {1} , Error：{2}", "AlliancePitData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 1:
					try
					{
						// A value such as "3.5" or "" throws FormatException here; it is logged
						// and number stays 0.
						ref_obj.number = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：number , value = {1} , Error：{2}", "AlliancePitData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 2:
					try
					{
						ref_obj.pitRewardID = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：pitRewardID , value = {1} , Error：{2}", "AlliancePitData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				default:
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}//switch ( idx )
		}//for ( int idx = 0; idx < tokens.Length; idx++ )
	}
}//AlliancePitData
