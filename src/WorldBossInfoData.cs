/*
 * Builds WorldBossInfoData rows from a delimited settings text whose first line is a header and
 * whose later lines are records. InstantiateObjBySwitchCaseEnumAll splits the text into lines and
 * resolves FieldInfos from the header once. It then hands each record line to SetField, which
 * fills a fresh object column by column. Columns are matched to fields by position, not by header
 * name. Each column is parsed inside its own try/catch, so one bad value logs an error and leaves
 * that field at its default while the rest of the row still loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
public class WorldBossInfoData
{
	public int bossInfoID; /*世界王編號*/
	public string bossName; /*世界王名稱*/
	public string bossNickname; /*世界王暱稱*/
	public int quality; /*世界王品質*/
	/// <summary>
	/// Filled from one column that is split again by the array splitter. For example, the tokens 1,
	/// 2 and 3 joined by that symbol give {1, 2, 3}.
	/// </summary>
	public int[] adviceJob; /*推薦職業*/
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string bossModel; /*世界王模型*/
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string bossIcon; /*世界王頭像*/
	public SkillGroupData skillGroup; /*技能組*/
	public SkillVfxGroupData skillVfxGroup; /*技能特效組*/

	public WorldBossInfoData() {}

	/// <summary>
	/// Expects the parsed lines to hold the header at index 0; with no lines at all, the index read
	/// throws before any object is made. Returns one object per record line in input order, and a
	/// header-only text gives an empty array.
	/// </summary>
	public static WorldBossInfoData[] InstantiateObjBySwitchCaseEnumAll( string iAllDataText )
	{
		List<WorldBossInfoData> wkListData = new List<WorldBossInfoData>();
		string[] wkValiableLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] wkFields = wkValiableLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		// The FieldInfos are resolved once for the whole table. SetField indexes them by column
		// position when it looks up attributes, so the column order in the text must match both
		// the switch cases and this array.
		FieldInfo[] wkFieldsInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof( WorldBossInfoData ), wkValiableLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );
		for( int wkLineCounter = 1; wkLineCounter < wkValiableLines.Length; ++wkLineCounter )
		{
			WorldBossInfoData wkData = new WorldBossInfoData();
			SetField( ref wkData , wkFields , wkFieldsInfos , wkValiableLines[ wkLineCounter ] );
			wkListData.Add( wkData );
		}
		
		return wkListData.ToArray();
	}

	private static void SetField( ref WorldBossInfoData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine )
	{
		// Rows are split with the same splitter as the header. A row with fewer tokens leaves its
		// trailing fields at 0 or null, and each token beyond the ninth falls to the default case.
		string[] wkTokenStrOneLine = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		for( int wkCounter = 0; wkCounter < wkTokenStrOneLine.Length; ++wkCounter )
		{
			switch( wkCounter )
			{
				case 0:
				try
				{
					// int.Parse throws on empty, non-numeric or out-of-range text such as
					// 3000000000; the catch logs the raw token and bossInfoID stays 0.
					ref_obj.bossInfoID = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossInfoData , field：bossInfoID , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*世界王編號*/
				break;
				case 1:
				try
				{
					ref_obj.bossName = wkTokenStrOneLine[ wkCounter ];
					// Under zhtw the raw token is kept. Otherwise the FieldInfo at this column
					// index is scanned, and the token is converted only if that field carries
					// LanguageCheckAttribute and the token is not NULL in any casing or -1. No
					// field in this class carries that attribute, so the raw token stays whenever
					// the scanned FieldInfo is one of them.
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
					   {
						}
					else
					{
						foreach( Attribute attr in Attribute.GetCustomAttributes( iFieldInfos [	 wkCounter ] ) ) 
						{
							if( wkTokenStrOneLine [ wkCounter ].ToUpper().Equals( "NULL" ) || wkTokenStrOneLine [ wkCounter ].ToUpper().Equals( "-1" ) )
								continue;
							if( attr.GetType() == typeof( LanguageCheckAttribute ) ) 
							{
								ref_obj.bossName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(  wkTokenStrOneLine[ wkCounter ] );
							}
						}
					}
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossInfoData , field：bossName , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*世界王名稱*/
				break;
				case 2:
				try
				{
					ref_obj.bossNickname = wkTokenStrOneLine[ wkCounter ];
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
					   {
						}
					else
					{
						foreach( Attribute attr in Attribute.GetCustomAttributes( iFieldInfos [	 wkCounter ] ) ) 
						{
							if( wkTokenStrOneLine [ wkCounter ].ToUpper().Equals( "NULL" ) || wkTokenStrOneLine [ wkCounter ].ToUpper().Equals( "-1" ) )
								continue;
							if( attr.GetType() == typeof( LanguageCheckAttribute ) ) 
							{
								ref_obj.bossNickname = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(  wkTokenStrOneLine[ wkCounter ] );
							}
						}
					}
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossInfoData , field：bossNickname , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*世界王暱稱*/
				break;
				case 3:
				try
				{
					ref_obj.quality = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossInfoData , field：quality , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*世界王品質*/
				break;
				case 4:
				try
				{
					// Every piece is parsed into a local array that is assigned only after all
					// pieces succeed. If any piece fails, including an empty token that Split
					// turns into one empty piece, adviceJob stays null on the new object.
					string[] wkTokenStrOneLine_array = wkTokenStrOneLine[ wkCounter ].Split( RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray() );
					int[] wkArray = new int[wkTokenStrOneLine_array.Length];
					for( int wkArrayIndex = 0; wkArrayIndex < wkTokenStrOneLine_array.Length; ++wkArrayIndex )
					{
						wkArray[wkArrayIndex] = int.Parse( wkTokenStrOneLine_array[ wkArrayIndex ] );
					}
					 ref_obj.adviceJob = wkArray;
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossInfoData , field：adviceJob , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*推薦職業*/
				break;
				case 5:
				try
				{
					ref_obj.bossModel = wkTokenStrOneLine[ wkCounter ];
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
					   {
						}
					else
					{
						foreach( Attribute attr in Attribute.GetCustomAttributes( iFieldInfos [	 wkCounter ] ) ) 
						{
							if( wkTokenStrOneLine [ wkCounter ].ToUpper().Equals( "NULL" ) || wkTokenStrOneLine [ wkCounter ].ToUpper().Equals( "-1" ) )
								continue;
							if( attr.GetType() == typeof( LanguageCheckAttribute ) ) 
							{
								ref_obj.bossModel = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(  wkTokenStrOneLine[ wkCounter ] );
							}
						}
					}
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossInfoData , field：bossModel , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*世界王模型*/
				break;
				case 6:
				try
				{
					ref_obj.bossIcon = wkTokenStrOneLine[ wkCounter ];
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
					   {
						}
					else
					{
						foreach( Attribute attr in Attribute.GetCustomAttributes( iFieldInfos [	 wkCounter ] ) ) 
						{
							if( wkTokenStrOneLine [ wkCounter ].ToUpper().Equals( "NULL" ) || wkTokenStrOneLine [ wkCounter ].ToUpper().Equals( "-1" ) )
								continue;
							if( attr.GetType() == typeof( LanguageCheckAttribute ) ) 
							{
								ref_obj.bossIcon = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(  wkTokenStrOneLine[ wkCounter ] );
							}
						}
					}
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossInfoData , field：bossIcon , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*世界王頭像*/
				break;
				case 7:
				try
				{
					 ref_obj.skillGroup = null;
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossInfoData , field：skillGroup , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*技能組*/
				break;
				case 8:
				try
				{
					 ref_obj.skillVfxGroup = null;
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossInfoData , field：skillVfxGroup , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*技能特效組*/
				break;
				// Reached once for every token at index 9 or higher; the fields already set from
				// earlier tokens in the row are kept.
				default:Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}

}
