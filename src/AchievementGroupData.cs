/*
 * Parses a delimited text table into AchievementGroupData objects. The first line is a header
 * checked against the class's fields, and each later line becomes one object in file order.
 * SetField walks a line's cells by index. It parses groupID as int and undoneHide as sbyte, stores
 * name and depiction with optional translation, and leaves medalID and categoryID null without
 * reading their cells. Any cell that fails is logged and skipped, so the remaining cells of that
 * row are still applied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using System.Linq;

public class AchievementGroupData {	// 成就資料表
	public int groupID;	// 群組ID
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string name;	// 成就名稱
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string depiction;	// 成就描述
	public MedalData medalID;	// 命名由 medalID_"對應整數值"
	public sbyte undoneHide;	// 0為僅參考用，1為沒達成時隱藏
	public AchievementCategoryData categoryID;	// 類別

	public static AchievementGroupData[] InstantiateObjBySwitchCaseEnumAll( string iAllDataText ) {
		List<AchievementGroupData> mList = new List<AchievementGroupData>();
		string[] mLines = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();

		string[] mTokenStrs_Title = mLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		// SetField reads attributes from this array by column index, so it must stay aligned with
		// the header's column order.
		FieldInfo[] mFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof( AchievementGroupData ), mLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );

		// 略過第一行的 label
		for ( int i = 1 ; i < mLines.Length ; ++i ) {
			AchievementGroupData mAchievementGroupData = new AchievementGroupData();
			SetField( ref mAchievementGroupData, mTokenStrs_Title, mFieldInfos, mLines[ i ] );
			mList.Add( mAchievementGroupData );
		}

		return mList.ToArray();
	}

	static void SetField( ref AchievementGroupData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine ) {
		// Positions 0 to 5 map to the six fields in declaration order; any reordering of the
		// table's columns must be matched in the switch.
		string[] mTokenStrs = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		AchievementGroupData mAchievementGroupData = ref_obj;
		for ( int j = 0 ; j < mTokenStrs.Length ; ++j ) {
			switch ( j ) {
				case 0:
					// int
					try {
						mAchievementGroupData.groupID = int.Parse( mTokenStrs[ j ] );
					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementGroupData , field：groupID , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}
					break;

				case 1:
					// string


					try {
						mAchievementGroupData.name = mTokenStrs[ j ];
						// When the current language is zhtw the raw cell is final; continue
						// resumes the for loop at the next column rather than leaving the switch.
						if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {

							continue;
						}
						Attribute[] attributes = Attribute.GetCustomAttributes( iFieldInfos[ j ] );//取得目前欄位的屬性
						if ( mTokenStrs[ j ].ToUpper().Equals( "NULL" ) || mTokenStrs[ j ].ToUpper().Equals( "-1" ) ) {
							continue;//空值跳過不處理
						}
						foreach ( var kvp in attributes ) {
							if ( kvp.GetType() == typeof( LanguageCheckAttribute ) ) { //有定義LanguageCheck的欄位
								// Both name and depiction carry LanguageCheckAttribute. For other
								// languages each is replaced by ConvertToTargetLanguage of the raw
								// cell, unless the cell is a NULL or -1 marker.
								mAchievementGroupData.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( ( mTokenStrs[ j ] ) );
							}
						}

					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementGroupData , field：name , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}
					break;
				case 2:
					// string


					try {
						mAchievementGroupData.depiction = mTokenStrs[ j ];
						if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {

							continue;
						}
						Attribute[] attributes = Attribute.GetCustomAttributes( iFieldInfos[ j ] );//取得目前欄位的屬性
						if ( mTokenStrs[ j ].ToUpper().Equals( "NULL" ) || mTokenStrs[ j ].ToUpper().Equals( "-1" ) ) {
							continue;//空值跳過不處理
						}
						foreach ( var kvp in attributes ) {
							if ( kvp.GetType() == typeof( LanguageCheckAttribute ) ) { //有定義LanguageCheck的欄位
								mAchievementGroupData.depiction = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( ( mTokenStrs[ j ] ) );
							}
						}

					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementGroupData , field：depiction , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}
					break;
				case 3:
					// medalID 
					try {
						// The cell's text is not used here; medalID is null after this step.
						mAchievementGroupData.medalID = null; //使用medalID 存取string[] -->MedalData_medalID


					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementGroupData , field：medalID , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}

					break;
				case 4:
					// sbyte
					try {
						// sbyte.Parse accepts -128 to 127. "1" gives 1, while "200" raises
						// OverflowException, which is logged, and undoneHide stays 0.
						mAchievementGroupData.undoneHide = sbyte.Parse( mTokenStrs[ j ] );
					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementGroupData , field：undoneHide , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}
					break;
				case 5:
					// categoryID 
					try {
						// Like medalID, categoryID is set to null and its cell is ignored.
						mAchievementGroupData.categoryID = null; //使用categoryID 存取string[] -->AchievementCategoryData_categoryID


					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementGroupData , field：categoryID , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}

					break;
				default:
					// Logged once per cell past the sixth.
					Debug.LogError( "資料數量與欄位數量不符" );
					break;
			}//end switch( j ){

		}
	}//end of "static void SetField(  ref AchievementGroupData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine ){"
}
