/*
 * Turns a settings table into WorldBossRankData objects. The first line is a header used to
 * resolve FieldInfos, and each later line is split and mapped to fields by column position in
 * SetField. Integer columns go through int.Parse. The two text columns marked with
 * LanguageCheckAttribute may be replaced by a converted string when the current language is not
 * zhtw. Each column has its own try/catch, so a bad value is logged with its raw text and only
 * that field keeps its default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
public class WorldBossRankData
{
	public int rankID; /*戰報序號*/
	public int worldBossRankLV; /*戰報轉換星數*/
	/// <summary>
	/// SetField reads this attribute from the FieldInfo at the column's index. Conversion of the
	/// name and the description therefore relies on the FieldInfos lining up with columns 2 and 6.
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string worldBossRankName; /*戰報名稱*/
	public int worldBossRankExp; /*獲得戰報經驗*/
	public EnemyTypeData worldBossFriBuff; /*增加攻擊威力*/
	public List<OtherRewardData> attachReward; /*道具獎勵*/
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string rankBuffDesc; /*說明*/

	public WorldBossRankData() {}

	/// <summary>
	/// Expects the header at index 0 of the parsed lines. Records follow from index 1 and come back
	/// in the same order, one object each.
	/// </summary>
	public static WorldBossRankData[] InstantiateObjBySwitchCaseEnumAll( string iAllDataText )
	{
		List<WorldBossRankData> wkListData = new List<WorldBossRankData>();
		string[] wkValiableLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] wkFields = wkValiableLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		FieldInfo[] wkFieldsInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof( WorldBossRankData ), wkValiableLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );
		for( int wkLineCounter = 1; wkLineCounter < wkValiableLines.Length; ++wkLineCounter )
		{
			WorldBossRankData wkData = new WorldBossRankData();
			SetField( ref wkData , wkFields , wkFieldsInfos , wkValiableLines[ wkLineCounter ] );
			wkListData.Add( wkData );
		}
		
		return wkListData.ToArray();
	}

	private static void SetField( ref WorldBossRankData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine )
	{
		// Seven columns are mapped, 0 to 6. Fewer tokens leave later fields at their defaults, and
		// each token past the seventh logs the mismatch error.
		string[] wkTokenStrOneLine = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		for( int wkCounter = 0; wkCounter < wkTokenStrOneLine.Length; ++wkCounter )
		{
			switch( wkCounter )
			{
				case 0:
				try
				{
					ref_obj.rankID = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossRankData , field：rankID , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*戰報序號*/
				break;
				case 1:
				try
				{
					ref_obj.worldBossRankLV = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossRankData , field：worldBossRankLV , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*戰報轉換星數*/
				break;
				case 2:
				try
				{
					ref_obj.worldBossRankName = wkTokenStrOneLine[ wkCounter ];
					// Outside zhtw, a token X on a field carrying LanguageCheckAttribute becomes
					// ConvertToTargetLanguage(X). NULL, null or -1 stays as that literal text
					// rather than a null reference. Under zhtw the token is always kept raw.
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
								ref_obj.worldBossRankName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(  wkTokenStrOneLine[ wkCounter ] );
							}
						}
					}
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossRankData , field：worldBossRankName , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*戰報名稱*/
				break;
				case 3:
				try
				{
					// Overflowing or non-numeric text is logged and leaves worldBossRankExp at 0.
					ref_obj.worldBossRankExp = int.Parse( wkTokenStrOneLine[ wkCounter ] );
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossRankData , field：worldBossRankExp , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*獲得戰報經驗*/
				break;
				case 4:
				try
				{
					 ref_obj.worldBossFriBuff = null;
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossRankData , field：worldBossFriBuff , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*增加攻擊威力*/
				break;
				case 5:
				try
				{
					 ref_obj.attachReward = null;
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossRankData , field：attachReward , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*道具獎勵*/
				break;
				case 6:
				try
				{
					ref_obj.rankBuffDesc = wkTokenStrOneLine[ wkCounter ];
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
					   {
						}
					else
					{
						foreach( Attribute attr in Attribute.GetCustomAttributes( iFieldInfos [	 wkCounter ] ) ) 
						{
							// This test sits inside the attribute loop, so it only matters when
							// the field has attributes to scan. It skips the conversion, but the
							// raw token assigned above remains.
							if( wkTokenStrOneLine [ wkCounter ].ToUpper().Equals( "NULL" ) || wkTokenStrOneLine [ wkCounter ].ToUpper().Equals( "-1" ) )
								continue;
							if( attr.GetType() == typeof( LanguageCheckAttribute ) ) 
							{
								ref_obj.rankBuffDesc = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(  wkTokenStrOneLine[ wkCounter ] );
							}
						}
					}
				}
				catch( System.Exception err )
				{
					Debug.LogErrorFormat("excel：WorldBossRankData , field：rankBuffDesc , value = {0} , Error：{1}" , wkTokenStrOneLine[ wkCounter ].ToString() , err.ToString());
				}

				/*說明*/
				break;
				default:Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}

}
