/*
 * Loads AllianceLogData rows, an integer ID plus a log text, from delimited table text whose first
 * line is the header. SetField assigns tokens by position. Outside zhtw, it replaces logString
 * with the LanguageModule translation when the field at that position carries
 * LanguageCheckAttribute.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using System.Linq;

using UnityEngine;

public class AllianceLogData
{
	public int    allianceLogDataID;
	[LanguageCheck( LanguageCheckAttribute.LanguageType._language )]//設定此屬性值，即篩選excel會翻譯的欄位
	public string logString;

	public AllianceLogData ()
	{
	}

	public static AllianceLogData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<AllianceLogData> lzt_obj = new List<AllianceLogData>();

		string[] lines = iAllDataText.ParseToLines().ToArray();
		string[] fieldNames = lines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		// FieldInfo objects obtain from field objects.
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(AllianceLogData), lines[ 0 ].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		for ( int lineIdx = 1; lineIdx < lines.Length; lineIdx++ )
		{
			AllianceLogData temp = new AllianceLogData();

			SetField( ref temp, fieldNames, fieldInfos, lines[ lineIdx ] );

			lzt_obj.Add( temp );

		}//for ( int lineIdx = 1; lineIdx < lines.Length; lineIdx++ )

		return lzt_obj.ToArray();
	}

	/// <summary>
	/// Only two columns are expected; a third token, such as one created by a trailing splitter,
	/// reaches the default branch and logs a mismatch.
	/// </summary>
	static void SetField( ref AllianceLogData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine )
	{
		string[] tokens = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		for ( int idx = 0; idx < tokens.Length; idx++ )
		{
			switch ( idx )//從excel欄位數量而定，非index
			{
				case 0:
					try
					{
						ref_obj.allianceLogDataID = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：allianceLogDataID , value = {1} , Error：{2}", "AllianceLogData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 1:
					try
					{
						// Stored before translating, so a failure inside the translation block
						// leaves the untranslated text after the catch logs it.
						ref_obj.logString = tokens[ idx ];

						#region//翻譯相關

						if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
						{
						}
						else
						{
							// The FieldInfo is picked by column position, so iFieldInfos[1] has to
							// describe logString for the attribute to be found.
							FieldInfo fieldInfo = iFieldInfos[idx];

							Attribute[] attrs = Attribute.GetCustomAttributes(fieldInfo);

							foreach ( Attribute attr in attrs )
							{
								// NULL in any letter case, or -1, is kept as the literal token;
								// e.g. "Null" stays "Null".
								if ( tokens[ idx ].ToUpper().Equals("NULL") || tokens[ idx ].ToUpper().Equals("-1") )
								{
									continue;
								}

								if ( attr.GetType() == typeof( LanguageCheckAttribute ) )
								{
									ref_obj.logString =
									Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( tokens[ idx ] );
								}
							}//foreach ( Attribute attr in attrs )
						}

						#endregion

					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：logString , value = {1} , Error：{2}", "AllianceLogData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				default:
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}//switch ( idx )
		}//for ( int idx = 0; idx < tokens.Length; idx++ )
	}
}//AllianceLogData
