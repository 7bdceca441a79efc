////     Generate From(不要更動到此註解otherwise can't re-generate by *.exe) :GrowthCeremony.xlsx
////     BUILDTIME：2019/08/05 10:10:19
//-------------------------------------------------------------

using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


/// <summary>
/// Row model for one line of the growth ceremony table. InstantiateObjBySwitchCaseEnumAll treats
/// the first text line as a header and builds one instance per later line through SetField, which
/// fills fields by column position. No parsing step sets IsReceived, so it starts as false on every
/// instance.
/// </summary>
public class GrowthCeremonyData
{ 
    /// <summary>
    /// growthID and count are read with int.Parse. A token that fails to parse is logged, and the
    /// field keeps its default of 0.
    /// </summary>
    public Int32 growthID = default(Int32);//(int)
    public Int32 count = default(Int32);//(int)
    /// <summary>
    /// When the current language is zhtw, titleText keeps the raw token. For any other language it
    /// is passed to LanguageModule conversion, unless the token reads NULL or -1 in any letter
    /// case.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string titleText;//(String)
    /// <summary>
    /// growthText follows the same rule as titleText: raw for zhtw, converted otherwise, except for
    /// NULL or -1 placeholders.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string growthText;//(String)
    public List<OtherRewardData> growthreward = default(List<OtherRewardData>);//(List<otherrewarddata>)
	
    // Default ctor.
    public GrowthCeremonyData()
    {
    }

    // This initializes this instance by excel data.
    public static GrowthCeremonyData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    { 
        List<GrowthCeremonyData> _list = new List<GrowthCeremonyData>();
        string[] _lineTexts = (SettingsTextParser.ParseToLines(iAllDataText)).ToArray();
        string[] _fieldNames = (_lineTexts[0]).Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray());
        // SetField indexes this FieldInfo array by column position, so its order has to line up
        // with the header columns.
        FieldInfo[] _settingFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(GrowthCeremonyData),(_lineTexts[0]).Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray()));
        // The loop starts at 1 to skip the header, and each data line becomes one new instance;
        // header-only text returns an empty array.
        for (int i = 1; i < _lineTexts.Length; i++)
        { 
            GrowthCeremonyData _tmp_setting = new GrowthCeremonyData();
            SetField(ref _tmp_setting, _fieldNames, _settingFieldInfos, _lineTexts[i]);
            _list.Add(_tmp_setting);
        }
        return _list.ToArray();
    }
	
    // This method sets up a field dependant upon the field name.
    private static void SetField(ref GrowthCeremonyData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Split with a char array treats each character of the splitter string as a separator. Two
        // adjacent separators produce an empty token, which int.Parse rejects.
        string[] _fieldTokenStrs = iTokenStrOneLine.Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray());
        for (int i = 0; i < _fieldTokenStrs.Length; i++)
        {
            // Only the column index picks the field, in the order growthID, count, titleText,
            // growthText, growthreward. The header names passed in are not consulted here.
            switch (i)
            {
                // Set field 成長卡流水號
                case 0:
                    try
                    {
                        // A token of "abc" throws FormatException, and "2147483648" throws
                        // OverflowException. Both are caught below and logged with the raw value;
                        // growthID stays 0 and the loop goes on with the next column.
                        ref_obj.growthID = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：GrowthCeremonyData , field：growthID , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 成長卡張數
                case 1:
                    try
                    {
                        ref_obj.count = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：GrowthCeremonyData , field：count , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 成長卡主標題
                case 2:
                    try
                    {
                        // The raw token is stored before any conversion, so if
                        // ConvertToTargetLanguage throws, the field still holds the unconverted
                        // text.
                        ref_obj.titleText = _fieldTokenStrs[i];//required(dafault value)
                        if(LanguageModule.CurrentLanguageCodeEnum == global::eLanguageCode.zhtw){
                        }
                        else
                        {
                            object[] attributes = System.Attribute.GetCustomAttributes(iFieldInfos[i]); 
                            foreach( var cusAttribute in attributes)  
                            {
                                // Because the check upper-cases the token, "null", "Null" and
                                // "NULL" all count, and such a placeholder is kept as written.
                                if(_fieldTokenStrs[i].ToUpper().Equals("NULL") || _fieldTokenStrs[i].ToUpper().Equals("-1"))
                                {
                                    continue;
                                }
                                // Conversion happens only when the attribute's exact type is
                                // LanguageCheckAttribute; any other attribute on the column's
                                // FieldInfo leaves the raw token in place.
                                if (cusAttribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.titleText = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_fieldTokenStrs[i]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：GrowthCeremonyData , field：titleText , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 成長卡敘述
                case 3:
                    try
                    {
                        ref_obj.growthText = _fieldTokenStrs[i];//required(dafault value)
                        if(LanguageModule.CurrentLanguageCodeEnum == global::eLanguageCode.zhtw){
                        }
                        else
                        {
                            object[] attributes = System.Attribute.GetCustomAttributes(iFieldInfos[i]); 
                            foreach( var cusAttribute in attributes)  
                            {
                                if(_fieldTokenStrs[i].ToUpper().Equals("NULL") || _fieldTokenStrs[i].ToUpper().Equals("-1"))
                                {
                                    continue;
                                }
                                if (cusAttribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.growthText = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_fieldTokenStrs[i]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：GrowthCeremonyData , field：growthText , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 成長卡獎勵
                case 4:
                    try
                    {
                        ref_obj.growthreward = null;
                   }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：GrowthCeremonyData , field：growthreward , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // A row with more tokens than the five known columns logs this error once per
                // extra token, so a seven-token row logs it twice. A shorter row leaves the
                // missing fields at their defaults.
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }

    // property是非純數據欄位,以下為客製化內容...
    public bool IsReceived{get;set;}
}
