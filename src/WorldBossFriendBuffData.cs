/*
 * Loads friend buff rows for world boss fights from a text table.
 * InstantiateObjBySwitchCaseEnumAll treats the first line as the header, builds a new object for
 * each later line and lets SetField assign cells by position. The numeric columns friendBuffID,
 * buff_CurAmount and buffRank are parsed with int.Parse. The currency, skill and effect columns
 * are skipped, and those fields stay null. No field here goes through language conversion.
 */
using System.Collections.Generic;

public class WorldBossFriendBuffData
{
	public int friendBuffID; // 好友Buff
	public ItemData buff_Currency; // 魔王Buff貨幣
	public int buff_CurAmount; // 魔王Buff消耗貨幣量
	public SkillData buff; // Buff技能
	public SkillVFXData buffVfx; // BOSS Buff特效
	public int buffRank; // Buff強度
	
	#region 資料轉換程式
	/// <summary>
	/// Returns one entry per data line, in table order.
	/// </summary>
	public static WorldBossFriendBuffData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<WorldBossFriendBuffData> _dataList = new List<WorldBossFriendBuffData>();

		string[] _parsedLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

		// get first line, which is field name line
		string[] _fieldNames = _parsedLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		// get field info by field name line using reflection
		System.Reflection.FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(WorldBossFriendBuffData),
			_parsedLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		for (int i = 1; i < _parsedLines.Length; i++) // start from second line to skip field name line
		{
			WorldBossFriendBuffData _worldBossFriendBuffData = new WorldBossFriendBuffData();

			// 欄位指定，強制型態轉換
			SetField(ref _worldBossFriendBuffData, _fieldNames, _fieldInfos, _parsedLines[i]);
			_dataList.Add(_worldBossFriendBuffData);
		}

		return _dataList.ToArray();
	}
	
	/// <summary>
	/// Column order is fixed by the switch: 0 id, 1 currency, 2 amount, 3 skill, 4 effect, 5 rank.
	/// A six-cell row reaches every case, and a seventh cell logs a count mismatch.
	/// </summary>
	private static void SetField(ref WorldBossFriendBuffData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] _fieldValues = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < _fieldValues.Length; ++i)
		{
			switch (i)
			{
			case 0:	// friendBuffID
				try { 
					ref_obj.friendBuffID = int.Parse(_fieldValues[i]);
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossFriendBuffData , field：friendBuffID , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 1:	// buff_Currency
				try { 
					// Set to null without reading the cell, as are buff and buffVfx below.
					ref_obj.buff_Currency = null;
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossFriendBuffData , field：buff_Currency , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 2:	// buff_CurAmount
				try { 
					// A bad amount, such as an empty cell, is logged and leaves buff_CurAmount at
					// 0, so the row still loads with a zero cost.
					ref_obj.buff_CurAmount = int.Parse(_fieldValues[i]);
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossFriendBuffData , field：buff_CurAmount , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 3:	// buff
				try { 
					ref_obj.buff = null;
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossFriendBuffData , field：buff , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 4:	// buffVfx
				try { 
					ref_obj.buffVfx = null;
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossFriendBuffData , field：buffVfx , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
				}
				break;

			case 5:	// buffRank
				try { 
					// Same as the amount: a failed parse leaves buffRank at 0.
					ref_obj.buffRank = int.Parse(_fieldValues[i]);
				} catch(System.Exception ex) {
					UnityEngine.Debug.LogErrorFormat("excel：WorldBossFriendBuffData , field：buffRank , value = {0} , Error：{1}", _fieldValues[i].ToString(), ex.ToString());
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
