/*
 * Loads skill effect records from sheet text. The header line gives the field list and each later
 * line becomes one SkillEffectData, with each cell's position choosing the field it sets. Integer
 * cells use int.Parse, three columns become int arrays through the array splitter, and the two
 * text columns marked LanguageCheck go through the language module when the current language code
 * is not zhtw. The effect type column is ignored and its field set to null. A failing cell is
 * logged inside its own try block and leaves only that field at its default.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class SkillEffectData  {
    public int effectID; // ,效果ID
    /// <summary>
    /// Never read from the sheet; column 1 always leaves it null.
    /// </summary>
    public SkillEffectTypeData effectType; // ,效果類型
    public int effectLv; // ,技能效果強度
    public int chance; // ,施放機率
    public int effectTargetTeam; // ,對手方或我方攻擊
    public int effectTargetType; // ,效果對象類型
    public int effectReference; // ,效果參照
    public int effectValuePercent; // ,效果百分比
    public int effectValue; // ,效果值
    public int lvValue; // ,效果等級百分比
    public int effectTime; // ,效果時間
    public int effectAttributes; // ,效果屬性
    public int eleAttributes; // ,元素屬性
    /// <summary>
    /// Both showWord and vfxObjStr carry LanguageCheck, so both columns go through the language
    /// pass when the language is not zhtw.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string showWord; // ,技能效果文字
    /// <summary>
    /// The three array fields below stay null when their cell is empty or holds a non-integer part.
    /// </summary>
    public int[] extraEffect; // ,額外附加技能
    public int[] targetHasEffect; // ,對象具有特定技能(狀態)
    public int extraEffectCDTime; // ,附加技能施放CD
    public int[] needRemoveEffect; // ,施放需移除效果
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string vfxObjStr; // ,特效物件名稱
    public int vfxObjAnchor; // ,顯示錨點

    /// <summary>
    /// Fields stay at type defaults until SetField fills them: 0 for integers, null for text,
    /// arrays and effectType.
    /// </summary>
    public SkillEffectData(){ }

    #region excel Generator
    //以textsetting解析
    public static SkillEffectData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        var _list = new List<SkillEffectData>();

        // An empty line list makes index 0 throw; a header alone gives an empty result.
        var _lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        var _fieldNames = _lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // The FieldInfo at index i is used for the attribute check of cell i, so this array must
        // follow the column order of the case labels.
        var _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(SkillEffectData), _lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for (int i = 1; i < _lines.Length; i++) //略過第0行 Value行
        {
            var _data = new SkillEffectData();
            // Cells are matched by position, so the header names themselves do not pick fields in
            // SetField.
            SetField(ref _data, _fieldNames, _fieldInfos, _lines[i]);
            // Rows with failed cells are still added, one record per data line.
            _list.Add(_data);
        }

        // The array order follows the line order of the sheet; repeated effect IDs are all kept.
        return _list.ToArray();
    }

    //依每個Field型態做轉換
    private static void SetField(ref SkillEffectData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // An empty line gives one empty cell, which fails the ID parse and leaves the rest of the
        // record at defaults.
        var _values = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for(int i = 0; i < _values.Length; i++)
        {
            switch(i)
            {
                case 0:
                    try
                    {
                        // A cell of 2001 gives 2001; text such as abc throws, is logged, and
                        // effectID stays 0.
                        ref_obj.effectID = int.Parse(_values[0]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "effectID", _values[0].ToString(), ex.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        // The cell content is ignored here, so even an unparsable value produces
                        // no log for this column.
                        ref_obj.effectType = null;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "effectType", _values[1].ToString(), ex.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        // effectLv is stored as given; a cell of 0 stays 0 with no minimum
                        // applied.
                        ref_obj.effectLv = int.Parse(_values[2]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "effectLv", _values[2].ToString(), ex.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                        // Any integer is taken with no range check: a chance of 150 or -5 is
                        // stored as given.
                        ref_obj.chance = int.Parse(_values[3]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "chance", _values[3].ToString(), ex.ToString());
                    }
                    break;
                case 4:
                    try
                    {
                        // Columns 4 to 12 are plain integers, each failing on its own without
                        // affecting the others.
                        ref_obj.effectTargetTeam = int.Parse(_values[4]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "effectTargetTeam", _values[4].ToString(), ex.ToString());
                    }
                    break;
                case 5:
                    try
                    {
                        // A failed cell here is logged under effectTargetType and leaves it at 0,
                        // while effectTargetTeam keeps its parsed value.
                        ref_obj.effectTargetType = int.Parse(_values[5]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "effectTargetType", _values[5].ToString(), ex.ToString());
                    }
                    break;
                case 6:
                    try
                    {
                        ref_obj.effectReference = int.Parse(_values[6]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "effectReference", _values[6].ToString(), ex.ToString());
                    }
                    break;
                case 7:
                    try
                    {
                        // effectValuePercent and effectValue are separate columns; nothing here
                        // combines them, so a cell of 50 stores 50.
                        ref_obj.effectValuePercent = int.Parse(_values[7]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "effectValuePercent", _values[7].ToString(), ex.ToString());
                    }
                    break;
                case 8:
                    try
                    {
                        ref_obj.effectValue = int.Parse(_values[8]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "effectValue", _values[8].ToString(), ex.ToString());
                    }
                    break;
                case 9:
                    try
                    {
                        ref_obj.lvValue = int.Parse(_values[9]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "lvValue", _values[9].ToString(), ex.ToString());
                    }
                    break;
                case 10:
                    try
                    {
                        // A cell of 3 stores 3; no unit conversion happens here.
                        ref_obj.effectTime = int.Parse(_values[10]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "effectTime", _values[10].ToString(), ex.ToString());
                    }
                    break;
                case 11:
                    try
                    {
                        ref_obj.effectAttributes = int.Parse(_values[11]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "effectAttributes", _values[11].ToString(), ex.ToString());
                    }
                    break;
                case 12:
                    try
                    {
                        // eleAttributes at index 12 ends the first integer run; index 13 is the
                        // first text column.
                        ref_obj.eleAttributes = int.Parse(_values[12]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "eleAttributes", _values[12].ToString(), ex.ToString());
                    }
                    break;
                case 13:
                    try
                    {
                        // Kept as sheet text first, so a failure in the language pass below leaves
                        // the raw wording.
                        ref_obj.showWord = _values[13];


                        //檢查標籤 +
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            //繁中不做轉換
                        }
                        else
                        {
                            // Only an exact LanguageCheckAttribute match converts; cells reading
                            // null in any letter case, or -1, are kept unchanged.
                            System.Type _type = typeof(LanguageCheckAttribute);
                            foreach (var attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (_values[i].ToUpper().Equals("NULL") || _values[i].ToUpper().Equals("-1"))
                                {
                                    continue; //不檢查 Null或者是-1
                                }

                                if (attribute.GetType() == _type)
                                {
                                    ref_obj.showWord = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_values[i]);
                                }
                            }
                        }
                        //檢查標籤 -
                    }
                    catch (System.Exception ex)
                    {
                        // The log shows the raw sheet cell even if the failure happened inside the
                        // language module call.
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "showWord", _values[13].ToString(), ex.ToString());
                    }
                    break;
                case 14:
                    try
                    {
                        // A cell of 5, then the array splitter, then 6 gives {5, 6}; an empty cell
                        // splits into one empty string, int.Parse rejects it, and extraEffect
                        // stays null.
                        string[] _parseStrs = _values[14].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                        int[] _convert = new int[_parseStrs.Length];
                        for (int _ii = 0; _ii < _parseStrs.Length; _ii++)
                        {
                            _convert[_ii] = int.Parse(_parseStrs[_ii]);
                        }
                        // Assigned only after all parts parse, so one bad part leaves the whole
                        // list unset.
                        ref_obj.extraEffect = _convert;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "extraEffect", _values[14].ToString(), ex.ToString());
                    }
                    break;
                case 15:
                    try
                    {
                        // Same split-and-parse steps for the column at index 15; a single value
                        // such as 9 gives a one-element array {9}.
                        string[] _parseStrs = _values[15].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                        int[] _convert = new int[_parseStrs.Length];
                        for (int _ii = 0; _ii < _parseStrs.Length; _ii++)
                        {
                            _convert[_ii] = int.Parse(_parseStrs[_ii]);
                        }
                        ref_obj.targetHasEffect = _convert;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "targetHasEffect", _values[15].ToString(), ex.ToString());
                    }
                    break;
                case 16:
                    try
                    {
                        // Stored as the raw integer; nothing here links it to the extraEffect
                        // list.
                        ref_obj.extraEffectCDTime = int.Parse(_values[16]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "extraEffectCDTime", _values[16].ToString(), ex.ToString());
                    }
                    break;
                case 17:
                    try
                    {
                        // Index 17 is parsed like the other array columns; a value of -1 parses as
                        // {-1}, since the null and -1 exemption only exists in the text columns.
                        string[] _parseStrs = _values[17].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                        int[] _convert = new int[_parseStrs.Length];
                        for (int _ii = 0; _ii < _parseStrs.Length; _ii++)
                        {
                            _convert[_ii] = int.Parse(_parseStrs[_ii]);
                        }
                        ref_obj.needRemoveEffect = _convert;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "needRemoveEffect", _values[17].ToString(), ex.ToString());
                    }
                    break;
                case 18:
                    try
                    {
                        // The effect object name goes through the same language pass as showWord,
                        // because its declaration also carries LanguageCheck.
                        ref_obj.vfxObjStr = _values[18];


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
                                    // When the language is not zhtw and the cell is not null or
                                    // -1, the stored name is the language module's result rather
                                    // than the sheet text.
                                    ref_obj.vfxObjStr = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_values[i]);
                                }
                            }
                        }
                        //檢查標籤 -
                    }
                    catch (System.Exception ex)
                    {
                        // Logged with the raw cell; vfxObjStr keeps that raw text when the failure
                        // came after the first assignment.
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "vfxObjStr", _values[18].ToString(), ex.ToString());
                    }
                    break;
                case 19:
                    try
                    {
                        // Index 19 is the last mapped column; a cell of 2 stores 2.
                        ref_obj.vfxObjAnchor = int.Parse(_values[19]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "SkillEffectData", "vfxObjAnchor", _values[19].ToString(), ex.ToString());
                    }
                    break;
                default:
                    // Logged once per extra cell: a 22-cell row logs twice, for indices 20 and 21.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }

    }
    #endregion

}
