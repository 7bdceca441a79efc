/*
 * Parses WorldBossRankRewardData rows from header-plus-records settings text, one object per
 * record line, mapping columns to fields by position. SetField handles only three columns, so
 * rankUpperLimit and rankLowerLimit are not set here and stay 0. m_state starts at Lock for every
 * parsed row.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
public class WorldBossRankRewardData
{
	public int rankRewardID; /*段位獎勵編號*/
	public int rankInterval; /*段位區間*/
	public List<OtherRewardData> reward; /*獎勵*/
	public int rankUpperLimit; /*排名上限*/
	public int rankLowerLimit; /*排名下限*/
	public enum eWorldBossRankRewardState
	{
		None = -1,
		CanReceive = 0, /*可領取*/
		Lock = 1, /*未解鎖*/
		EndReceive = 2, /*已領取*/
		/// <summary>
		/// MAX takes the value 3, one past EndReceive, while None sits at -1 below the first real
		/// state.
		/// </summary>
		MAX
	}

	#region 不存檔欄位

	/// <summary>
	/// Not read from the text; each new object, including each parsed row, starts as Lock until
	/// other code changes it.
	/// </summary>
	public eWorldBossRankRewardState m_state = eWorldBossRankRewardState.Lock;

	#endregion

	public WorldBossRankRewardData() {}

	public static WorldBossRankRewardData[] InstantiateObjBySwitchCaseEnumAll( string iAllDataText )
	{
		List<WorldBossRankRewardData> wkListData = new List<WorldBossRankRewardData>();
		string[] wkValiableLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] wkFields = wkValiableLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		FieldInfo[] wkFieldsInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof( WorldBossRankRewardData ), wkValiableLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );
		for( int wkLineCounter = 1; wkLineCounter < wkValiableLines.Length; ++wkLineCounter )
		{
			WorldBossRankRewardData wkData = new WorldBossRankRewardData();
			SetField( ref wkData , wkFields , wkFieldsInfos , wkValiableLines[ wkLineCounter ] );
			wkListData.Add( wkData );
		}
		
		return wkListData.ToArray();
	}

	private static void SetField( ref WorldBossRankRewardData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine )
	{
		// A fourth or later token has no case and falls to the default branch, which logs the
		// mismatch error once per extra token. The first two integer columns are still kept.
		string[] wkTokenStrOneLine = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		for( int wkCounter = 0; wkCounter < wkTokenStrOneLine.Length; ++wkCounter )
		{
			switch( wkCounter )
			{
				case 0:
				try
				{
					// A token that int.Parse rejects is logged with its raw value, and
					// rankRewardID stays 0.
					ref_obj.rankRewardID = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossRankRewardData , field：rankRewardID , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*段位獎勵編號*/
				break;
				case 1:
				try
				{
					ref_obj.rankInterval = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossRankRewardData , field：rankInterval , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*段位區間*/
				break;
				case 2:
				try
				{
					 ref_obj.reward = null;
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossRankRewardData , field：reward , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*獎勵*/
				break;
				default:Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}

}
