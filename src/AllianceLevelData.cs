/*
 * Loads AllianceLevelData rows from delimited table text: the first line is the header, and every
 * later line becomes one object whose seven integer columns are parsed by position in SetField. A
 * token that fails int.Parse is logged with the table, field and value; that field stays 0 while
 * the rest of the row still loads.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using System.Linq;

using UnityEngine;

public class AllianceLevelData
{
	public int    allianceLV;
	public int    allianceEXP;
	public int    maxPeople;
	public int    allowSystem1;
	public int    allowSystem2;
	public int    boxSendLimit;
	public int    pitLimit;

	public AllianceLevelData ()
	{
	}

	/// <summary>
	/// A header-only text yields an empty array; text that ParseToLines turns into no lines makes
	/// lines[0] throw IndexOutOfRangeException.
	/// </summary>
	public static AllianceLevelData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<AllianceLevelData> lzt_obj = new List<AllianceLevelData>();

		string[] lines = iAllDataText.ParseToLines().ToArray();
		string[] fieldNames = lines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		// FieldInfo objects obtain from field objects.
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(AllianceLevelData), lines[ 0 ].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		// Rows are returned in input order, one per data line after the header.
		for ( int lineIdx = 1; lineIdx < lines.Length; lineIdx++ )
		{
			AllianceLevelData temp = new AllianceLevelData();

			SetField( ref temp, fieldNames, fieldInfos, lines[ lineIdx ] );

			lzt_obj.Add( temp );

		}//for ( int lineIdx = 1; lineIdx < lines.Length; lineIdx++ )

		return lzt_obj.ToArray();
	}

	/// <summary>
	/// Column order is fixed by the case labels, allianceLV through pitLimit, and header names are
	/// not checked here. If a blank line reaches this method, Split returns one empty token and
	/// int.Parse("") throws FormatException. That error is logged and an all-zero object is still
	/// added.
	/// </summary>
	static void SetField( ref AllianceLevelData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine )
	{
		string[] tokens = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		// A row with only 5 tokens leaves boxSendLimit and pitLimit at 0 without any log.
		for ( int idx = 0; idx < tokens.Length; idx++ )
		{
			switch ( idx )//從excel欄位數量而定，非index
			{
				case 0:
					try
					{
						ref_obj.allianceLV = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：allianceLV , value = {1} , Error：{2}", "AllianceLevelData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 1:
					try
					{
						ref_obj.allianceEXP = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：allianceEXP , value = {1} , Error：{2}", "AllianceLevelData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 2:
					try
					{
						ref_obj.maxPeople = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：maxPeople , value = {1} , Error：{2}", "AllianceLevelData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 3:
					try
					{
						ref_obj.allowSystem1 = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：allowSystem1 , value = {1} , Error：{2}", "AllianceLevelData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 4:
					try
					{
						ref_obj.allowSystem2 = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：allowSystem2 , value = {1} , Error：{2}", "AllianceLevelData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 5:
					try
					{
						ref_obj.boxSendLimit = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：boxSendLimit , value = {1} , Error：{2}", "AllianceLevelData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 6:
					try
					{
						ref_obj.pitLimit = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：pitLimit , value = {1} , Error：{2}", "AllianceLevelData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				// Each token past index 6 logs this mismatch once, so an 8-token row logs it once.
				default:
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}//switch ( idx )
		}//for ( int idx = 0; idx < tokens.Length; idx++ )
	}
}//AllianceLevelData
