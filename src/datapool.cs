/*
 * Turns delimiter-separated settings text into arrays of plain data objects, one class per table:
 * notifications, reward entries, miscellaneous settings, PVP daily quests, PVP score changes, PVP
 * ranking rewards and PVP scene entries. Each class has the same two static methods.
 * InstantiateObjBySwitchCaseEnumAll splits the text into lines, reads the first line as the header
 * of column names, and gets FieldInfo objects for them through Utility. It then builds one object
 * per remaining line by calling SetField. SetField splits that line into tokens and uses a switch
 * on column position to parse each token into the matching field, logging any failure instead of
 * throwing it. String fields may be passed through LanguageModule for translation.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Reflection;

// 推播提示選單
public class NotificationData
{
	/// <summary>
	/// Each field's position in this list matches a case number in SetField: groupID is case 0 and
	/// repeat is case 8. A new column needs both a field and a matching case, or its values fall
	/// into the default branch.
	/// </summary>
	public	int		groupID;		// 類型
	public	int		id;		// 流水號
	/// <summary>
	/// SetField looks for this LanguageCheck attribute through reflection. When it finds it, it
	/// replaces the raw text with LanguageModule's converted text, except when the current language
	/// is zhtw.
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public	string		title;		// 標題
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public	string		message;		// 內容
	public	int		systemId;		// 系統ID
	public	int		type;		// 種類
	public	int		value;		// 參數
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public	string		time;		// 時間
	public	int		repeat;		// 是否重複

	public static NotificationData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText){
		List<NotificationData> resultRefList = new List<NotificationData>();
		// allLines[0] is read with no length check, so the parsed text must contain at least a
		// header line. With only a header, the loop body never runs and an empty array is
		// returned.
		string[] allLines = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();
		string[] fieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// The resulting FieldInfo array is indexed by column position inside SetField. Entry i has
		// to describe the field that case i assigns, so the attribute lookups use the right field.
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(NotificationData) , allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		// Starts at 1 so the header row is never parsed as data.
		for( int index = 1; index < allLines.Length; index++ ){
			NotificationData tempData = new NotificationData();
			SetField( ref tempData , fieldNames , fieldInfos , allLines[index] );
			resultRefList.Add(tempData);
		}
		return resultRefList.ToArray();
	}
	
	/// <summary>
	/// Fills one object from one data line. The token at position i goes to the field handled by
	/// case i, so columns are matched by order, not by header name. Each case catches its own
	/// exceptions, so one bad token leaves that field at its default, logs the table, field and
	/// value, and the remaining tokens are still parsed.
	/// </summary>
	static void SetField(ref NotificationData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine){
		// Every character in the splitter string acts as a separator. Empty entries are kept, so
		// two adjacent separators give an empty token, which makes int.Parse throw and log for a
		// numeric column.
		string[] tempSplitSTR_SettingsArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// The loop runs once per token, not once per field. A line with too few tokens leaves the
		// trailing fields at their defaults, and a line with too many sends the extras to the
		// default case.
		for( int fieldIndex = 0; fieldIndex < tempSplitSTR_SettingsArray.Length; fieldIndex++ ){
			switch(fieldIndex){
			case 0: 	// groupID		
				// int.Parse accepts only integer text that fits in an int. For "abc" it throws
				// FormatException, and for "3000000000" it throws OverflowException. Either one is
				// caught and logged, and groupID stays 0.
				try{
ref_obj.groupID  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：NotificationData , field：groupID , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 1: 	// id		
				try{
ref_obj.id  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：NotificationData , field：id , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 2: 	// title		
				try{
ref_obj.title  =  tempSplitSTR_SettingsArray[fieldIndex];
// When the language is zhtw, this break leaves the switch and the raw token stays as the value. No
// attribute lookup or conversion happens.
if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) break;
// Goes through every custom attribute on the field's FieldInfo. Each matching LanguageCheck
// attribute converts the original token, not the previously converted value, so several matches
// give the same result as one.
foreach( Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[fieldIndex]) ){
	// A token of "NULL" (in any letter case) or "-1" is treated as an empty marker. It skips
	// conversion, so the field keeps the marker text exactly as read.
	if( tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("NULL") || tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("-1") ) continue;
	if( attr.GetType() == typeof( LanguageCheckAttribute ) 
	) {
	ref_obj.title = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempSplitSTR_SettingsArray[fieldIndex]);
				}
}
				}catch( Exception e ){
					// This catch also covers failures inside the attribute lookup or
					// ConvertToTargetLanguage. title has already been assigned the raw token, so
					// it keeps that untranslated text.
					Debug.LogErrorFormat( "excel：NotificationData , field：title , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 3: 	// message		
				try{
// message follows the same rules as title: raw text first, then conversion unless the language is
// zhtw or the token is a NULL or -1 marker.
ref_obj.message  =  tempSplitSTR_SettingsArray[fieldIndex];
if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) break;
foreach( Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[fieldIndex]) ){
	if( tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("NULL") || tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("-1") ) continue;
	if( attr.GetType() == typeof( LanguageCheckAttribute ) 
	) {
	ref_obj.message = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempSplitSTR_SettingsArray[fieldIndex]);
				}
}
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：NotificationData , field：message , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 4: 	// systemId		
				try{
ref_obj.systemId  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：NotificationData , field：systemId , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 5: 	// type		
				try{
ref_obj.type  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：NotificationData , field：type , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 6: 	// value		
				try{
ref_obj.value  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：NotificationData , field：value , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 7: 	// time		
				try{
// The conversion goes to the field named in this case. Copying a case to add a new string column
// means changing both the assignment here and the one inside the loop.
ref_obj.time  =  tempSplitSTR_SettingsArray[fieldIndex];
if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) break;
foreach( Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[fieldIndex]) ){
	if( tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("NULL") || tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("-1") ) continue;
	if( attr.GetType() == typeof( LanguageCheckAttribute ) 
	) {
	ref_obj.time = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempSplitSTR_SettingsArray[fieldIndex]);
				}
}
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：NotificationData , field：time , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 8: 	// repeat		
				try{
ref_obj.repeat  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：NotificationData , field：repeat , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			// Reached once for each token past the last known column. For example, a line with 11
			// tokens logs the mismatch error twice, for positions 9 and 10, and the first nine
			// fields are still filled.
			default:
				Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}

}

// 獎勵類型
public class OtherRewardData
{
	/// <summary>
	/// The order of these four fields matches cases 0 to 3 in this class's SetField. All four are
	/// integers, so every token goes through int.Parse.
	/// </summary>
	public	int		otherRewardID;		// 流水號
	public	int		chgToObjID;		// 物件ID
	public	int		minAmount;		// 數量-最小值
	public	int		maxAmount;		// 數量-最大值

	/// <summary>
	/// Same header-then-rows flow as the other tables. The resulting objects are standalone and are
	/// not linked to the rewardPack or attachReward fields of the PVP classes, which SetField sets
	/// to null.
	/// </summary>
	public static OtherRewardData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText){
		List<OtherRewardData> resultRefList = new List<OtherRewardData>();
		string[] allLines = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();
		string[] fieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(OtherRewardData) , allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		for( int index = 1; index < allLines.Length; index++ ){
			OtherRewardData tempData = new OtherRewardData();
			SetField( ref tempData , fieldNames , fieldInfos , allLines[index] );
			resultRefList.Add(tempData);
		}
		return resultRefList.ToArray();
	}
	
	static void SetField(ref OtherRewardData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine){
		string[] tempSplitSTR_SettingsArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for( int fieldIndex = 0; fieldIndex < tempSplitSTR_SettingsArray.Length; fieldIndex++ ){
			switch(fieldIndex){
			case 0: 	// otherRewardID		
				try{
ref_obj.otherRewardID  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：OtherRewardData , field：otherRewardID , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 1: 	// chgToObjID		
				try{
ref_obj.chgToObjID  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：OtherRewardData , field：chgToObjID , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 2: 	// minAmount		
				try{
// minAmount and maxAmount are parsed separately. This method does not compare them, so whatever
// the text gives is stored.
ref_obj.minAmount  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：OtherRewardData , field：minAmount , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 3: 	// maxAmount		
				try{
ref_obj.maxAmount  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：OtherRewardData , field：maxAmount , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			// More than four tokens on a line send each extra token here. For example, five tokens
			// log one error, and the first four values are still kept.
			default:
				Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}

}
// 其他設定ID
public class OtherSettingsData
{
	/// <summary>
	/// Only the two integer columns are parsed as numbers. str and str_jp are kept as text.
	/// </summary>
	public	int		otherSettingsID;		// 流水號
	public	int		value;		// 參數
	/// <summary>
	/// str has no LanguageCheck attribute, so the attribute loop in SetField finds no match and the
	/// raw token is what remains.
	/// </summary>
	public	string		str;		//argv
	public	string		str_jp;		//argv

	public static OtherSettingsData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText){
		List<OtherSettingsData> resultRefList = new List<OtherSettingsData>();
		string[] allLines = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();
		string[] fieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(OtherSettingsData) , allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		for( int index = 1; index < allLines.Length; index++ ){
			OtherSettingsData tempData = new OtherSettingsData();
			SetField( ref tempData , fieldNames , fieldInfos , allLines[index] );
			resultRefList.Add(tempData);
		}
		return resultRefList.ToArray();
	}
	
	static void SetField(ref OtherSettingsData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine){
		string[] tempSplitSTR_SettingsArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for( int fieldIndex = 0; fieldIndex < tempSplitSTR_SettingsArray.Length; fieldIndex++ ){
			switch(fieldIndex){
			case 0: 	// otherSettingsID		
				try{
ref_obj.otherSettingsID  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：OtherSettingsData , field：otherSettingsID , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 1: 	// value		
				try{
ref_obj.value  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：OtherSettingsData , field：value , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 2: 	// str		
				try{
// The loop below runs for str but changes nothing, because only a LanguageCheckAttribute triggers
// conversion and this field has none.
ref_obj.str  =  tempSplitSTR_SettingsArray[fieldIndex];
if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) break;
foreach( Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[fieldIndex]) ){
	if( tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("NULL") || tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("-1") ) continue;
	if( attr.GetType() == typeof( LanguageCheckAttribute ) 
	) {
	ref_obj.str = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempSplitSTR_SettingsArray[fieldIndex]);
				}
}
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：OtherSettingsData , field：str , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 3: 	// str_jp		
				try{
// str_jp is handled like str. In every language, including zhtw, it keeps the raw token.
ref_obj.str_jp  =  tempSplitSTR_SettingsArray[fieldIndex];
if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) break;
foreach( Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[fieldIndex]) ){
	if( tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("NULL") || tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("-1") ) continue;
	if( attr.GetType() == typeof( LanguageCheckAttribute ) 
	) {
	ref_obj.str_jp = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempSplitSTR_SettingsArray[fieldIndex]);
				}
}
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：OtherSettingsData , field：str_jp , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			default:
				Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}

}
// PVP每日任務
public class PVPAchieveData
{
	/// <summary>
	/// Field positions here match cases 0 to 7. questText is the only field marked for language
	/// conversion. actionID and actionTarget are text that stays as read.
	/// </summary>
	public	int		pvpAchieveID;		// 唯一識別碼，數字為日期，如：20160101
	public	int		questOrder;		// 任務順序，由小到大
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public	string		questText;		// 說明
	public	string		actionID;		// 執行條件
	public	string		actionTarget;		// 目標
	public	int		count;		// 獎勵種類數量
	/// <summary>
	/// rewardPack is never filled from the text. SetField assigns null to it whatever its column
	/// holds.
	/// </summary>
	public	List<OtherRewardData>		rewardPack;		// 獎勵包
	/// <summary>
	/// achieve is an sbyte, so its token must be an integer from -128 to 127.
	/// </summary>
	public	sbyte		achieve;		// 是否達成

	/// <summary>
	/// Same header-then-rows flow. Objects are kept in file order and are not sorted by questOrder
	/// here.
	/// </summary>
	public static PVPAchieveData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText){
		List<PVPAchieveData> resultRefList = new List<PVPAchieveData>();
		string[] allLines = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();
		string[] fieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(PVPAchieveData) , allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		for( int index = 1; index < allLines.Length; index++ ){
			PVPAchieveData tempData = new PVPAchieveData();
			SetField( ref tempData , fieldNames , fieldInfos , allLines[index] );
			resultRefList.Add(tempData);
		}
		return resultRefList.ToArray();
	}
	
	static void SetField(ref PVPAchieveData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine){
		string[] tempSplitSTR_SettingsArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for( int fieldIndex = 0; fieldIndex < tempSplitSTR_SettingsArray.Length; fieldIndex++ ){
			switch(fieldIndex){
			case 0: 	// pvpAchieveID		
				try{
ref_obj.pvpAchieveID  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPAchieveData , field：pvpAchieveID , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 1: 	// questOrder		
				try{
ref_obj.questOrder  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPAchieveData , field：questOrder , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 2: 	// questText		
				try{
ref_obj.questText  =  tempSplitSTR_SettingsArray[fieldIndex];
// questText is the only field in this class with LanguageCheck. Outside zhtw, any token other than
// the NULL or -1 markers is replaced by the converted text.
if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) break;
foreach( Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[fieldIndex]) ){
	if( tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("NULL") || tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("-1") ) continue;
	if( attr.GetType() == typeof( LanguageCheckAttribute ) 
	) {
	ref_obj.questText = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempSplitSTR_SettingsArray[fieldIndex]);
				}
}
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPAchieveData , field：questText , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 3: 	// actionID		
				try{
// actionID has no LanguageCheck attribute. Outside zhtw the loop runs but finds no match, so the
// token is kept as read.
ref_obj.actionID  =  tempSplitSTR_SettingsArray[fieldIndex];
if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) break;
foreach( Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[fieldIndex]) ){
	if( tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("NULL") || tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("-1") ) continue;
	if( attr.GetType() == typeof( LanguageCheckAttribute ) 
	) {
	ref_obj.actionID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempSplitSTR_SettingsArray[fieldIndex]);
				}
}
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPAchieveData , field：actionID , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 4: 	// actionTarget		
				try{
ref_obj.actionTarget  =  tempSplitSTR_SettingsArray[fieldIndex];
if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) break;
foreach( Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[fieldIndex]) ){
	if( tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("NULL") || tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("-1") ) continue;
	if( attr.GetType() == typeof( LanguageCheckAttribute ) 
	) {
	ref_obj.actionTarget = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempSplitSTR_SettingsArray[fieldIndex]);
				}
}
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPAchieveData , field：actionTarget , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 5: 	// count		
				try{
ref_obj.count  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPAchieveData , field：count , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 6: 	// rewardPack		
				try{
// The column's token is not read. rewardPack is set to null, and the catch here has nothing in the
// assignment that could throw.
ref_obj.rewardPack  =  null;
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPAchieveData , field：rewardPack , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 7: 	// achieve		
				try{
// sbyte.Parse throws OverflowException for out-of-range text such as "200", or FormatException for
// text such as "yes". achieve then stays 0 after the error is logged.
ref_obj.achieve  =  sbyte.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPAchieveData , field：achieve , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			default:
				Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}

}
// PVP積分變化
public class PVPRankRenewData
{
	/// <summary>
	/// All three fields are integers, in positions 0 to 2. SetField reads and stores each one
	/// separately, with no rule linking the two scores.
	/// </summary>
	public	int		pvpRankRenewID;		// 唯一識別碼
	public	int		beforeScore;		// 擊殺者PVP積分
	public	int		afterScore;		// 被擊敗者PVP積分

	/// <summary>
	/// Same flow as the other tables: one object per data line after the header.
	/// </summary>
	public static PVPRankRenewData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText){
		List<PVPRankRenewData> resultRefList = new List<PVPRankRenewData>();
		string[] allLines = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();
		string[] fieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(PVPRankRenewData) , allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		for( int index = 1; index < allLines.Length; index++ ){
			PVPRankRenewData tempData = new PVPRankRenewData();
			SetField( ref tempData , fieldNames , fieldInfos , allLines[index] );
			resultRefList.Add(tempData);
		}
		return resultRefList.ToArray();
	}
	
	static void SetField(ref PVPRankRenewData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine){
		string[] tempSplitSTR_SettingsArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for( int fieldIndex = 0; fieldIndex < tempSplitSTR_SettingsArray.Length; fieldIndex++ ){
			switch(fieldIndex){
			case 0: 	// pvpRankRenewID		
				try{
ref_obj.pvpRankRenewID  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPRankRenewData , field：pvpRankRenewID , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 1: 	// beforeScore		
				try{
ref_obj.beforeScore  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPRankRenewData , field：beforeScore , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 2: 	// afterScore		
				try{
ref_obj.afterScore  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPRankRenewData , field：afterScore , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			// A line with more than three tokens logs this error once per extra token. The first
			// three values are still stored.
			default:
				Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}

}
// PVP結算獎勵
public class PVPRewardData
{
	/// <summary>
	/// Positions 0 to 3 are integers parsed from the text. Position 4, attachReward, is set to null
	/// rather than parsed.
	/// </summary>
	public	int		pvpRewardID;		// 唯一識別碼
	public	int		pvpRewardType;		// 不同狀態下的數值。1
	public	int		startRanking;		// 排名區間-起始。1
	public	int		endRanking;		// 排名區間-結束。5
	public	OtherRewardData		attachReward;		// 額外掉落

	/// <summary>
	/// Same header-then-rows flow. The startRanking and endRanking values are stored as read, with
	/// no checks on their order or range.
	/// </summary>
	public static PVPRewardData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText){
		List<PVPRewardData> resultRefList = new List<PVPRewardData>();
		string[] allLines = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();
		string[] fieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(PVPRewardData) , allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		for( int index = 1; index < allLines.Length; index++ ){
			PVPRewardData tempData = new PVPRewardData();
			SetField( ref tempData , fieldNames , fieldInfos , allLines[index] );
			resultRefList.Add(tempData);
		}
		return resultRefList.ToArray();
	}
	
	static void SetField(ref PVPRewardData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine){
		string[] tempSplitSTR_SettingsArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for( int fieldIndex = 0; fieldIndex < tempSplitSTR_SettingsArray.Length; fieldIndex++ ){
			switch(fieldIndex){
			case 0: 	// pvpRewardID		
				try{
ref_obj.pvpRewardID  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPRewardData , field：pvpRewardID , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 1: 	// pvpRewardType		
				try{
ref_obj.pvpRewardType  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPRewardData , field：pvpRewardType , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 2: 	// startRanking		
				try{
ref_obj.startRanking  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPRewardData , field：startRanking , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 3: 	// endRanking		
				try{
ref_obj.endRanking  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPRewardData , field：endRanking , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 4: 	// attachReward		
				try{
// The token at position 4 is not read, and attachReward is null for every row.
ref_obj.attachReward  =  null;
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPRewardData , field：attachReward , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			default:
				Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}

}
// PVP場景列表
public class PVPScenesData
{
	/// <summary>
	/// The two scene names are marked for language conversion. mapAssetID carries an AssetIDCheck
	/// attribute, which SetField does not act on, and camera has no attribute.
	/// </summary>
	public	int		scenesID;		// 流水號(唯一)
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public	string		scenesName1;		// 地圖名稱1
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public	string		scenesName2;		// 地圖名稱2
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public	string		mapAssetID;		// 資源檔名
	public	string		camera;		//攝影機坐標

	/// <summary>
	/// Same flow: the header gives the FieldInfo list and each later line gives one PVPScenesData
	/// in file order.
	/// </summary>
	public static PVPScenesData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText){
		List<PVPScenesData> resultRefList = new List<PVPScenesData>();
		string[] allLines = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();
		string[] fieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(PVPScenesData) , allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		for( int index = 1; index < allLines.Length; index++ ){
			PVPScenesData tempData = new PVPScenesData();
			SetField( ref tempData , fieldNames , fieldInfos , allLines[index] );
			resultRefList.Add(tempData);
		}
		return resultRefList.ToArray();
	}
	
	static void SetField(ref PVPScenesData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine){
		string[] tempSplitSTR_SettingsArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for( int fieldIndex = 0; fieldIndex < tempSplitSTR_SettingsArray.Length; fieldIndex++ ){
			switch(fieldIndex){
			case 0: 	// scenesID		
				try{
ref_obj.scenesID  =  int.Parse(tempSplitSTR_SettingsArray[fieldIndex]);
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPScenesData , field：scenesID , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 1: 	// scenesName1		
				try{
// scenesName1 and scenesName2 each follow the title rules: raw text, then conversion unless the
// language is zhtw or the token is a NULL or -1 marker.
ref_obj.scenesName1  =  tempSplitSTR_SettingsArray[fieldIndex];
if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) break;
foreach( Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[fieldIndex]) ){
	if( tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("NULL") || tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("-1") ) continue;
	if( attr.GetType() == typeof( LanguageCheckAttribute ) 
	) {
	ref_obj.scenesName1 = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempSplitSTR_SettingsArray[fieldIndex]);
				}
}
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPScenesData , field：scenesName1 , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 2: 	// scenesName2		
				try{
ref_obj.scenesName2  =  tempSplitSTR_SettingsArray[fieldIndex];
if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) break;
foreach( Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[fieldIndex]) ){
	if( tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("NULL") || tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("-1") ) continue;
	if( attr.GetType() == typeof( LanguageCheckAttribute ) 
	) {
	ref_obj.scenesName2 = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempSplitSTR_SettingsArray[fieldIndex]);
				}
}
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPScenesData , field：scenesName2 , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 3: 	// mapAssetID		
				try{
// The loop only reacts to LanguageCheckAttribute, so the AssetIDCheck attribute on mapAssetID is
// ignored here and the asset name keeps its raw text.
ref_obj.mapAssetID  =  tempSplitSTR_SettingsArray[fieldIndex];
if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) break;
foreach( Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[fieldIndex]) ){
	if( tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("NULL") || tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("-1") ) continue;
	if( attr.GetType() == typeof( LanguageCheckAttribute ) 
	) {
	ref_obj.mapAssetID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempSplitSTR_SettingsArray[fieldIndex]);
				}
}
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPScenesData , field：mapAssetID , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			case 4: 	// camera		
				try{
// camera is stored as one unparsed string. It is not split into coordinates here, and it is never
// converted because it has no attributes.
ref_obj.camera  =  tempSplitSTR_SettingsArray[fieldIndex];
if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) break;
foreach( Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[fieldIndex]) ){
	if( tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("NULL") || tempSplitSTR_SettingsArray[fieldIndex].ToUpper().Equals("-1") ) continue;
	if( attr.GetType() == typeof( LanguageCheckAttribute ) 
	) {
	ref_obj.camera = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempSplitSTR_SettingsArray[fieldIndex]);
				}
}
				}catch( Exception e ){
					Debug.LogErrorFormat( "excel：PVPScenesData , field：camera , value = {0} , Error：{1}" , tempSplitSTR_SettingsArray[fieldIndex].ToString() , e.ToString() );
				}
				break;
			// Handles tokens past position 4 by logging the mismatch once per extra token. The
			// five known fields are still filled.
			default:
				Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}

}
