/*
 * Loads skill records from sheet text. The header line gives the field list, and every later line
 * becomes one SkillData filled cell by cell, where the cell's position alone decides which field
 * it sets. Integer cells go through int.Parse, the effect list is split into an int array, and
 * text cells marked LanguageCheck are sent to the language module when the current language code
 * is not zhtw. Each cell is parsed inside its own try block, so one bad cell is logged and skipped
 * while the rest of the row still loads. SetField relies on the FieldInfo array following the same
 * column order as its case labels.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class SkillData
{
    /// <summary>
    /// Parsed from column 0 of each row; stays 0 when that cell is not an integer.
    /// </summary>
    public int skillID; // , [ID]技能ID
    /// <summary>
    /// Each LanguageCheck field here is first stored as sheet text and, when the language is not
    /// zhtw, replaced by the language module's result for that text.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string skillName; // , 技能名稱
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string desc; // ,說明
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string descDetail; // ,說明明細
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string targetDetail; // ,十二星座技說明
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string remind; // ,說明提示
    /// <summary>
    /// The integer columns from cooldown to subCount are indices 6 to 17; a cell that fails
    /// int.Parse leaves its field at 0.
    /// </summary>
    public int cooldown; // ,冷卻時間
    public int mainCost; // ,主人物消耗能量
    public int subCost; // ,副人物消耗能量
    public int startType; // ,開始判定
    public int singingTime; // ,詠唱時間
    public int keepCount; // ,持續回合
    public int keepTime; // ,持續時間(秒)
    public int targetTeam; // ,投射圖位置
    public int mainTarget; // ,主人物攻擊類型
    public int mainCount; // ,主人物攻擊次數
    public int subTarget; // ,副人物攻擊類型
    public int subCount; // ,副人物攻擊次數
    /// <summary>
    /// Filled from one cell split by the array splitter; stays null when the cell is empty or any
    /// part is not an integer.
    /// </summary>
    public int[] skillEffects; // ,技能效果組
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string skillIcon; // ,技能Icon
    public int bonusCPPercent; // ,技能施放補充CP
    public PropertyTypeData effectProperty; // ,技能影響角色屬性(此Field已被棄用)
    public int skillSpecialSetting; // ,技能特殊設定

    /// <summary>
    /// Leaves every field at its default; SetField then fills only the columns present in the row.
    /// </summary>
    public SkillData(){ }

    #region excel Generator
    //以textsetting解析
    public static SkillData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        var _list = new List<SkillData>();

        // Requires a header line: if the parsed text has no lines, index 0 throws before any row
        // is read.
        var _lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        var _fieldNames = _lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // SetField reads this array by cell index, so entry i has to describe the field that case
        // i writes, or the language pass checks the wrong attributes.
        var _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(SkillData), _lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for (int i = 1; i < _lines.Length; i++) //略過第0行 Value行
        {
            var _data = new SkillData();
            // One fresh SkillData per line, so fields a row does not reach keep the constructor
            // defaults: 0 for integers, null for strings and arrays.
            SetField(ref _data, _fieldNames, _fieldInfos, _lines[i]);
            // Rows are added even when some of their cells failed, so the result holds one record
            // per data line.
            _list.Add(_data);
        }

        // The returned array keeps the sheet's line order; duplicate IDs are not detected and both
        // records are kept.
        return _list.ToArray();
    }

    //依每個Field型態做轉換
    private static void SetField(ref SkillData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // An empty line splits into one empty cell, which fails the ID parse and leaves every
        // other field at its default.
        var _values = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // The switch maps by position only and the header names are not consulted, so moving a
        // sheet column moves its value into a different field.
        for(int i = 0; i < _values.Length; i++)
        {
            switch(i)
            {
                case 0:
                    try
                    {
                        // A cell of 1001 gives 1001; 1,001 or 10.5 throws FormatException and
                        // 99999999999 throws OverflowException, both logged with skillID left at
                        // 0.
                        ref_obj.skillID = int.Parse(_values[0]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "skillID", _values[0].ToString(), ex.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        // Raw text is stored before the language pass, so a failure inside it
                        // still leaves the untranslated name.
                        ref_obj.skillName = _values[1];


                        //檢查標籤 +
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            //繁中不做轉換
                        }
                        else
                        {
                            System.Type _type = typeof(LanguageCheckAttribute);
                            // The test below compares exact types, so only a
                            // LanguageCheckAttribute itself triggers conversion; a field with no
                            // attributes skips the loop entirely.
                            foreach (var attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                // Upper-casing makes the check ignore letter case: a cell of null
                                // or Null is kept exactly as written and never converted.
                                if (_values[i].ToUpper().Equals("NULL") || _values[i].ToUpper().Equals("-1"))
                                {
                                    continue; //不檢查 Null或者是-1
                                }

                                if (attribute.GetType() == _type)
                                {
                                    // Replaces the raw text stored above with the language
                                    // module's result for the same cell.
                                    ref_obj.skillName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_values[i]);
                                }
                            }
                        }
                        //檢查標籤 -
                    }
                    catch (System.Exception ex)
                    {
                        // The log carries class, field and raw cell so the bad entry can be found
                        // in the sheet; the loop then goes on to the next cell.
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "skillName", _values[1].ToString(), ex.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        // Columns 2 to 5 repeat the column 1 steps, each using its own index both
                        // for the cell and for the FieldInfo whose attributes are checked.
                        ref_obj.desc = _values[2];


                        //檢查標籤 +
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            //繁中不做轉換
                        }
                        else
                        {
                            System.Type _type = typeof(LanguageCheckAttribute);
                            foreach (var attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (_values[i].ToUpper().Equals("NULL") || _values[i].ToUpper().Equals("-1"))
                                {
                                    continue; //不檢查 Null或者是-1
                                }

                                if (attribute.GetType() == _type)
                                {
                                    ref_obj.desc = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_values[i]);
                                }
                            }
                        }
                        //檢查標籤 -
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "desc", _values[2].ToString(), ex.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                        // When the language pass runs and iFieldInfos has fewer entries than this
                        // index, the lookup throws, the catch logs it, and descDetail keeps the
                        // raw text stored just above.
                        ref_obj.descDetail = _values[3];


                        //檢查標籤 +
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            //繁中不做轉換
                        }
                        else
                        {
                            // The FieldInfo index is the loop variable i, which equals 3 here,
                            // matching the hard-coded cell index.
                            System.Type _type = typeof(LanguageCheckAttribute);
                            foreach (var attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (_values[i].ToUpper().Equals("NULL") || _values[i].ToUpper().Equals("-1"))
                                {
                                    continue; //不檢查 Null或者是-1
                                }

                                if (attribute.GetType() == _type)
                                {
                                    ref_obj.descDetail = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_values[i]);
                                }
                            }
                        }
                        //檢查標籤 -
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "descDetail", _values[3].ToString(), ex.ToString());
                    }
                    break;
                case 4:
                    try
                    {
                        // An empty cell gives an empty string here; only the null and -1 markers
                        // bypass conversion, so an empty cell still goes to the language module.
                        ref_obj.targetDetail = _values[4];


                        //檢查標籤 +
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            //繁中不做轉換
                        }
                        else
                        {
                            System.Type _type = typeof(LanguageCheckAttribute);
                            foreach (var attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (_values[i].ToUpper().Equals("NULL") || _values[i].ToUpper().Equals("-1"))
                                {
                                    continue; //不檢查 Null或者是-1
                                }

                                if (attribute.GetType() == _type)
                                {
                                    ref_obj.targetDetail = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_values[i]);
                                }
                            }
                        }
                        //檢查標籤 -
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "targetDetail", _values[4].ToString(), ex.ToString());
                    }
                    break;
                case 5:
                    try
                    {
                        // Like the other text columns, remind is never null after this line, since
                        // Split yields strings only.
                        ref_obj.remind = _values[5];


                        //檢查標籤 +
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            //繁中不做轉換
                        }
                        else
                        {
                            System.Type _type = typeof(LanguageCheckAttribute);
                            foreach (var attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (_values[i].ToUpper().Equals("NULL") || _values[i].ToUpper().Equals("-1"))
                                {
                                    continue; //不檢查 Null或者是-1
                                }

                                if (attribute.GetType() == _type)
                                {
                                    ref_obj.remind = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_values[i]);
                                }
                            }
                        }
                        //檢查標籤 -
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "remind", _values[5].ToString(), ex.ToString());
                    }
                    break;
                case 6:
                    try
                    {
                        // Any integer is accepted with no range check: a cell of -3 stores a
                        // cooldown of -3.
                        ref_obj.cooldown = int.Parse(_values[6]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "cooldown", _values[6].ToString(), ex.ToString());
                    }
                    break;
                case 7:
                    try
                    {
                        // int.Parse allows surrounding spaces and a leading sign, so cells of " 5
                        // " and +5 both store 5.
                        ref_obj.mainCost = int.Parse(_values[7]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "mainCost", _values[7].ToString(), ex.ToString());
                    }
                    break;
                case 8:
                    try
                    {
                        ref_obj.subCost = int.Parse(_values[8]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "subCost", _values[8].ToString(), ex.ToString());
                    }
                    break;
                case 9:
                    try
                    {
                        // Stored as a plain integer; no mapping to named start types happens here.
                        ref_obj.startType = int.Parse(_values[9]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "startType", _values[9].ToString(), ex.ToString());
                    }
                    break;
                case 10:
                    try
                    {
                        // Columns 10 to 17 follow the same parse-or-log pattern, each failure
                        // affecting only its own field.
                        ref_obj.singingTime = int.Parse(_values[10]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "singingTime", _values[10].ToString(), ex.ToString());
                    }
                    break;
                case 11:
                    try
                    {
                        ref_obj.keepCount = int.Parse(_values[11]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "keepCount", _values[11].ToString(), ex.ToString());
                    }
                    break;
                case 12:
                    try
                    {
                        ref_obj.keepTime = int.Parse(_values[12]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "keepTime", _values[12].ToString(), ex.ToString());
                    }
                    break;
                case 13:
                    try
                    {
                        // A cell of 0 is stored as 0 like any other value; no special meaning is
                        // given to it here.
                        ref_obj.targetTeam = int.Parse(_values[13]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "targetTeam", _values[13].ToString(), ex.ToString());
                    }
                    break;
                case 14:
                    try
                    {
                        // mainTarget and mainCount, like subTarget and subCount below, are stored
                        // as plain integers with no check that they agree with each other.
                        ref_obj.mainTarget = int.Parse(_values[14]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "mainTarget", _values[14].ToString(), ex.ToString());
                    }
                    break;
                case 15:
                    try
                    {
                        ref_obj.mainCount = int.Parse(_values[15]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "mainCount", _values[15].ToString(), ex.ToString());
                    }
                    break;
                case 16:
                    try
                    {
                        // A failure here affects only subTarget; the following count column is
                        // still parsed.
                        ref_obj.subTarget = int.Parse(_values[16]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "subTarget", _values[16].ToString(), ex.ToString());
                    }
                    break;
                case 17:
                    try
                    {
                        // Index 17 ends the run of integer columns; index 18 switches to array
                        // parsing.
                        ref_obj.subCount = int.Parse(_values[17]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "subCount", _values[17].ToString(), ex.ToString());
                    }
                    break;
                case 18:
                    try
                    {
                        // A cell of 101, then the array splitter, then 102 yields {101, 102}; an
                        // empty cell splits into one empty string, which int.Parse rejects.
                        string[] _parseStrs = _values[18].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                        int[] _convert = new int[_parseStrs.Length];
                        for (int _ii = 0; _ii < _parseStrs.Length; _ii++)
                        {
                            // Each part goes through the same int.Parse rules as single cells, so
                            // spaces around a part are allowed.
                            _convert[_ii] = int.Parse(_parseStrs[_ii]);
                        }
                        // Assigned only after every part parses, so a list with one bad entry
                        // leaves skillEffects null rather than half filled.
                        ref_obj.skillEffects = _convert;
                    }
                    catch (System.Exception ex)
                    {
                        // The logged value is the whole unsplit cell, not the part that failed.
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "skillEffects", _values[18].ToString(), ex.ToString());
                    }
                    break;
                case 19:
                    try
                    {
                        ref_obj.skillIcon = _values[19];


                        //檢查標籤 +
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            //繁中不做轉換
                        }
                        else
                        {
                            // The null and -1 test still runs for each attribute found on this
                            // column, yet conversion needs a LanguageCheckAttribute, and the
                            // skillIcon declaration carries only AssetIDCheck.
                            System.Type _type = typeof(LanguageCheckAttribute);
                            foreach (var attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (_values[i].ToUpper().Equals("NULL") || _values[i].ToUpper().Equals("-1"))
                                {
                                    continue; //不檢查 Null或者是-1
                                }

                                if (attribute.GetType() == _type)
                                {
                                    // Would replace the icon text only if a LanguageCheckAttribute
                                    // were found on this column's FieldInfo.
                                    ref_obj.skillIcon = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_values[i]);
                                }
                            }
                        }
                        //檢查標籤 -
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "skillIcon", _values[19].ToString(), ex.ToString());
                    }
                    break;
                case 20:
                    try
                    {
                        // Stored as the raw integer, e.g. a cell of 15 stores 15; no division by
                        // 100 takes place here.
                        ref_obj.bonusCPPercent = int.Parse(_values[20]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "bonusCPPercent", _values[20].ToString(), ex.ToString());
                    }
                    break;
                case 21:
                    try
                    {
                        // Whatever the cell holds, even text that would not parse, this column
                        // sets the field to null and logs nothing.
                        ref_obj.effectProperty = null;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "effectProperty", _values[21].ToString(), ex.ToString());
                    }
                    break;
                case 22:
                    try
                    {
                        // Index 22 is the last mapped column; any cell after it goes to the
                        // default case.
                        ref_obj.skillSpecialSetting = int.Parse(_values[22]);
                    }
                    catch (System.Exception ex)
                    {
                        // skillSpecialSetting stays 0 when the cell is missing or not an integer.
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillData", "skillSpecialSetting", _values[22].ToString(), ex.ToString());
                    }
                    break;
                default:
                    // Logged once per surplus cell: a 25-cell row logs twice, for indices 23 and
                    // 24, and the record is still added.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }

    }
    #endregion

}
