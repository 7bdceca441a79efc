/*
 * Loads skill-group rows from the text table: the first line is the header, and each later line
 * becomes one SkillGroupData. InstantiateObjBySwitchCaseEnumAll builds the list, and SetField
 * fills each object by column position. Only the skillGroupID column is parsed from the text. The
 * SkillData slots (normal, crit, active, loop, two passives, awakening, awakening sub and phase2)
 * are set to null whatever their tokens say, so after loading a record holds only its ID.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class SkillGroupData
{
    // ________________________________________________________________________________
    //原始field

    /// <summary>
    /// 技能組合ID
    /// </summary>
    public int skillGroupID;

    /// <summary>
    /// 普攻
    /// </summary>
    public SkillData normalAtk;

    /// <summary>
    /// 暴擊普攻
    /// </summary>
    public SkillData critAtk;

    /// <summary>
    /// 主動技能
    /// </summary>
    public SkillData activeSkill;

    /// <summary>
    /// 固有技能
    /// </summary>
    public SkillData loopSkill;

    /// <summary>
    /// 被動技能1
    /// </summary>
    public SkillData passive1Skill;

    /// <summary>
    /// 被動技能2
    /// </summary>
    public SkillData passive2Skill;

    /// <summary>
    /// 覺醒技能
    /// </summary>
    public SkillData awakeningSkill;

    /// <summary>
    /// 覺醒副技能
    /// </summary>
    public SkillData awakeningSubSkill;

    /// <summary>
    /// 階段技
    /// </summary>
    public SkillData phase2;

    // ________________________________________________________________________________
    //實作function

    /// <summary>
    /// 用原本field準備要instantiate的物件
    /// </summary>
    public static SkillGroupData[] InstantiateObjBySwitchCaseEnumAll ( string iAllDataText )
    {
        // Gets one SkillGroupData per data line, in the order of the text; the header line at
        // index 0 is not added.
        List<SkillGroupData> _appliedList = new List<SkillGroupData> ();

        //將全部的字串內容先分行(切除#與/n)
        string[] _datasLines = SettingsTextParser.ParseToLines ( iAllDataText ).ToArray ();
        //將表格最上面一行的欄位名稱以pipe符號切開排成一line
        string[] _fieldNames = _datasLines[ 0 ].Split ( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray () );
        //取得欄位集合資訊,判斷casing
        FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings ( typeof ( SkillGroupData ), _datasLines[ 0 ].Split ( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray () ) );

        //一行一行處理各自的資料
        for ( int _dataLIndex = 1 ; _dataLIndex < _datasLines.Length ; _dataLIndex++ )
        {
            // Each row starts from a new object, so its SkillData fields are null before SetField
            // runs.
            SkillGroupData _newObj = new SkillGroupData ();

            // The header split and the FieldInfo array are passed with every row, but SetField
            // assigns by token index alone.
            SetField ( ref _newObj, _fieldNames, _fieldInfos, _datasLines[ _dataLIndex ] );

            _appliedList.Add ( _newObj );
        }

        // Duplicate skillGroupID values stay as separate entries; nothing here looks up or merges
        // by ID.
        return _appliedList.ToArray ();
    }

    /// <summary>
    /// 給予field資料並指派
    /// </summary>
    private static void SetField ( ref SkillGroupData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine )
    {
        //將此行各欄位資訊分隔進行初始化賦值
        string[] _tokensOfData = iTokenStrOneLine.Split ( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray () );

        // Runs once per token: a row with more than 10 tokens reaches default, while a shorter row
        // simply stops early.
        for ( int _tFieldIndex = 0 ; _tFieldIndex < _tokensOfData.Length ; _tFieldIndex++ )
        {
            switch ( _tFieldIndex )
            {

                case 0://skillGroupID
                    // A bad ID token such as an empty string is logged with its raw text, and
                    // skillGroupID stays 0.
                    try { ref_obj.skillGroupID = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillGroupData , field：skillGroupID , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 1://normalAtk
                    // The token in this column is not read; the slot is always set to null, and
                    // the same holds for every SkillData case below.
                    try { ref_obj.normalAtk = null; }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillGroupData , field：normalAtk , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 2://critAtk
                    try { ref_obj.critAtk = null; }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillGroupData , field：critAtk , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 3://activeSkill
                    try { ref_obj.activeSkill = null; }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillGroupData , field：activeSkill , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 4://loopSkill
                    try { ref_obj.loopSkill = null; }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillGroupData , field：loopSkill , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 5://passive1Skill
                    try { ref_obj.passive1Skill = null; }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillGroupData , field：passive1Skill , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 6://passive2Skill
                    try { ref_obj.passive2Skill = null; }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillGroupData , field：passive2Skill , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 7://awakeningSkill
                    try { ref_obj.awakeningSkill = null; }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillGroupData , field：awakeningSkill , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 8://awakeningSubSkill
                    try { ref_obj.awakeningSubSkill = null; }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillGroupData , field：awakeningSubSkill , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 9://phase2
                    // phase2 is also cleared to null, so no column from the table ends up in a
                    // SkillData slot.
                    try { ref_obj.phase2 = null; }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillGroupData , field：phase2 , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                default:
                    // Each token past index 9 logs this message once, so two extra columns give
                    // two log lines.
                    UnityEngine.Debug.LogError ( "資料數量與欄位數量不符" );
                    break;

            }
        }
    }

}
