/*
 * Turns a delimited text table into an array of AITextData, one object per data row.
 * InstantiateObjBySwitchCaseEnumAll treats the first line as a header and validates it against the
 * class's fields. It then passes each later line to SetField. SetField splits the line with the
 * same field splitter and fills fields purely by column position: textNum, text, speaker. A bad
 * cell is logged and skipped, so every row still yields an object, with untouched fields left at
 * their defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using System.Linq;

public class AITextData {	// 與 ai 聊天時顯示的泡泡對話,會隨機一句
	public int textNum;	// 文字編號
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string text;	// text
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string speaker;	// speaker

	public static AITextData[] InstantiateObjBySwitchCaseEnumAll( string iAllDataText ) {
		List<AITextData> mList = new List<AITextData>();
		// mLines[0] is read without a check, so the text must produce at least the header line; a
		// header-only table returns an empty array.
		string[] mLines = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();

		string[] mTokenStrs_Title = mLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		// SetField indexes this array by column number, so entry j has to describe column j.
		FieldInfo[] mFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof( AITextData ), mLines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );

		// 略過第一行的 label
		for ( int i = 1 ; i < mLines.Length ; ++i ) {
			AITextData mAITextData = new AITextData();
			SetField( ref mAITextData, mTokenStrs_Title, mFieldInfos, mLines[ i ] );
			mList.Add( mAITextData );
		}

		return mList.ToArray();
	}

	static void SetField( ref AITextData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine ) {
		// A row with fewer cells leaves the later fields unset; extra cells hit the default case.
		string[] mTokenStrs = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
		AITextData mAITextData = ref_obj;
		for ( int j = 0 ; j < mTokenStrs.Length ; ++j ) {
			switch ( j ) {
				case 0:
					// int
					try {
						// A cell such as "abc" throws here; the error is logged and textNum stays
						// 0.
						mAITextData.textNum = int.Parse( mTokenStrs[ j ] );
					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AITextData , field：textNum , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}
					break;

				case 1:
					// string


					try {
						// The raw cell is stored before any check, so a skip or exception below
						// leaves untranslated text. Each continue here moves the outer for loop to
						// the next column, bypassing the break.
						mAITextData.text = mTokenStrs[ j ];
						if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {

							continue;
						}
						Attribute[] attributes = Attribute.GetCustomAttributes( iFieldInfos[ j ] );//取得目前欄位的屬性
						// ToUpper makes the marker match case-insensitive, so "null" and "Null"
						// are also kept as-is.
						if ( mTokenStrs[ j ].ToUpper().Equals( "NULL" ) || mTokenStrs[ j ].ToUpper().Equals( "-1" ) ) {
							continue;//空值跳過不處理
						}
						foreach ( var kvp in attributes ) {
							if ( kvp.GetType() == typeof( LanguageCheckAttribute ) ) { //有定義LanguageCheck的欄位
								mAITextData.text = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( ( mTokenStrs[ j ] ) );
							}
						}

					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AITextData , field：text , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}
					break;
				case 2:
					// string


					try {
						mAITextData.speaker = mTokenStrs[ j ];
						if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {

							continue;
						}
						Attribute[] attributes = Attribute.GetCustomAttributes( iFieldInfos[ j ] );//取得目前欄位的屬性
						if ( mTokenStrs[ j ].ToUpper().Equals( "NULL" ) || mTokenStrs[ j ].ToUpper().Equals( "-1" ) ) {
							continue;//空值跳過不處理
						}
						foreach ( var kvp in attributes ) {
							if ( kvp.GetType() == typeof( LanguageCheckAttribute ) ) { //有定義LanguageCheck的欄位
								mAITextData.speaker = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( ( mTokenStrs[ j ] ) );
							}
						}

					} catch ( System.Exception e ) {
						Debug.LogErrorFormat( "excel：AITextData , field：speaker , value = {0} , Error：{1}", mTokenStrs[ j ].ToString(), e.ToString() );
					}
					break;
				default:
					Debug.LogError( "資料數量與欄位數量不符" );
					break;
			}//end switch( j ){

		}
	}//end of "static void SetField(  ref AITextData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine ){"
}
