/*
 * Loads world boss group rows from a text table and returns them as an array.
 * InstantiateObjBySwitchCaseEnumAll takes the first line as the header and passes each later line
 * to SetField, which maps cells to fields by position. The bossID and dropItems columns hold
 * lists; each cell is split again on the array splitter and parsed into an int array. restrainID,
 * special_EnemyType, bossBuff and friendBuff are left null. Text columns are kept or converted
 * depending on the current language and the field's attributes.
 */
using System.Collections.Generic;

public class WorldBossGroupData
{
	public int bossGroupID; // 魔王Group ID
	/// <summary>
	/// Filled from cell 1 as a list of ids; it stays null if any id in the list fails to parse.
	/// </summary>
	public int[] bossID; // 魔王Id陣列
	public SpecialRestrainData restrainID; // 魔王剋制相性
	public string restrainDesc; // 魔王剋制說明
	public EnemyTypeData special_EnemyType; // 敵人強度
	public int[] dropItems; // Boss戰掉落道具
	public WorldBossBuffData bossBuff; // 魔王Buff
	public WorldBossFriendBuffData friendBuff; // 好友Buff
	public string bannerName; // 魔王討伐--魔王一覽--Banner名稱
	
	#region 資料轉換程式
	/// <summary>
	/// One WorldBossGroupData per data line, in table order; a header-only table gives an empty
	/// array.
	/// </summary>
	public static WorldBossGroupData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<WorldBossGroupData> _dataList = new List<WorldBossGroupData>();

		string[] _parsedLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

		// get first line, which is field name line
		string[] _fieldNames = _parsedLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		// get field info by field name line using reflection
		System.Reflection.FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(WorldBossGroupData),
			_parsedLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		for (int i = 1; i < _parsedLines.Length; i++) // start from second line to skip field name line
		{
			WorldBossGroupData _worldBossGroupData = new WorldBossGroupData();

			// 欄位指定，強制型態轉換
			SetField(ref _worldBossGroupData, _fieldNames, _fieldInfos, _parsedLines[i]);
			_dataList.Add(_worldBossGroupData);
		}

		return _dataList.ToArray();
	}
	
	/// <summary>
	/// Cell positions 0 through 8 match the case order. Each cell beyond 8 logs a count mismatch,
	/// and fewer cells leave the trailing fields unset.
	/// </summary>
	private static void SetField(ref WorldBossGroupData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] _fieldValues = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < _fieldValues.Length; ++i)
		{
			switch (i)
			{
			case 0:	// bossGroupID
				try { 
					ref_obj.bossGroupID = int.Parse(_fieldValues[i]);
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossGroupData , field：bossGroupID , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 1:	// bossID
				try { 
					// The cell is split on the array splitter, not the field splitter, so a cell
					// holding three ids with that splitter between them gives a three-element
					// array.
					string[] _fieldValue = _fieldValues[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
					int[] _subValues = new int[_fieldValue.Length];
					for (int j = 0; j < _fieldValue.Length; ++j)
					{
						// One bad element throws out of the loop before the assignment, so bossID
						// stays null rather than partly filled. An empty cell splits into one
						// empty string and fails the same way.
						_subValues[j] = int.Parse(_fieldValue[j]);
					}
					ref_obj.bossID = _subValues;
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossGroupData , field：bossID , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 2:	// restrainID
				try { 
					// The cell is ignored, and restrainID is null after parsing.
					ref_obj.restrainID = null;
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossGroupData , field：restrainID , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 3:	// restrainDesc
				try {
					// 語系檔效能優化，繁中不需再重新取多語系檔文字
					ref_obj.restrainDesc = _fieldValues[i];
					// restrainDesc is declared without LanguageCheck. When iFieldInfos[3] is its
					// info, the loop outside zhtw finds no match and the raw text stays.
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {
					} else {
						foreach( System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[i]) ) {
							if( _fieldValues[i].ToUpper().Equals("NULL") || _fieldValues[i].ToUpper().Equals("-1") ) {
								continue;
							}
							
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								ref_obj.restrainDesc = LanguageModule.Ins.ConvertToTargetLanguage(_fieldValues[i]);
							}
						}
					}
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossGroupData , field：restrainDesc , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 4:	// special_EnemyType
				try { 
					ref_obj.special_EnemyType = null;
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossGroupData , field：special_EnemyType , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 5:	// dropItems
				try { 
					string[] _fieldValue = _fieldValues[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
					int[] _subValues = new int[_fieldValue.Length];
					for (int j = 0; j < _fieldValue.Length; ++j)
					{
						// Same all-or-nothing parse as bossID: dropItems is set only once every
						// element parses.
						_subValues[j] = int.Parse(_fieldValue[j]);
					}
					ref_obj.dropItems = _subValues;
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossGroupData , field：dropItems , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 6:	// bossBuff
				try { 
					ref_obj.bossBuff = null;
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossGroupData , field：bossBuff , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 7:	// friendBuff
				try { 
					// The friend buff cell is not read, so friendBuff is null here, just like
					// bossBuff.
					ref_obj.friendBuff = null;
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossGroupData , field：friendBuff , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 8:	// bannerName
				try {
					// 語系檔效能優化，繁中不需再重新取多語系檔文字
					ref_obj.bannerName = _fieldValues[i];
					// Like restrainDesc, bannerName carries no LanguageCheck attribute, so when
					// iFieldInfos[8] is its info it keeps the raw cell text in every language.
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {
					} else {
						foreach( System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[i]) ) {
							if( _fieldValues[i].ToUpper().Equals("NULL") || _fieldValues[i].ToUpper().Equals("-1") ) {
								continue;
							}
							
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								ref_obj.bannerName = LanguageModule.Ins.ConvertToTargetLanguage(_fieldValues[i]);
							}
						}
					}
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossGroupData , field：bannerName , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			default:
				UnityEngine.Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}
	#endregion
}
