/*
 * Reads WorldBossSingleRewardData records from settings text laid out as a header line followed by
 * one record per line. It uses the same column layout and parsing steps as
 * WorldBossSeasonRewardData. The header only serves to resolve FieldInfos, and each record is
 * split by the field splitter and its tokens assigned to fields by position inside SetField. Each
 * integer column is parsed in its own try/catch, so a bad value logs an error with the raw token
 * and leaves that field at 0.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
public class WorldBossSingleRewardData
{
	public int seasonRewardID; /*獎勵編號*/
	public int type; /*伺服器類型*/
	public int startRanking; /*起始排名*/
	public int endRanking; /*結束排名*/
	public List<OtherRewardData> attachReward; /*道具獎勵*/

	public WorldBossSingleRewardData() {}

	/// <summary>
	/// Index 0 must exist as the header, since it is read without a check. Each later line becomes
	/// one object, and the array keeps the line order.
	/// </summary>
	public static WorldBossSingleRewardData[] InstantiateObjBySwitchCaseEnumAll( string iAllDataText )
	{
		List<WorldBossSingleRewardData> wkListData = new List<WorldBossSingleRewardData>();
		string[] wkValiableLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] wkFields = wkValiableLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		FieldInfo[] wkFieldsInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof( WorldBossSingleRewardData ), wkValiableLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );
		for( int wkLineCounter = 1; wkLineCounter < wkValiableLines.Length; ++wkLineCounter )
		{
			WorldBossSingleRewardData wkData = new WorldBossSingleRewardData();
			SetField( ref wkData , wkFields , wkFieldsInfos , wkValiableLines[ wkLineCounter ] );
			wkListData.Add( wkData );
		}
		
		return wkListData.ToArray();
	}

	private static void SetField( ref WorldBossSingleRewardData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine )
	{
		// Five columns are mapped. Fewer tokens leave trailing fields at their defaults, and any
		// token beyond the fifth reaches the default branch and logs the mismatch error.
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
					Debug.LogErrorFormat("excel：WorldBossSingleRewardData , field：seasonRewardID , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*獎勵編號*/
				break;
				case 1:
				try
				{
					// The type column is a plain integer: a token 2 stores 2, and a failed parse
					// leaves type at 0 after logging.
					ref_obj.type = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossSingleRewardData , field：type , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*伺服器類型*/
				break;
				case 2:
				try
				{
					// startRanking and endRanking are parsed independently, so a row where one of
					// them fails still keeps the other.
					ref_obj.startRanking = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossSingleRewardData , field：startRanking , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*起始排名*/
				break;
				case 3:
				try
				{
					ref_obj.endRanking = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossSingleRewardData , field：endRanking , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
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
					Debug.LogErrorFormat("excel：WorldBossSingleRewardData , field：attachReward , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*道具獎勵*/
				break;
				default:Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}

}
