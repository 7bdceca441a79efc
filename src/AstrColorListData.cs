/*
 * Loads AstrColorListData rows from delimited table text, parsing four numeric columns by position
 * after skipping the header line. It also resolves a row's slot icon name through the
 * GemColorNameData table. Parse failures are logged per field and leave that field at 0, so every
 * data line still produces an object.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using System.Linq;

using UnityEngine;

public class AstrColorListData
{
	public int    colorGroup;
	public sbyte  astrolabeLV;
	/// <summary>
	/// 次編號(同第一位元練成石的編號)
	/// </summary>
	public sbyte  slotSeriesNumber;
	/// <summary>
	/// Gem_color_id
	/// </summary>
	public int    colorOfSlot;

	public AstrColorListData ()
	{
	}

	public static AstrColorListData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<AstrColorListData> lzt_obj = new List<AstrColorListData>();

		string[] lines = iAllDataText.ParseToLines().ToArray();
		string[] fieldNames = lines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		// FieldInfo objects obtain from field objects.
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(AstrColorListData), lines[ 0 ].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		// Each line after the header yields one object, in input order.
		for ( int lineIdx = 1; lineIdx < lines.Length; lineIdx++ )
		{
			AstrColorListData temp = new AstrColorListData();

			SetField( ref temp, fieldNames, fieldInfos, lines[ lineIdx ] );

			lzt_obj.Add( temp );

		}//for ( int lineIdx = 1; lineIdx < lines.Length; lineIdx++ )

		return lzt_obj.ToArray();
	}

	/// <summary>
	/// Column order is colorGroup, astrolabeLV, slotSeriesNumber, colorOfSlot; a fifth token logs a
	/// mismatch, and header names are not consulted.
	/// </summary>
	static void SetField( ref AstrColorListData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine )
	{
		string[] tokens = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		for ( int idx = 0; idx < tokens.Length; idx++ )
		{
			switch ( idx )//從excel欄位數量而定，非index
			{
				case 0:
					try
					{
						ref_obj.colorGroup = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：colorGroup , value = {1} , Error：{2}", "AstrColorListData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 1:
					try
					{
						// sbyte accepts -128 to 127, so a token such as "200" throws
						// OverflowException; it is logged and astrolabeLV stays 0.
						ref_obj.astrolabeLV = sbyte.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：astrolabeLV , value = {1} , Error：{2}", "AstrColorListData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 2:
					try
					{
						ref_obj.slotSeriesNumber = sbyte.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：slotSeriesNumber , value = {1} , Error：{2}", "AstrColorListData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 3:
					try
					{
						ref_obj.colorOfSlot = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：colorOfSlot , value = {1} , Error：{2}", "AstrColorListData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				default:
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}//switch ( idx )
		}//for ( int idx = 0; idx < tokens.Length; idx++ )
	}
	
	/// <summary>
	/// 此屬性不屬excel欄位定義
	/// </summary>
	public string GetSlotResourceName()
	{
		// Looks up the GemColorNameData row whose gemColorID equals colorOfSlot on every call,
		// with no caching; the result is used without a null check.
		GemColorNameData gemColorNameData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<GemColorNameData>( ExcelEnum.GemColorNameData.gemColorID , colorOfSlot );

		return gemColorNameData.slotIcon;
	}
}//AstrColorListData
