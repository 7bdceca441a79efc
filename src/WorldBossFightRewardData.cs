/*
 * Loads reward rows for world boss fights from a text table. InstantiateObjBySwitchCaseEnumAll
 * skips the header line and passes each later line to SetField, which fills otherRewardID, itemID
 * and modelId by cell position. Parse failures are logged per cell and leave the field at its
 * default, so one bad cell does not stop the load.
 */
using System.Collections.Generic;

public class WorldBossFightRewardData
{
	public int otherRewardID; // 獎勵道具ID
	public ItemData itemID; // 道具種類
	public string modelId; // 模型Id
	
	#region 資料轉換程式
	/// <summary>
	/// Returns one entry per data line in table order; the first line only supplies header names
	/// for the reflection lookup.
	/// </summary>
	public static WorldBossFightRewardData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<WorldBossFightRewardData> _dataList = new List<WorldBossFightRewardData>();

		string[] _parsedLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

		// get first line, which is field name line
		string[] _fieldNames = _parsedLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		// get field info by field name line using reflection
		System.Reflection.FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(WorldBossFightRewardData),
			_parsedLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		for (int i = 1; i < _parsedLines.Length; i++) // start from second line to skip field name line
		{
			WorldBossFightRewardData _worldBossFightRewardData = new WorldBossFightRewardData();

			// 欄位指定，強制型態轉換
			SetField(ref _worldBossFightRewardData, _fieldNames, _fieldInfos, _parsedLines[i]);
			_dataList.Add(_worldBossFightRewardData);
		}

		return _dataList.ToArray();
	}
	
	/// <summary>
	/// Cell 0 is otherRewardID, cell 1 itemID and cell 2 modelId. Fewer cells leave later fields at
	/// their defaults, and each extra cell logs a count mismatch.
	/// </summary>
	private static void SetField(ref WorldBossFightRewardData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] _fieldValues = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < _fieldValues.Length; ++i)
		{
			switch (i)
			{
			case 0:	// otherRewardID
				try { 
					// A non-numeric or empty id is logged and leaves otherRewardID at 0.
					ref_obj.otherRewardID = int.Parse(_fieldValues[i]);
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossFightRewardData , field：otherRewardID , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 1:	// itemID
				try { 
					// The item cell is ignored and itemID is left null.
					ref_obj.itemID = null;
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossFightRewardData , field：itemID , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 2:	// modelId
				try {
					// 語系檔效能優化，繁中不需再重新取多語系檔文字
					ref_obj.modelId = _fieldValues[i];
					// modelId is declared without LanguageCheck, so outside zhtw the attribute
					// loop finds nothing to convert and the raw model id remains.
					if( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) {
					} else {
						foreach( System.Attribute attr in System.Attribute.GetCustomAttributes(iFieldInfos[i]) ) {
							if( _fieldValues[i].ToUpper().Equals("NULL") || _fieldValues[i].ToUpper().Equals("-1") ) {
								continue;
							}
							
							if (attr.GetType() == typeof(LanguageCheckAttribute)) {
								ref_obj.modelId = LanguageModule.Ins.ConvertToTargetLanguage(_fieldValues[i]);
							}
						}
					}
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossFightRewardData , field：modelId , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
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
