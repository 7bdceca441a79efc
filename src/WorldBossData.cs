/*
 * Holds one world boss stage row read from a text table, and turns a whole table into an array of
 * such rows. InstantiateObjBySwitchCaseEnumAll splits the text into lines and uses the first line
 * as the header for a reflection field lookup. It hands every later line to SetField. SetField
 * splits a line into cells and assigns them by column position through a switch: it parses
 * numbers, runs some text through LanguageModule and leaves reference-typed fields null. A cell
 * that fails to parse is logged and its field keeps its default, so loading goes on.
 * GetBossBattleType maps the stored type byte onto eWorldBossType.
 */
using System.Collections.Generic;

public class WorldBossData
{
	public int bossID; // 魔王Id
	/// <summary>
	/// If this cell fails to parse, the field stays 0, and GetBossBattleType then reports the boss
	/// as Atk.
	/// </summary>
	public sbyte bossType; // 魔王屬性
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string description; // 魔王關卡說明
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string bossDesc1; // 魔王屬性說明
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string bossDesc2; // 魔王屬性說明2
	public int timeLimit; // 關卡時間(秒)
	public int baseScore; // 關卡結束判斷基礎分數
	
	public int boss1_LimitLv; // 等級比例限制
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string boss1_LvDesc; // 等級比例限制
	/// <summary>
	/// SetField never reads cell 9 into this field and leaves it null, as it does for
	/// boss1_EnemyType and bossBuff.
	/// </summary>
	public RoleMainData boss1_Info; // 魔王設定
	public int boss1_StarRank; // 角色星數
	public int boss1_Lv; // 角色等級
	public EnemyTypeData boss1_EnemyType; // 敵人強度
	public WorldBossBuffData bossBuff; // 魔王Buff
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string battleStage; // 戰鬥場景
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string battleRoomInCamera; // 讀取比較DRoom scene
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string bgm; // 背景音樂 Asset id
	
	#region 自製
	/// <summary>
	/// Max is the count of real types and the exclusive upper bound in GetBossBattleType; Null is
	/// what that method returns for anything outside 0 to Max-1.
	/// </summary>
	public enum eWorldBossType : int
	{
		Null = -1,
		Atk = 0,	// 攻擊
		Def = 1,	// 防禦
		Max = 2,	// 魔王屬性最大數
	}

	/// <summary>
	/// Range-checks the raw byte before casting: 0 gives Atk and 1 gives Def, while -1 or 5 fall
	/// outside [0, Max) and give Null, so an unknown table value never becomes an undeclared enum
	/// value.
	/// </summary>
	public eWorldBossType GetBossBattleType()
	{
		if (bossType < 0 || bossType >= (int)eWorldBossType.Max)
		{
			return eWorldBossType.Null;
		}
		return (eWorldBossType)bossType;
	}
	#endregion
	
	#region 資料轉換程式
	/// <summary>
	/// Builds one WorldBossData per data line, in line order, and returns them as an array; a table
	/// with only a header gives an empty array. The header is read by indexing the first parsed
	/// line, so if SettingsTextParser returns no lines at all, that index throws before any row is
	/// built.
	/// </summary>
	public static WorldBossData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<WorldBossData> _dataList = new List<WorldBossData>();

		// Every line SettingsTextParser returns after the first is treated as a data row.
		string[] _parsedLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

		// get first line, which is field name line
		string[] _fieldNames = _parsedLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		// get field info by field name line using reflection
		System.Reflection.FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(WorldBossData),
			_parsedLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		for (int i = 1; i < _parsedLines.Length; i++) // start from second line to skip field name line
		{
			// A fresh object per row means that fields whose cells are missing or fail to parse
			// stay at 0 or null, instead of carrying values over from the previous row.
			WorldBossData _worldBossData = new WorldBossData();

			// 欄位指定，強制型態轉換
			SetField(ref _worldBossData, _fieldNames, _fieldInfos, _parsedLines[i]);
			_dataList.Add(_worldBossData);
		}

		return _dataList.ToArray();
	}
	
	/// <summary>
	/// Assigns cells by position, not by header name: cell 0 goes to bossID, cell 1 to bossType,
	/// and so on through cell 16, bgm, so table columns must stay in this order. A row with fewer
	/// cells leaves the later fields at their defaults. iFieldInfos is indexed by the same position
	/// to look up each field's attributes.
	/// </summary>
	private static void SetField(ref WorldBossData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] _fieldValues = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < _fieldValues.Length; ++i)
		{
			switch (i)
			{
			case 0:	// bossID
				try { 
					// int.Parse throws on an empty or non-numeric cell; the catch logs the table,
					// field, value and exception, and bossID stays 0.
					ref_obj.bossID = int.Parse(_fieldValues[i]);
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：bossID , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 1:	// bossType
				try { 
					// sbyte.Parse also throws for numbers outside -128 to 127, such as 200, which
					// leaves bossType at 0.
					ref_obj.bossType = sbyte.Parse(_fieldValues[i]);
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：bossType , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 2:	// description
				try {
					// 語系檔效能優化，繁中不需再重新取多語系檔文字
					ref_obj.description = _fieldValues[i];
					// The raw cell was stored first, so it remains the value when the language is
					// zhtw, when the cell is NULL or -1, or when the lookup throws.
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {
					} else {
						// Only a LanguageCheck attribute on the field info at this position
						// triggers conversion; other attributes are passed over, and a cell
						// reading NULL or -1 in any letter case is never looked up.
						foreach( System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[i]) ) {
							if( _fieldValues[i].ToUpper().Equals("NULL") || _fieldValues[i].ToUpper().Equals("-1") ) {
								continue;
							}
							
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								// The raw cell text is the lookup input, and the converted result
								// replaces the raw value.
								ref_obj.description = LanguageModule.Ins.ConvertToTargetLanguage(_fieldValues[i]);
							}
						}
					}
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：description , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 3:	// bossDesc1
				try {
					// 語系檔效能優化，繁中不需再重新取多語系檔文字
					ref_obj.bossDesc1 = _fieldValues[i];
					// Same language handling as description: the raw text is kept for zhtw, for
					// NULL or -1, or when conversion fails.
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {
					} else {
						foreach( System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[i]) ) {
							if( _fieldValues[i].ToUpper().Equals("NULL") || _fieldValues[i].ToUpper().Equals("-1") ) {
								continue;
							}
							
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								ref_obj.bossDesc1 = LanguageModule.Ins.ConvertToTargetLanguage(_fieldValues[i]);
							}
						}
					}
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：bossDesc1 , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 4:	// bossDesc2
				try {
					// 語系檔效能優化，繁中不需再重新取多語系檔文字
					ref_obj.bossDesc2 = _fieldValues[i];
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {
					} else {
						foreach( System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[i]) ) {
							if( _fieldValues[i].ToUpper().Equals("NULL") || _fieldValues[i].ToUpper().Equals("-1") ) {
								continue;
							}
							
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								ref_obj.bossDesc2 = LanguageModule.Ins.ConvertToTargetLanguage(_fieldValues[i]);
							}
						}
					}
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：bossDesc2 , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 5:	// timeLimit
				try { 
					// A bad time limit leaves timeLimit at 0 and the row still loads.
					ref_obj.timeLimit = int.Parse(_fieldValues[i]);
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：timeLimit , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 6:	// baseScore
				try { 
					ref_obj.baseScore = int.Parse(_fieldValues[i]);
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：baseScore , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 7:	// boss1_LimitLv
				try { 
					ref_obj.boss1_LimitLv = int.Parse(_fieldValues[i]);
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：boss1_LimitLv , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 8:	// boss1_LvDesc
				try {
					// 語系檔效能優化，繁中不需再重新取多語系檔文字
					ref_obj.boss1_LvDesc = _fieldValues[i];
					// Same language handling as description.
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {
					} else {
						foreach( System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[i]) ) {
							if( _fieldValues[i].ToUpper().Equals("NULL") || _fieldValues[i].ToUpper().Equals("-1") ) {
								continue;
							}
							
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								ref_obj.boss1_LvDesc = LanguageModule.Ins.ConvertToTargetLanguage(_fieldValues[i]);
							}
						}
					}
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：boss1_LvDesc , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 9:	// boss1_Info
				try { 
					// The cell is not read, so boss1_Info is null after parsing whatever the table
					// holds, and this try has nothing that can fail.
					ref_obj.boss1_Info = null;
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：boss1_Info , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 10:	// boss1_StarRank
				try { 
					ref_obj.boss1_StarRank = int.Parse(_fieldValues[i]);
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：boss1_StarRank , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 11:	// boss1_Lv
				try { 
					ref_obj.boss1_Lv = int.Parse(_fieldValues[i]);
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：boss1_Lv , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 12:	// boss1_EnemyType
				try { 
					ref_obj.boss1_EnemyType = null;
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：boss1_EnemyType , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 13:	// bossBuff
				try { 
					ref_obj.bossBuff = null;
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：bossBuff , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 14:	// battleStage
				try {
					// 語系檔效能優化，繁中不需再重新取多語系檔文字
					ref_obj.battleStage = _fieldValues[i];
					// battleStage, battleRoomInCamera and bgm are declared with AssetIDCheck and
					// no LanguageCheck. When iFieldInfos[i] is this field's info, the loop below
					// finds no match and the asset id stays as written.
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {
					} else {
						foreach( System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[i]) ) {
							if( _fieldValues[i].ToUpper().Equals("NULL") || _fieldValues[i].ToUpper().Equals("-1") ) {
								continue;
							}
							
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								ref_obj.battleStage = LanguageModule.Ins.ConvertToTargetLanguage(_fieldValues[i]);
							}
						}
					}
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：battleStage , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 15:	// battleRoomInCamera
				try {
					// 語系檔效能優化，繁中不需再重新取多語系檔文字
					ref_obj.battleRoomInCamera = _fieldValues[i];
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {
					} else {
						foreach( System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[i]) ) {
							if( _fieldValues[i].ToUpper().Equals("NULL") || _fieldValues[i].ToUpper().Equals("-1") ) {
								continue;
							}
							
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								ref_obj.battleRoomInCamera = LanguageModule.Ins.ConvertToTargetLanguage(_fieldValues[i]);
							}
						}
					}
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：battleRoomInCamera , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 16:	// bgm
				try {
					// 語系檔效能優化，繁中不需再重新取多語系檔文字
					ref_obj.bgm = _fieldValues[i];
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {
					} else {
						foreach( System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[i]) ) {
							if( _fieldValues[i].ToUpper().Equals("NULL") || _fieldValues[i].ToUpper().Equals("-1") ) {
								continue;
							}
							
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								ref_obj.bgm = LanguageModule.Ins.ConvertToTargetLanguage(_fieldValues[i]);
							}
						}
					}
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossData , field：bgm , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			// Reached once for each cell beyond index 16, so a row of 18 cells logs twice; the
			// extra cells are otherwise ignored.
			default:
				UnityEngine.Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}
	#endregion
}
