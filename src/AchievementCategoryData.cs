/*
 * Builds the AchievementCategoryData array from a delimited text table. The first line is a header
 * checked against the class's fields, and every following line becomes one object. SetField splits
 * a line and assigns cells by position, column 0 to categoryID and column 1 to categoryName. It
 * translates the name unless the current language is zhtw or the cell is a NULL or -1 marker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using System.Linq;

public class AchievementCategoryData {	// 成就類別
	public int categoryID;
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string categoryName;

	public static AchievementCategoryData[] InstantiateObjBySwitchCaseEnumAll( string iAllDataText ) {
		List<AchievementCategoryData> mList = new List<AchievementCategoryData>();
		string[] mLines = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();

		string[] mTokenStrs_Title = mLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		FieldInfo[] mFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof( AchievementCategoryData ), mLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );

		// 略過第一行的 label
		for ( int i = 1 ; i < mLines.Length ; ++i ) {
			AchievementCategoryData mAchievementCategoryData = new AchievementCategoryData();
			// The object is added even when SetField logged errors for some of its cells.
			SetField( ref mAchievementCategoryData, mTokenStrs_Title, mFieldInfos, mLines[ i ] );
			mList.Add( mAchievementCategoryData );
		}

		return mList.ToArray();
	}

	static void SetField( ref AchievementCategoryData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine ) {
		string[] mTokenStrs = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		AchievementCategoryData mAchievementCategoryData = ref_obj;
		for ( int j = 0 ; j < mTokenStrs.Length ; ++j ) {
			switch ( j ) {
				case 0:
					// int
					try {
						// A cell such as "abc" or "3000000000" throws here; the error is logged
						// and categoryID stays 0.
						mAchievementCategoryData.categoryID = int.Parse( mTokenStrs[ j ] );
					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementCategoryData , field：categoryID , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}
					break;

				case 1:
					// string


					try {
						mAchievementCategoryData.categoryName = mTokenStrs[ j ];
						if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {

							// On zhtw the raw name is final, and continue moves the outer loop to
							// the next column.
							continue;
						}
						// Looking up iFieldInfos[1] throws if the header check returned fewer
						// entries; the catch logs it and categoryName keeps the raw cell set
						// above.
						Attribute[] attributes = Attribute.GetCustomAttributes( iFieldInfos[ j ] );//取得目前欄位的屬性
						if ( mTokenStrs[ j ].ToUpper().Equals( "NULL" ) || mTokenStrs[ j ].ToUpper().Equals( "-1" ) ) {
							continue;//空值跳過不處理
						}
						foreach ( var kvp in attributes ) {
							if ( kvp.GetType() == typeof( LanguageCheckAttribute ) ) { //有定義LanguageCheck的欄位
								mAchievementCategoryData.categoryName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( ( mTokenStrs[ j ] ) );
							}
						}

					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AchievementCategoryData , field：categoryName , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}
					break;
				default:
					// Logged once for every cell after the second, for example twice for a
					// four-cell row.
					Debug.LogError( "資料數量與欄位數量不符" );
					break;
			}//end switch( j ){

		}
	}//end of "static void SetField(  ref AchievementCategoryData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine ){"
}
