/*
 * Loads AlliancebadgeData rows (ID, iconID, value) from delimited table text whose first line is
 * the header. SetField turns each data line into one object, assigns tokens by position and logs
 * parse errors instead of throwing. It also runs iconID through the same translation check used
 * for translatable text fields.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using System.Linq;

using UnityEngine;

public class AlliancebadgeData
{
	public int    alliancebadgDataID;
	[AssetIDCheck( AssetIDCheckAttribute.AssetIDType._assetID )]
	public string iconID;
	public int    value;

	public AlliancebadgeData ()
	{
	}

	public static AlliancebadgeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<AlliancebadgeData> lzt_obj = new List<AlliancebadgeData>();

		string[] lines = iAllDataText.ParseToLines().ToArray();
		string[] fieldNames = lines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		// FieldInfo objects obtain from field objects.
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(AlliancebadgeData), lines[ 0 ].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		for ( int lineIdx = 1; lineIdx < lines.Length; lineIdx++ )
		{
			AlliancebadgeData temp = new AlliancebadgeData();

			SetField( ref temp, fieldNames, fieldInfos, lines[ lineIdx ] );

			lzt_obj.Add( temp );

		}//for ( int lineIdx = 1; lineIdx < lines.Length; lineIdx++ )

		return lzt_obj.ToArray();
	}

	/// <summary>
	/// Expected columns are positions 0 to 2; fewer tokens leave later fields at defaults silently,
	/// and each extra token logs a mismatch.
	/// </summary>
	static void SetField( ref AlliancebadgeData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine )
	{
		string[] tokens = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		for ( int idx = 0; idx < tokens.Length; idx++ )
		{
			switch ( idx )//從excel欄位數量而定，非index
			{
				case 0:
					try
					{
						ref_obj.alliancebadgDataID = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：alliancebadgDataID , value = {1} , Error：{2}", "AlliancebadgeData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 1:
					try
					{
						// Stored raw first, so this value survives if the translation step below
						// throws.
						ref_obj.iconID = tokens[ idx ];

						#region//翻譯相關

						if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
						{
						}
						else
						{
							// Taken by column position, so iFieldInfos[1] must be the iconID field
							// for its attributes to be read.
							FieldInfo fieldInfo = iFieldInfos[idx];

							Attribute[] attrs = Attribute.GetCustomAttributes(fieldInfo);

							foreach ( Attribute attr in attrs )
							{
								// NULL in any letter case, or -1, stays as the raw token.
								if ( tokens[ idx ].ToUpper().Equals("NULL") || tokens[ idx ].ToUpper().Equals("-1") )
								{
									continue;
								}

								// Exact type match: the AssetIDCheckAttribute on iconID does not
								// pass this test, so iconID is translated only if the field at
								// this position also carries LanguageCheckAttribute.
								if ( attr.GetType() == typeof( LanguageCheckAttribute ) )
								{
									ref_obj.iconID =
									Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( tokens[ idx ] );
								}
							}//foreach ( Attribute attr in attrs )
						}

						#endregion

					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：iconID , value = {1} , Error：{2}", "AlliancebadgeData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 2:
					try
					{
						ref_obj.value = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：value , value = {1} , Error：{2}", "AlliancebadgeData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				default:
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}//switch ( idx )
		}//for ( int idx = 0; idx < tokens.Length; idx++ )
	}
}//AlliancebadgeData
