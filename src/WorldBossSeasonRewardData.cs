/*
 * Builds WorldBossSeasonRewardData objects from a settings text. The header line resolves
 * FieldInfos once, then InstantiateObjBySwitchCaseEnumAll passes each record line to SetField,
 * which splits it and assigns by column position. The four integer columns use int.Parse inside
 * separate try/catch blocks, so one bad value is logged and left at 0 without stopping the row or
 * the table. Its column layout matches WorldBossSingleRewardData.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
public class WorldBossSeasonRewardData
{
	public int seasonRewardID; /*獎勵編號*/
	public int type; /*伺服器類型*/
	public int startRanking; /*起始排名*/
	public int endRanking; /*結束排名*/
	public List<OtherRewardData> attachReward; /*道具獎勵*/

	public WorldBossSeasonRewardData() {}

	/// <summary>
	/// Requires the header at index 0. With a header only, the loop body never runs and an empty
	/// array is returned.
	/// </summary>
	public static WorldBossSeasonRewardData[] InstantiateObjBySwitchCaseEnumAll( string iAllDataText )
	{
		List<WorldBossSeasonRewardData> wkListData = new List<WorldBossSeasonRewardData>();
		string[] wkValiableLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] wkFields = wkValiableLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		FieldInfo[] wkFieldsInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof( WorldBossSeasonRewardData ), wkValiableLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );
		for( int wkLineCounter = 1; wkLineCounter < wkValiableLines.Length; ++wkLineCounter )
		{
			WorldBossSeasonRewardData wkData = new WorldBossSeasonRewardData();
			SetField( ref wkData , wkFields , wkFieldsInfos , wkValiableLines[ wkLineCounter ] );
			wkListData.Add( wkData );
		}
		
		return wkListData.ToArray();
	}

	private static void SetField( ref WorldBossSeasonRewardData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine )
	{
		// Expected order is seasonRewardID, type, startRanking, endRanking, then the reward
		// column. Each sixth or later token logs the mismatch error once.
		string[] wkTokenStrOneLine = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		for( int wkCounter = 0; wkCounter < wkTokenStrOneLine.Length; ++wkCounter )
		{
			switch( wkCounter )
			{
				case 0:
				try
				{
					ref_obj.seasonRewardID = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossSeasonRewardData , field：seasonRewardID , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*獎勵編號*/
				break;
				case 1:
				try
				{
					ref_obj.type = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossSeasonRewardData , field：type , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*伺服器類型*/
				break;
				case 2:
				try
				{
					// For example, tokens 1 and 10 give startRanking 1 and endRanking 10. The two
					// values are not compared here, so a reversed pair is stored as written.
					ref_obj.startRanking = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossSeasonRewardData , field：startRanking , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*起始排名*/
				break;
				case 3:
				try
				{
					// int.Parse accepts a leading sign, so -1 is stored as -1; empty or
					// non-numeric text is logged and endRanking stays 0.
					ref_obj.endRanking = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossSeasonRewardData , field：endRanking , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*結束排名*/
				break;
				case 4:
				try
				{
					 ref_obj.attachReward = null;
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossSeasonRewardData , field：attachReward , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*道具獎勵*/
				break;
				default:Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}

}
