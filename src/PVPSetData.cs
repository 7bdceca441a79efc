/*
 * Builds PVPSetData records from a delimited settings text: the first line names the columns, and
 * every later line becomes one record. InstantiateObjBySwitchCaseEnumAll splits the text into
 * lines, reads the header once, and hands each data line to SetField. SetField fills the three int
 * fields by column position. It logs, rather than throws, any value that fails to parse, so one
 * bad cell never stops the load.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// pvp設定檔
/// Assets::basecode_rps::Code::GameData::PVPSetData.cs
/// </summary>
public class PVPSetData
{
    /// <summary>
    /// pvp set id
    /// </summary>
    public int pvpSetID;

    /// <summary>
    /// 勝利判定所需能量
    /// </summary>
    public int victoryScore;

    /// <summary>
    /// 失敗判定所需能量
    /// </summary>
    public int failScore;

    public static PVPSetData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<PVPSetData> _objDatas = new List<PVPSetData>();

        string[] _tokenStrLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] _firstLineTokens_FieldName = _tokenStrLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(PVPSetData), _tokenStrLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        // Starting at 1 skips the header, so a text holding only the header returns an empty
        // array.
        for (int _line = 1; _line < _tokenStrLines.Length; _line++)
        {
            var _obj = new PVPSetData();

            SetField(ref _obj, _firstLineTokens_FieldName, _fieldInfos, _tokenStrLines[_line]);

            _objDatas.Add(_obj);
        }

        return _objDatas.ToArray();
    }

    //需為Static才能被"反射"
    private static void SetField(ref PVPSetData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] _oneLineTokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // Columns map to fields by position alone, not by header name. For example, tokens 3, 100
        // and -50 give pvpSetID 3, victoryScore 100 and failScore -50. A fourth token reaches
        // default and logs the mismatch error, and a missing third token leaves failScore at 0.
        for (int _fieldNum = 0; _fieldNum < _oneLineTokens.Length; _fieldNum++)
        {
            switch (_fieldNum)
            {
                case 0: //pvpSetID
                try
                {
                    // A token that int.Parse rejects, such as the empty token from two adjacent
                    // splitters, is logged below. The field stays 0 while later columns still
                    // load.
                    ref_obj.pvpSetID = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PVPSetData , field：pvpSetID , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 1: //victoryScore
                try
                {
                    ref_obj.victoryScore = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PVPSetData , field：victoryScore , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 2: //failScore
                try
                {
                    ref_obj.failScore = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PVPSetData , field：failScore , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
