/*
 * Loads PVPTrainerData records from a settings text made of a header line plus one row per record.
 * InstantiateObjBySwitchCaseEnumAll reads the header once and passes each data line to SetField.
 * SetField assigns four int columns and one int-array column by position, and cuts the array
 * column a second time with the array splitter. Parse errors are logged per field with the
 * offending value and never abort the load, so a bad cell simply leaves its field at the default.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// pvp訓練師設定
/// Assets::basecode_rps::Code::GameData::PVPTrainerData.cs
/// </summary>
public class PVPTrainerData
{
    /// <summary>
    /// pvp trainer id
    /// </summary>
	public int pvpTrainerID;

    public int lowerCPBound;
    public int trainerLV;
    public int trainerStar;
    /// <summary>
    /// Filled from a single column whose elements are joined by the array splitter; it stays null
    /// when that column is absent or any element fails to parse.
    /// </summary>
    public int[] trainerTeam;

    public static PVPTrainerData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<PVPTrainerData> _objDatas = new List<PVPTrainerData>();

        string[] _tokenStrLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] _firstLineTokens_FieldName = _tokenStrLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(PVPTrainerData), _tokenStrLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        // Each non-header line becomes a fresh object, and the returned array keeps the order of
        // the lines.
        for (int _line = 1; _line < _tokenStrLines.Length; _line++)
        {
            var _obj = new PVPTrainerData();

            SetField(ref _obj, _firstLineTokens_FieldName, _fieldInfos, _tokenStrLines[_line]);

            _objDatas.Add(_obj);
        }

        return _objDatas.ToArray();
    }

    //需為Static才能被"反射"
    private static void SetField(ref PVPTrainerData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] _oneLineTokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // The column index, not the header text, picks the field. The data columns must therefore
        // stay in the order pvpTrainerID, lowerCPBound, trainerLV, trainerStar, trainerTeam,
        // whatever the header says.
        for (int _fieldNum = 0; _fieldNum < _oneLineTokens.Length; _fieldNum++)
        {
            switch (_fieldNum)
            {
                case 0: //pvpTrainerID
                try
                {
                    // As in every int case here, a failed parse is logged and leaves the field at
                    // 0, then the loop moves on to the next column.
                    ref_obj.pvpTrainerID = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PVPTrainerData , field：pvpTrainerID , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 1: //lowerCPBound
                try
                {
                    ref_obj.lowerCPBound = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PVPTrainerData , field：lowerCPBound , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 2: //trainerLV
                try
                {
                    ref_obj.trainerLV = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PVPTrainerData , field：trainerLV , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 3: //trainerStar
                try
                {
                    ref_obj.trainerStar = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PVPTrainerData , field：trainerStar , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 4: //trainerTeam
                try
                {
                    // For example, a token holding 12, 7 and 30 joined by the array splitter
                    // yields {12, 7, 30}. A token containing no array splitter gives a one-element
                    // array.
                    string[] _splitTokens = _oneLineTokens[_fieldNum].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
    
                    int[] _result_ = new int[_splitTokens.Length];
                    for (int _i = 0 ; _i < _splitTokens.Length ; _i++)
                    {
                        _result_[_i] = int.Parse(_splitTokens[_i]);
                    } //end for _i

                    // The array is assigned only after every element parses. One bad element, such
                    // as an empty piece between two splitters, therefore leaves trainerTeam null
                    // rather than partly filled.
                    ref_obj.trainerTeam = _result_;
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PVPTrainerData , field：trainerTeam , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                default:
                    // Reached when a line has more than five tokens; each extra token logs this
                    // error once and is otherwise ignored.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
