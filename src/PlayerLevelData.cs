/*
 * Turns a settings text into PlayerLevelData records, one per line after a header line of column
 * names. InstantiateObjBySwitchCaseEnumAll splits the text into lines, resolves the header's field
 * infos, and calls SetField once per data line. SetField walks the row's tokens by position: it
 * parses six int columns and splits one column into an int array. Every failure is caught and
 * logged with the field name and raw value, leaving that field at its default while the rest of
 * the row still loads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 玩家升等資料
/// Assets::basecode_rps::Code::GameData::PlayerLevelData.cs
/// </summary>
public class PlayerLevelData
{
    /// <summary>
    /// 玩家等級
    /// </summary>
    public int playerLV;

    /// <summary>
    /// 玩家累積經驗值
    /// </summary>
    public int playerEXPSum;
    public int maxEnergy;
    public int energyFeedback;

    /// <summary>
    /// 寶可夢可達最高等級
    /// </summary>
    public int roleLVMax;
    public int[] allowSystem1;

    /// <summary>
    /// 使用金幣可購買資源
    /// </summary>
    public int coinBuyAmount;

    /// <summary>
    /// Returns one PlayerLevelData per data line, in line order. An empty input fails on the header
    /// read, and a header-only input returns an empty array.
    /// </summary>
    public static PlayerLevelData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<PlayerLevelData> _objDatas = new List<PlayerLevelData>();

        string[] _tokenStrLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        // String.Split is given a char array here, so every character of the splitter string
        // separates tokens, not the string as a whole.
        string[] _firstLineTokens_FieldName = _tokenStrLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(PlayerLevelData), _tokenStrLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (int _line = 1; _line < _tokenStrLines.Length; _line++)
        {
            var _obj = new PlayerLevelData();

            SetField(ref _obj, _firstLineTokens_FieldName, _fieldInfos, _tokenStrLines[_line]);

            _objDatas.Add(_obj);
        }

        return _objDatas.ToArray();
    }

    //需為Static才能被"反射"
    private static void SetField(ref PlayerLevelData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // The row gets the same char-set split, so adjacent splitter characters produce an empty
        // token that int.Parse will reject.
        string[] _oneLineTokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // Seven columns are expected: positions 0 to 6 map to playerLV, playerEXPSum, maxEnergy,
        // energyFeedback, roleLVMax, allowSystem1 and coinBuyAmount. A row of five tokens leaves
        // allowSystem1 null and coinBuyAmount 0.
        for (int _fieldNum = 0; _fieldNum < _oneLineTokens.Length; _fieldNum++)
        {
            switch (_fieldNum)
            {
                case 0: //playerLV
                try
                {
                    ref_obj.playerLV = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PlayerLevelData , field：playerLV , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 1: //playerEXPSum
                try
                {
                    // int.Parse limits each value to the Int32 range. A cumulative total such as
                    // 3000000000 throws OverflowException, is logged, and leaves playerEXPSum at
                    // 0.
                    ref_obj.playerEXPSum = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PlayerLevelData , field：playerEXPSum , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 2: //maxEnergy
                try
                {
                    ref_obj.maxEnergy = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PlayerLevelData , field：maxEnergy , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 3: //energyFeedback
                try
                {
                    ref_obj.energyFeedback = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PlayerLevelData , field：energyFeedback , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 4: //roleLVMax
                try
                {
                    ref_obj.roleLVMax = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PlayerLevelData , field：roleLVMax , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 5: //allowSystem1
                try
                {
                    // allowSystem1 holds a list inside one column, cut again with the array
                    // splitter. An empty column still yields one empty piece, which fails to
                    // parse.
                    string[] _splitTokens = _oneLineTokens[_fieldNum].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
    
                    int[] _result_ = new int[_splitTokens.Length];
                    for (int _i = 0 ; _i < _splitTokens.Length ; _i++)
                    {
                        _result_[_i] = int.Parse(_splitTokens[_i]);
                    } //end for _i

                    // Assigned only after the whole loop succeeds, so any bad element leaves
                    // allowSystem1 null instead of a partial array.
                    ref_obj.allowSystem1 = _result_;
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PlayerLevelData , field：allowSystem1 , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 6: //coinBuyAmount
                try
                {
                    // coinBuyAmount is the last mapped column; a new column placed after it would
                    // fall into default until a case is added for it.
                    ref_obj.coinBuyAmount = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PlayerLevelData , field：coinBuyAmount , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                default:
                    // Tokens past position 6 each log this error and are dropped.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
