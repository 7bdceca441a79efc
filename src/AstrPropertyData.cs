/*
 * Loads AstrPropertyData rows from delimited table text. The first line is the header, and
 * SetField splits each later line and assigns it by position to an ID, six property type/value
 * column pairs, a skill ID, a trigger code and a trigger probability. Every field assignment has
 * its own try/catch, so a bad token is logged with table, field and value, and only that field
 * keeps its default. The result array keeps input order, one object per data line.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using System.Linq;

using UnityEngine;

public class AstrPropertyData
{
	public int    astrPropertyID;
	/// <summary>
	/// Properties come in six type/value pairs occupying columns 1 to 12, with the type at the odd
	/// position and the value at the even one after it.
	/// </summary>
	public PropertyTypeData propertyType1;
	public int    propertyValue1;
	public PropertyTypeData propertyType2;
	public int    propertyValue2;
	public PropertyTypeData propertyType3;
	public int    propertyValue3;
	public PropertyTypeData propertyType4;
	public int    propertyValue4;
	public PropertyTypeData propertyType5;
	public int    propertyValue5;
	public PropertyTypeData propertyType6;
	public int    propertyValue6;
	/// <summary>
	/// skillID, triggerCode and triggerProbability sit at columns 13, 14 and 15.
	/// </summary>
	public int    skillID;
	public sbyte  triggerCode;
	public int    triggerProbability;

	public AstrPropertyData ()
	{
	}

	/// <summary>
	/// A header-only text returns an empty array; lines[0] throws if ParseToLines yields nothing.
	/// </summary>
	public static AstrPropertyData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<AstrPropertyData> lzt_obj = new List<AstrPropertyData>();

		string[] lines = iAllDataText.ParseToLines().ToArray();
		// Split with a char array breaks on any single splitter character, so a multi-character
		// splitter setting does not act as one separator.
		string[] fieldNames = lines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		// FieldInfo objects obtain from field objects.
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(AstrPropertyData), lines[ 0 ].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		for ( int lineIdx = 1; lineIdx < lines.Length; lineIdx++ )
		{
			AstrPropertyData temp = new AstrPropertyData();

			SetField( ref temp, fieldNames, fieldInfos, lines[ lineIdx ] );

			lzt_obj.Add( temp );

		}//for ( int lineIdx = 1; lineIdx < lines.Length; lineIdx++ )

		return lzt_obj.ToArray();
	}

	/// <summary>
	/// Sixteen columns are handled, 0 to 15. A row that stops early leaves the trailing fields at 0
	/// or null without any log; e.g. a 13-token row ends at propertyValue6 and leaves skillID,
	/// triggerCode and triggerProbability at 0.
	/// </summary>
	static void SetField( ref AstrPropertyData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine )
	{
		string[] tokens = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		for ( int idx = 0; idx < tokens.Length; idx++ )
		{
			switch ( idx )//從excel欄位數量而定，非index
			{
				case 0:
					try
					{
						ref_obj.astrPropertyID = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：astrPropertyID , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 1:
					try
					{
						ref_obj.propertyType1 = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：propertyType1 , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 2:
					try
					{
						// An empty token throws FormatException, which is logged; propertyValue1
						// stays 0 and parsing moves on to the next column.
						ref_obj.propertyValue1 = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：propertyValue1 , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 3:
					try
					{
						ref_obj.propertyType2 = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：propertyType2 , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 4:
					try
					{
						ref_obj.propertyValue2 = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：propertyValue2 , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 5:
					try
					{
						ref_obj.propertyType3 = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：propertyType3 , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 6:
					try
					{
						ref_obj.propertyValue3 = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：propertyValue3 , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 7:
					try
					{
						ref_obj.propertyType4 = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：propertyType4 , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 8:
					try
					{
						ref_obj.propertyValue4 = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：propertyValue4 , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 9:
					try
					{
						ref_obj.propertyType5 = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：propertyType5 , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 10:
					try
					{
						ref_obj.propertyValue5 = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：propertyValue5 , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 11:
					try
					{
						ref_obj.propertyType6 = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：propertyType6 , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 12:
					try
					{
						ref_obj.propertyValue6 = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：propertyValue6 , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 13:
					try
					{
						ref_obj.skillID = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：skillID , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 14:
					try
					{
						// triggerCode is an sbyte, so values outside -128 to 127, e.g. "128",
						// throw OverflowException, are logged, and leave it at 0.
						ref_obj.triggerCode = sbyte.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：triggerCode , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 15:
					try
					{
						// Parsed as a plain int with no range check here; any value int.Parse
						// accepts is stored as is.
						ref_obj.triggerProbability = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：triggerProbability , value = {1} , Error：{2}", "AstrPropertyData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				// Each token beyond column 15 logs this mismatch once; a trailing splitter on a
				// full row adds one empty token and so one log.
				default:
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}//switch ( idx )
		}//for ( int idx = 0; idx < tokens.Length; idx++ )
	}
}//AstrPropertyData
