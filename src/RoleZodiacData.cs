/*
 * Builds an array of zodiac records from sheet text. The first line is a header, and each later
 * line becomes one RoleZodiacData whose fields are set by cell position. A cell that fails to
 * parse is logged and leaves its field at the default, so a bad row still produces an object.
 * Unless the current language code is zhtw, the name cell is passed to the language module before
 * it is kept.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class RoleZodiacData
{
    public int roleZodiacID; // , [ID]役的星座種類ID
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string zodiacName; // , 星座名稱
    public RoleZodiacData(){ }

    #region excel Generator
    //以textsetting解析
    public static RoleZodiacData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        var _list = new List<RoleZodiacData>();

        // Needs at least a header line: an empty result makes index 0 throw, and a header alone
        // returns an empty array.
        var _lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        var _fieldNames = _lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        var _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleZodiacData), _lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for (int i = 1; i < _lines.Length; i++) //略過第0行 Value行
        {
            var _data = new RoleZodiacData();
            SetField(ref _data, _fieldNames, _fieldInfos, _lines[i]);
            _list.Add(_data);
        }

        return _list.ToArray();
    }

    //依每個Field型態做轉換
    private static void SetField(ref RoleZodiacData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        var _values = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // Cells past index 1 reach the default case, so a 3-cell row logs one mismatch; a shorter
        // row leaves later fields at their defaults with no log.
        for(int i = 0; i < _values.Length; i++)
        {
            switch(i)
            {
                case 0:
                    try
                    {
                        // A cell of 7 gives 7; an empty or non-numeric cell throws, is logged, and
                        // roleZodiacID stays 0.
                        ref_obj.roleZodiacID = int.Parse(_values[0]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "RoleZodiacData", "roleZodiacID", _values[0].ToString(), ex.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        // Stored before the language pass, so if that pass throws the field keeps
                        // the sheet text.
                        ref_obj.zodiacName = _values[1];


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
                                // Matching ignores letter case, so a cell of null or Null is kept
                                // as written.
                                if (_values[i].ToUpper().Equals("NULL") || _values[i].ToUpper().Equals("-1"))
                                {
                                    continue; //不檢查 Null或者是-1
                                }

                                if (attribute.GetType() == _type)
                                {
                                    ref_obj.zodiacName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_values[i]);
                                }
                            }
                        }
                        //檢查標籤 -
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "RoleZodiacData", "zodiacName", _values[1].ToString(), ex.ToString());
                    }
                    break;
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }

    }
    #endregion

}
