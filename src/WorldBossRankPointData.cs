/*
 * Loads WorldBossRankPointData rows from a settings text with a header line followed by record
 * lines. All four columns are integers parsed by position with int.Parse. A column that fails is
 * logged with its raw token and keeps 0, while the rest of the row still loads.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
public class WorldBossRankPointData
{
	public int bossBuffID; /*階級編號*/
	public int star; /*星數*/
	public int rankPoint; /*Buff Rank*/
	public int condition_1; /*條件1*/

	public WorldBossRankPointData() {}

	/// <summary>
	/// The header is split only to resolve FieldInfos. With no lines at all the read of index 0
	/// throws, and a header-only input returns an empty array.
	/// </summary>
	public static WorldBossRankPointData[] InstantiateObjBySwitchCaseEnumAll( string iAllDataText )
	{
		List<WorldBossRankPointData> wkListData = new List<WorldBossRankPointData>();
		string[] wkValiableLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] wkFields = wkValiableLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		FieldInfo[] wkFieldsInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof( WorldBossRankPointData ), wkValiableLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );
		for( int wkLineCounter = 1; wkLineCounter < wkValiableLines.Length; ++wkLineCounter )
		{
			WorldBossRankPointData wkData = new WorldBossRankPointData();
			SetField( ref wkData , wkFields , wkFieldsInfos , wkValiableLines[ wkLineCounter ] );
			wkListData.Add( wkData );
		}
		
		return wkListData.ToArray();
	}

	private static void SetField( ref WorldBossRankPointData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine )
	{
		// Tokens map by position: 0 to bossBuffID, 1 to star, 2 to rankPoint, 3 to condition_1.
		// Each fifth or later token logs the mismatch error, and missing trailing tokens leave
		// their fields at 0.
		string[] wkTokenStrOneLine = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		for( int wkCounter = 0; wkCounter < wkTokenStrOneLine.Length; ++wkCounter )
		{
			switch( wkCounter )
			{
				case 0:
				try
				{
					ref_obj.bossBuffID = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossRankPointData , field：bossBuffID , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*階級編號*/
				break;
				case 1:
				try
				{
					// For example, a token 3 sets star to 3, while an empty token or text like 3.5
					// makes int.Parse throw and star stays 0.
					ref_obj.star = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossRankPointData , field：star , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*星數*/
				break;
				case 2:
				try
				{
					ref_obj.rankPoint = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossRankPointData , field：rankPoint , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*Buff Rank*/
				break;
				case 3:
				try
				{
					ref_obj.condition_1 = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossRankPointData , field：condition_1 , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*條件1*/
				break;
				default:Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}

}
