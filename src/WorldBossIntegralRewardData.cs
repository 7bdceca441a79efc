/*
 * Loads WorldBossIntegralRewardData records from a header-plus-rows settings text. The header line
 * resolves FieldInfos, then every later line becomes one object whose columns are taken by
 * position. Integer columns are parsed with int.Parse, and a failing column is logged with its raw
 * token while the other columns of the row still load.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
public class WorldBossIntegralRewardData
{
	public int integralID; /*積分編號*/
	public int integration; /*領取積分*/
	public ItemChangeData fromItemID; /*獎勵編號*/

	public WorldBossIntegralRewardData() {}

	/// <summary>
	/// Needs at least the header line, since index 0 is read without a check. The result keeps
	/// input order and is empty for a header-only text.
	/// </summary>
	public static WorldBossIntegralRewardData[] InstantiateObjBySwitchCaseEnumAll( string iAllDataText )
	{
		List<WorldBossIntegralRewardData> wkListData = new List<WorldBossIntegralRewardData>();
		string[] wkValiableLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] wkFields = wkValiableLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		FieldInfo[] wkFieldsInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof( WorldBossIntegralRewardData ), wkValiableLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );
		for( int wkLineCounter = 1; wkLineCounter < wkValiableLines.Length; ++wkLineCounter )
		{
			WorldBossIntegralRewardData wkData = new WorldBossIntegralRewardData();
			SetField( ref wkData , wkFields , wkFieldsInfos , wkValiableLines[ wkLineCounter ] );
			wkListData.Add( wkData );
		}
		
		return wkListData.ToArray();
	}

	private static void SetField( ref WorldBossIntegralRewardData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine )
	{
		// Column 0 maps to integralID and column 1 to integration. Each fourth or later token logs
		// the mismatch error once.
		string[] wkTokenStrOneLine = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		for( int wkCounter = 0; wkCounter < wkTokenStrOneLine.Length; ++wkCounter )
		{
			switch( wkCounter )
			{
				case 0:
				try
				{
					// A bad token such as an empty string leaves integralID at 0 after the error
					// is logged.
					ref_obj.integralID = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossIntegralRewardData , field：integralID , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*積分編號*/
				break;
				case 1:
				try
				{
					ref_obj.integration = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossIntegralRewardData , field：integration , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*領取積分*/
				break;
				case 2:
				try
				{
					 ref_obj.fromItemID = null;
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossIntegralRewardData , field：fromItemID , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*獎勵編號*/
				break;
				default:Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}

}
