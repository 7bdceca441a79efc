/*
 * Loads skill-upgrade cost rows from the text table, one row per current skill level.
 * InstantiateObjBySwitchCaseEnumAll splits the text into lines, treats the first as the header,
 * and passes each later line to SetField. SetField parses six int columns by position. The
 * skillUpgradeCost getter places the five cost fields into a 9-slot array in which the other slots
 * are 0.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class SkillUpgradeCostData
{
    // ________________________________________________________________________________
    //原始field

    /// <summary>
    /// 技能目前等級
    /// </summary>
    public int skillNowLv;

    /// <summary>
    /// 主動技能升級消耗
    /// </summary>
    public int activeSkillCost;

    /// <summary>
    /// 固有技能升級消耗
    /// </summary>
    public int loopSkillCost;

    /// <summary>
    /// 被動技能1升級消耗
    /// </summary>
    public int passive1SkillCost;

    /// <summary>
    /// 被動技能2升級消耗
    /// </summary>
    public int passive2SkillCost;

    /// <summary>
    /// 覺醒時升級消耗
    /// </summary>
    public int awakeningSkillCost;

    // ________________________________________________________________________________
    //自定義field&function

    /// <summary>
    /// 全技能升級消耗陣列
    /// </summary>
    public int[] skillUpgradeCost
    {
        get
        {
            // A new array on every read; slots 0, 1, 6 and 8 are always 0, and a level's awakening
            // cost sits at index 7, not 6.
            return new int[]
            {
                0,                          //index = 0 / 普攻無法升級
                0,                          //            暴擊普攻無法升級
                this.activeSkillCost,       //index = 2 / 主動技能
                this.loopSkillCost,         //index = 3 / 固有技能
                this.passive1SkillCost,     //index = 4 / 被動技能1
                this.passive2SkillCost,     //index = 5 / 被動技能2
                0,
                this.awakeningSkillCost,     //index = 7 / 覺醒技能
                0,
            };
        }
    }


    // ________________________________________________________________________________
    //實作function

    /// <summary>
    /// 用原本field準備要instantiate的物件
    /// </summary>
    public static SkillUpgradeCostData[] InstantiateObjBySwitchCaseEnumAll ( string iAllDataText )
    {
        // Gets one entry per data line in text order; skillNowLv values are not checked for gaps
        // or duplicates.
        List<SkillUpgradeCostData> _appliedList = new List<SkillUpgradeCostData> ();

        //將全部的字串內容先分行(切除#與/n)
        string[] _datasLines = SettingsTextParser.ParseToLines ( iAllDataText ).ToArray ();
        //將表格最上面一行的欄位名稱以pipe符號切開排成一line
        string[] _fieldNames = _datasLines[ 0 ].Split ( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray () );
        //取得欄位集合資訊,判斷casing
        FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings ( typeof ( SkillUpgradeCostData ), _datasLines[ 0 ].Split ( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray () ) );

        //一行一行處理各自的資料
        for ( int _dataLIndex = 1 ; _dataLIndex < _datasLines.Length ; _dataLIndex++ )
        {
            // Costs missing from a short row stay 0, so the array getter also reports 0 for those
            // skills.
            SkillUpgradeCostData _newObj = new SkillUpgradeCostData ();

            SetField ( ref _newObj, _fieldNames, _fieldInfos, _datasLines[ _dataLIndex ] );

            _appliedList.Add ( _newObj );
        }

        return _appliedList.ToArray ();
    }

    /// <summary>
    /// 給予field資料並指派
    /// </summary>
    private static void SetField ( ref SkillUpgradeCostData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine )
    {
        //將此行各欄位資訊分隔進行初始化賦值
        string[] _tokensOfData = iTokenStrOneLine.Split ( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray () );

        // Runs per token: extra tokens past index 5 reach default, and missing ones leave their
        // fields unset.
        for ( int _tFieldIndex = 0 ; _tFieldIndex < _tokensOfData.Length ; _tFieldIndex++ )
        {
            switch ( _tFieldIndex )
            {

                case 0://skillNowLv
                    // int.Parse failures (empty token, decimals such as 2.5, values beyond the int
                    // range) are logged with the raw text, and the field stays 0.
                    try { ref_obj.skillNowLv = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillUpgradeCostData , field：skillNowLv , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 1://activeSkillCost
                    try { ref_obj.activeSkillCost = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillUpgradeCostData , field：activeSkillCost , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 2://loopSkillCost
                    try { ref_obj.loopSkillCost = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillUpgradeCostData , field：loopSkillCost , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 3://passive1SkillCost
                    try { ref_obj.passive1SkillCost = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillUpgradeCostData , field：passive1SkillCost , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 4://passive2SkillCost
                    try { ref_obj.passive2SkillCost = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillUpgradeCostData , field：passive2SkillCost , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 5://awakeningSkillCost
                    try { ref_obj.awakeningSkillCost = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillUpgradeCostData , field：awakeningSkillCost , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                default:
                    // Logged once for each token past index 5, so a row with 8 tokens logs twice.
                    UnityEngine.Debug.LogError ( "資料數量與欄位數量不符" );
                    break;

            }
        }
    }

}
