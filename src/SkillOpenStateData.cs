/*
 * Loads skill-open rows from the text table and exposes their per-skill flags as one array.
 * InstantiateObjBySwitchCaseEnumAll reads the first line as the header, then SetField parses each
 * later line by column position into an int ID and seven sbyte flags. The field comments give the
 * convention 0 = open and 1 = closed. The skillOpenState getter packs the flags into a 9-slot
 * array in which some slots are fixed zeros.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class SkillOpenStateData
{
    // ________________________________________________________________________________
    //原始field

    /// <summary>
    /// 技能開啟條件ID
    /// </summary>
    public int skillOpenID;

    /// <summary>
    /// 普攻開啟條件       / 0 = 開啟 , 1 = 關閉
    /// </summary>
    public sbyte normalAtk;

    /// <summary>
    /// 主動攻擊開啟條件    / 0 = 開啟 , 1 = 關閉
    /// </summary>
    public sbyte activeSkill;

    /// <summary>
    /// 固有技能開啟條件    / 0 = 開啟 , 1 = 關閉
    /// </summary>
    public sbyte loopSkill;

    /// <summary>
    /// 被動技能1開啟條件   / 0 = 開啟 , 1 = 關閉
    /// </summary>
    public sbyte passive1Skill;

    /// <summary>
    /// 被動技能2開啟條件   / 0 = 開啟 , 1 = 關閉
    /// </summary>
    public sbyte passive2Skill;

    /// <summary>
    /// 階段2開啟條件       / 0 = 開啟 , 1 = 關閉
    /// </summary>
    public sbyte phase2;

    /// <summary>
    /// 覺醒時開啟條件       / 0 = 開啟 , 1 = 關閉
    /// </summary>
    public sbyte awakeningSkill;

    // ________________________________________________________________________________
    //自定義field&function

    /// <summary>
    /// 技能開啟狀態
    /// </summary>
    public sbyte[] skillOpenState
    {
        // Builds a new array on every read, so a caller that writes into the result does not
        // change the fields, and each read allocates.
        get
        {
            // Slots 1, 6 and 8 are constant 0, which the field comments read as open. phase2 is
            // parsed but not placed in this array.
            return new sbyte[]
            {
                this.normalAtk,         //index = 0 / 普攻
                0,                      //              暴擊普攻
                this.activeSkill,       //index = 2 / 主動技能
                this.loopSkill,         //index = 3 / 固有技能
                this.passive1Skill,     //index = 4 / 被動技能1
                this.passive2Skill,     //index = 5 / 被動技能2
                0,
                this.awakeningSkill,    //index = 7 / 覺醒技能
                0,
            };
        }
    }


    // ________________________________________________________________________________
    //實作function

    /// <summary>
    /// 用原本field準備要instantiate的物件
    /// </summary>
    public static SkillOpenStateData[] InstantiateObjBySwitchCaseEnumAll ( string iAllDataText )
    {
        // Gets one SkillOpenStateData per data line after the header, in text order.
        List<SkillOpenStateData> _appliedList = new List<SkillOpenStateData> ();

        //將全部的字串內容先分行(切除#與/n)
        string[] _datasLines = SettingsTextParser.ParseToLines ( iAllDataText ).ToArray ();
        //將表格最上面一行的欄位名稱以pipe符號切開排成一line
        string[] _fieldNames = _datasLines[ 0 ].Split ( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray () );
        //取得欄位集合資訊,判斷casing
        FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings ( typeof ( SkillOpenStateData ), _datasLines[ 0 ].Split ( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray () ) );

        //一行一行處理各自的資料
        for ( int _dataLIndex = 1 ; _dataLIndex < _datasLines.Length ; _dataLIndex++ )
        {
            // A new object per row, so the flags left unset by a short row stay 0, which the field
            // comments read as open.
            SkillOpenStateData _newObj = new SkillOpenStateData ();

            SetField ( ref _newObj, _fieldNames, _fieldInfos, _datasLines[ _dataLIndex ] );

            _appliedList.Add ( _newObj );
        }

        return _appliedList.ToArray ();
    }

    /// <summary>
    /// 給予field資料並指派
    /// </summary>
    private static void SetField ( ref SkillOpenStateData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine )
    {
        //將此行各欄位資訊分隔進行初始化賦值
        string[] _tokensOfData = iTokenStrOneLine.Split ( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray () );

        // Runs over the tokens in the row: index 8 and above go to default and log, and missing
        // tokens leave their flags at 0.
        for ( int _tFieldIndex = 0 ; _tFieldIndex < _tokensOfData.Length ; _tFieldIndex++ )
        {
            switch ( _tFieldIndex )
            {

                case 0://skillOpenID
                    // An unparsable ID is logged with its raw token and left at 0.
                    try { ref_obj.skillOpenID = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillOpenStateData , field：skillOpenID , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 1://normalAtk
                    // sbyte.Parse accepts only -128 to 127: a token of 200 throws
                    // OverflowException, which is logged, and the flag stays 0.
                    try { ref_obj.normalAtk = sbyte.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillOpenStateData , field：normalAtk , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 2://activeSkill
                    try { ref_obj.activeSkill = sbyte.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillOpenStateData , field：activeSkill , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 3://loopSkill
                    try { ref_obj.loopSkill = sbyte.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillOpenStateData , field：loopSkill , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 4://passive1Skill
                    try { ref_obj.passive1Skill = sbyte.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillOpenStateData , field：passive1Skill , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 5://passive2Skill
                    try { ref_obj.passive2Skill = sbyte.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillOpenStateData , field：passive2Skill , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 6://phase2
                    // phase2 is stored here, but the skillOpenState getter does not read it.
                    try { ref_obj.phase2 = sbyte.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillOpenStateData , field：phase2 , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 7://awakeningSkill
                    try { ref_obj.awakeningSkill = sbyte.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillOpenStateData , field：awakeningSkill , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                default:
                    // Logged once per token past index 7, e.g. once for a 9-token row.
                    UnityEngine.Debug.LogError ( "資料數量與欄位數量不符" );
                    break;

            }
        }
    }

}
