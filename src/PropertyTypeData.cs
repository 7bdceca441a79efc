/*
 * Builds PropertyTypeData records from a settings text, one per line after the header, with two
 * int columns and a name column. InstantiateObjBySwitchCaseEnumAll reads the header and its field
 * infos, then calls SetField for each row. For the name, SetField keeps the raw token when the
 * current language is zhtw. Otherwise it replaces the token through LanguageModule, but only when
 * the field carries LanguageCheckAttribute.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 寶可夢狀態類別
/// Assets::basecode_rps::Code::GameData::PropertyTypeData.cs
/// </summary>
public class PropertyTypeData
{
    /// <summary>
    /// id
    /// </summary>
    public int propertyTypeId;

    /// <summary>
    /// 類別名稱
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string name;

    /// <summary>
    /// 數值類型 1.固定數字 2.百分比
    /// </summary>
    public int valueType;

    public static PropertyTypeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<PropertyTypeData> _objDatas = new List<PropertyTypeData>();

        string[] _tokenStrLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] _firstLineTokens_FieldName = _tokenStrLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // iFieldInfos is later indexed by column position, so its entries must line up with the
        // header columns for the attribute lookup to reach the right field.
        FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(PropertyTypeData), _tokenStrLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (int _line = 1; _line < _tokenStrLines.Length; _line++)
        {
            var _obj = new PropertyTypeData();

            SetField(ref _obj, _firstLineTokens_FieldName, _fieldInfos, _tokenStrLines[_line]);

            _objDatas.Add(_obj);
        }

        return _objDatas.ToArray();
    }

    //需為Static才能被"反射"
    private static void SetField(ref PropertyTypeData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] _oneLineTokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // Position 0 is propertyTypeId, 1 is name and 2 is valueType. For example, the row tokens
        // 5, a name and 2 give propertyTypeId 5 and valueType 2.
        for (int _fieldNum = 0; _fieldNum < _oneLineTokens.Length; _fieldNum++)
        {
            switch (_fieldNum)
            {
                case 0: //propertyTypeId
                try
                {
                    ref_obj.propertyTypeId = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PropertyTypeData , field：propertyTypeId , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 1: //name
                try
                {
                    // The raw token is stored first, so if the language conversion below throws,
                    // the catch still leaves the untranslated text in place. Under zhtw this raw
                    // token is the final value; any other language goes through the attribute
                    // loop.
                    ref_obj.name = _oneLineTokens[_fieldNum];


                    //--- 語系分流
                    if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                    {
                        // do nothing
                    }
                    else
                    {
                        //找到屬性中具有特定Attribute的屬性 , 確認是否為目標Attribute
                        foreach (var _targetAtt in System.Attribute.GetCustomAttributes(iFieldInfos[_fieldNum]))
                        {
                            //判斷為null or -1 略過，例如資料庫欄位enum以-1表示null
                            if (_oneLineTokens[_fieldNum].ToUpper().Equals("NULL") || _oneLineTokens[_fieldNum].ToUpper().Equals("-1"))
                            {
                                // The test uses ToUpper, so null, Null and NULL all keep the raw
                                // token. Because the test does not depend on the attribute,
                                // continue skips every attribute for such a token.
                                continue;
                            }

                            //找到LanguageCheck的Attribute
                            if (_targetAtt.GetType() == typeof(LanguageCheckAttribute))
                            {
                                // The type test is an exact match, so a subclass of
                                // LanguageCheckAttribute would not trigger the conversion.
                                ref_obj.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_oneLineTokens[_fieldNum]);

                            } //end if _targetAtt
                        } //end foreach

                    }

                }
                catch (Exception ex)
                {
                    // The logged value is the raw token, which helps locate the bad cell in the
                    // source sheet.
                    Debug.LogErrorFormat("excel：PropertyTypeData , field：name , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 2: //valueType
                try
                {
                    // valueType is stored exactly as parsed; nothing here limits it to particular
                    // values.
                    ref_obj.valueType = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：PropertyTypeData , field：valueType , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
