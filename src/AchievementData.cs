/*
 * Converts a delimited text table into AchievementData objects, one per line after the header. The
 * header is validated against the class's fields. SetField then fills each object strictly by
 * column index in the order subID, groupID, depiction, actionID, count, rewardItemID,
 * rewardItemCount. Integer columns go through int.Parse and string columns may be passed through
 * the language module. The two reference columns are not read at all: groupID and rewardItemID are
 * left null here. Parse failures are logged per cell without stopping the row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using System.Linq;

public class AchievementData {	// 成就表格
	public int subID;	// 細項編號，如果該項目沒有細項就填0，有多個就依序填入對應細項編號，ex:1號成就有兩個細項 subID欄位就=> 1;2
	public AchievementGroupData groupID;	// 對應 classify 中哪個ID的數值
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string depiction;	// 對應的 成就目的，使用者觀看字串描述
	public string actionID;	// 對應 ActionScript class name
	public int count;	// 需求次數
	public ItemData rewardItemID;	// 要進賬哪個 ItemData
	public int rewardItemCount;	// 補償數量

	public static AchievementData[] InstantiateObjBySwitchCaseEnumAll( string iAllDataText ) {
		List<AchievementData> mList = new List<AchievementData>();
		string[] mLines = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();

		string[] mTokenStrs_Title = mLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		// Entry j of this array is used in SetField to read column j's attributes, so its order
		// must follow the column order.
		FieldInfo[] mFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof( AchievementData ), mLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );

		// 略過第一行的 label
		for ( int i = 1 ; i < mLines.Length ; ++i ) {
			AchievementData mAchievementData = new AchievementData();
			SetField( ref mAchievementData, mTokenStrs_Title, mFieldInfos, mLines[ i ] );
			// Rows are appended in file order, so index k of the result comes from data line k+1.
			mList.Add( mAchievementData );
		}

		return mList.ToArray();
	}

	static void SetField( ref AchievementData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine ) {
		// Fields are assigned by position only, so a six-cell row leaves rewardItemCount at 0.
		string[] mTokenStrs = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		AchievementData mAchievementData = ref_obj;
		for ( int j = 0 ; j < mTokenStrs.Length ; ++j ) {
			switch ( j ) {
				case 0:
					// int
					try {
						mAchievementData.subID = int.Parse( mTokenStrs[ j ] );
					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementData , field：subID , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}
					break;

				case 1:
					// groupID 
					try {
						// The cell's text is ignored; groupID is set to null whatever the column
						// holds.
						mAchievementData.groupID = null; //使用groupID 存取string[] -->AchievementGroupData_groupID


					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementData , field：groupID , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}

					break;
				case 2:
					// string


					try {
						mAchievementData.depiction = mTokenStrs[ j ];
						// On zhtw the raw cell is kept, and continue jumps straight to the next
						// column of the outer loop.
						if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {

							continue;
						}
						Attribute[] attributes = Attribute.GetCustomAttributes( iFieldInfos[ j ] );//取得目前欄位的屬性
						if ( mTokenStrs[ j ].ToUpper().Equals( "NULL" ) || mTokenStrs[ j ].ToUpper().Equals( "-1" ) ) {
							continue;//空值跳過不處理
						}
						foreach ( var kvp in attributes ) {
							if ( kvp.GetType() == typeof( LanguageCheckAttribute ) ) { //有定義LanguageCheck的欄位
								mAchievementData.depiction = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( ( mTokenStrs[ j ] ) );
							}
						}

					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementData , field：depiction , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}
					break;
				case 3:
					// string


					try {
						// actionID carries no LanguageCheckAttribute, so outside zhtw the
						// attribute loop finds no match and the raw text is kept.
						mAchievementData.actionID = mTokenStrs[ j ];
						if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {

							continue;
						}
						Attribute[] attributes = Attribute.GetCustomAttributes( iFieldInfos[ j ] );//取得目前欄位的屬性
						if ( mTokenStrs[ j ].ToUpper().Equals( "NULL" ) || mTokenStrs[ j ].ToUpper().Equals( "-1" ) ) {
							continue;//空值跳過不處理
						}
						foreach ( var kvp in attributes ) {
							if ( kvp.GetType() == typeof( LanguageCheckAttribute ) ) { //有定義LanguageCheck的欄位
								mAchievementData.actionID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( ( mTokenStrs[ j ] ) );
							}
						}

					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementData , field：actionID , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}
					break;
				case 4:
					// int
					try {
						// For example, "5" gives 5; an empty cell throws FormatException, which is
						// logged, leaving count at 0.
						mAchievementData.count = int.Parse( mTokenStrs[ j ] );
					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementData , field：count , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}
					break;
				case 5:
					// rewardItemID 
					try {
						// As with groupID, this column's content is not parsed and rewardItemID
						// stays null.
						mAchievementData.rewardItemID = null; //使用rewardItemID 存取string[] -->ItemData_rewardItemID


					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementData , field：rewardItemID , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}

					break;
				case 6:
					// int
					try {
						mAchievementData.rewardItemCount = int.Parse( mTokenStrs[ j ] );
					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementData , field：rewardItemCount , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}
					break;
				default:
					// Fires for each cell beyond the seventh; the first seven are still applied.
					Debug.LogError( "資料數量與欄位數量不符" );
					break;
			}//end switch( j ){

		}
	}//end of "static void SetField(  ref AchievementData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine ){"
}
