/*
 * Holds one row of a role's base combat stats from a delimited settings table, and converts the
 * whole table text into an array of these rows. InstantiateObjBySwitchCaseEnumAll splits the text
 * into lines, treats the first line as the header and passes each later line to SetField. SetField
 * assigns cells to fields by column position. Integer columns are parsed with int.Parse, and every
 * growth column is stored as null. GetBaseVelue and GetGrowVelue let callers read a stat and its
 * growth entry by an eGrowAbility value instead of by field name.
 */
using JsonFx.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Cells map to fields strictly by position. Column 0 is ID, and each stat is followed by its
/// growth column. The table must keep this column order: ID, baseDmg, baseDmgGrow, HP, HPGrow,
/// physicalAtk, physicalAtkGrow, magicAtk, magicAtkGrow, physicalDef, physicalDefGrow, magicDef,
/// magicDefGrow.
/// </summary>
public class RoleAbilityData
{
    public int ID;
    public int baseDmg;
    /// <summary>
    /// Growth fields are never filled from the table text. SetField sets each of them to null, so
    /// they stay null unless other code assigns them.
    /// </summary>
    public RoleStarGrowData baseDmgGrow;
    public int HP;
    public RoleStarGrowData HPGrow;
    public int physicalAtk;
    public RoleStarGrowData physicalAtkGrow;
    public int magicAtk;
    public RoleStarGrowData magicAtkGrow;
    public int physicalDef;
    public RoleStarGrowData physicalDefGrow;
    public int magicDef;
    public RoleStarGrowData magicDefGrow;

    /// <summary>
    /// Builds one object per data row, in file order. The text must contain at least the header
    /// line, since lines[0] is read without a check. A table with only a header returns an empty
    /// array. A row whose cells fail to parse is still added, with those fields left at their
    /// defaults.
    /// </summary>
    public static RoleAbilityData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<RoleAbilityData> result = new List<RoleAbilityData>();

        string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        // String.Split with a char array splits on each listed character, so any character of the
        // project's field separator string ends a cell.
        string[] fieldNames = lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // Field metadata is obtained from the same header cells and handed to every row together
        // with the header names.
        FieldInfo[] rowFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleAbilityData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        // Starting at 1 keeps the header line from being parsed as data.
        for(int rowIndex = 1; rowIndex < lines.Length; ++rowIndex)
        {
            RoleAbilityData newObj = new RoleAbilityData();

            SetField(ref newObj, fieldNames, rowFieldInfo, lines[rowIndex]);

            result.Add(newObj);
        }
        return result.ToArray();
    }

    /// <summary>
    /// Walks the cells of one row left to right and assigns each by its index. Every parse sits in
    /// its own try/catch. A bad cell logs the table, field and raw value, and that field keeps its
    /// default (0 for ints) while later cells are still processed. A row with fewer cells than
    /// columns leaves the trailing fields at defaults without a log. Each cell past index 12
    /// reaches the default branch and logs a count-mismatch error.
    /// </summary>
    private static void SetField(ref RoleAbilityData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] cells = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for(int cellIndex = 0; cellIndex < cells.Length; ++cellIndex)
        {
            switch(cellIndex)
            {
                case 0: //*序號 角色種類
                    try
                    {
                        // A cell such as "12a" throws FormatException and ID stays 0. An empty
                        // cell also fails to parse the same way.
                        ref_obj.ID = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAbilityData , field：ID , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 1: //基礎攻擊力
                    try
                    {
                        ref_obj.baseDmg = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAbilityData , field：baseDmg , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 2: //基礎攻擊力成長值
                    try
                    {
                        // The cell text is not read here; the field is set to null whatever this
                        // column holds, and the same holds for every other growth column.
                        ref_obj.baseDmgGrow = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAbilityData , field：baseDmgGrow , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 3: //*HP
                    try
                    {
                        ref_obj.HP = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAbilityData , field：HP , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 4: //HP成長值
                    try
                    {
                        ref_obj.HPGrow = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAbilityData , field：HPGrow , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 5: //*物理攻擊力
                    try
                    {
                        ref_obj.physicalAtk = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAbilityData , field：physicalAtk , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 6: //物理攻擊力成長值
                    try
                    {
                        ref_obj.physicalAtkGrow = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAbilityData , field：physicalAtkGrow , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 7: //*魔法攻擊力
                    try
                    {
                        ref_obj.magicAtk = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAbilityData , field：magicAtk , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 8: //魔法攻擊力成長值
                    try
                    {
                        ref_obj.magicAtkGrow = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAbilityData , field：magicAtkGrow , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 9: //*物理防禦力
                    try
                    {
                        ref_obj.physicalDef = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAbilityData , field：physicalDef , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 10: //物理防禦力成長值
                    try
                    {
                        ref_obj.physicalDefGrow = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAbilityData , field：physicalDefGrow , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 11: //*魔法防禦力
                    try
                    {
                        ref_obj.magicDef = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAbilityData , field：magicDef , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 12: //魔法防禦力成長值
                    try
                    {
                        ref_obj.magicDefGrow = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAbilityData , field：magicDefGrow , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                default:
                    Debug.LogError("資料數量與欄位數量不符"); 
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the base stat for the given eGrowAbility. The first three cases test the plain
    /// names, while the last three test the ...Grow members. For example, eGrowAbility.magicAtkGrow
    /// returns magicAtk and eGrowAbility.physicalDefGrow returns physicalDef. Any enum value not
    /// listed logs an error and returns 0.
    /// </summary>
    public int GetBaseVelue(eGrowAbility iGrowAbility)
    {
        switch (iGrowAbility)
        {
            case eGrowAbility.baseDmg:
                return baseDmg;
            case eGrowAbility.HP:
                return HP;
            case eGrowAbility.physicalAtk:
                return physicalAtk;
            case eGrowAbility.magicAtkGrow:
                return magicAtk;
            case eGrowAbility.physicalDefGrow:
                return physicalDef;
            case eGrowAbility.magicDefGrow:
                return magicDef;
            default:
                Debug.LogError("未定義的成長屬性 : " + iGrowAbility);
                return 0;
        }
    }

    /// <summary>
    /// Uses the same six eGrowAbility cases as GetBaseVelue and returns the paired growth field,
    /// which is null after table parsing. An unlisted value logs an error and returns a new
    /// RoleStarGrowData rather than null, so callers can receive either null or an object.
    /// </summary>
    public RoleStarGrowData GetGrowVelue(eGrowAbility iGrowAbility)
    {
        switch (iGrowAbility)
        {
            case eGrowAbility.baseDmg:
                return baseDmgGrow;
            case eGrowAbility.HP:
                return HPGrow;
            case eGrowAbility.physicalAtk:
                return physicalAtkGrow;
            case eGrowAbility.magicAtkGrow:
                return magicAtkGrow;
            case eGrowAbility.physicalDefGrow:
                return physicalDefGrow;
            case eGrowAbility.magicDefGrow:
                return magicDefGrow;
            default:
                Debug.LogError("未定義的成長屬性 : " + iGrowAbility);
                return new RoleStarGrowData();
        }
    }
}
