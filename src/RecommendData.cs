/*
 * Turns a settings text into RecommendData records, eleven columns per row after a header line.
 * InstantiateObjBySwitchCaseEnumAll splits the text into lines, reads the header names and field
 * infos once, then creates one object per remaining line and fills it through SetField. SetField
 * maps each token to a field by position, parses eight int columns with int.Parse, and stores
 * three string columns. Only introduce carries LanguageCheckAttribute, so only it can be replaced
 * by LanguageModule's translation outside zhtw. A failing field is logged with its raw value and
 * left at its default.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 推薦方式
/// Assets::basecode_rps::Code::GameData::RecommendData.cs
/// </summary>
public class RecommendData
{
    /// <summary>
    /// 編號
    /// </summary>
    public int recommendID;

    /// <summary>
    /// 推薦類型
    /// </summary>
    public string enumName;

    /// <summary>
    /// 識別用的MASTER_KEY
    /// </summary>
    public string condition;

    /// <summary>
    /// 權重
    /// </summary>
    public int priority;

    /// <summary>
    /// 是否需要再次檢查
    /// </summary>
    public int isCheckAgain;

    /// <summary>
    /// 檢查的間隔時間
    /// </summary>
    public int againTime;

    /// <summary>
    /// 推薦商城ID1
    /// </summary>
    public int recommendGift_1;

    /// <summary>
    /// 推薦商城ID2
    /// </summary>
    public int recommendGift_2;

    /// <summary>
    /// 二選一的商品ID
    /// </summary>
    public int choiceOne;

    /// <summary>
    /// 倒數時間
    /// </summary>
    public int countdownTime;

    /// <summary>
    /// 推薦晶片
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string introduce;

    /// <summary>
    /// Produces one RecommendData per data line, keeping line order. The header is required, and a
    /// header-only text returns an empty array.
    /// </summary>
    public static RecommendData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<RecommendData> _objDatas = new List<RecommendData>();

        // ParseToLines decides how the raw text is broken into lines; index 0 of its result is
        // always treated as the header.
        string[] _tokenStrLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] _firstLineTokens_FieldName = _tokenStrLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RecommendData), _tokenStrLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        // Each iteration builds a new object, so a bad row only affects its own record.
        for (int _line = 1; _line < _tokenStrLines.Length; _line++)
        {
            var _obj = new RecommendData();

            SetField(ref _obj, _firstLineTokens_FieldName, _fieldInfos, _tokenStrLines[_line]);

            _objDatas.Add(_obj);
        }

        return _objDatas.ToArray();
    }

    //需為Static才能被"反射"
    private static void SetField(ref RecommendData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] _oneLineTokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // Positions 0 to 10 map to recommendID, enumName, condition, priority, isCheckAgain,
        // againTime, recommendGift_1, recommendGift_2, choiceOne, countdownTime and introduce.
        // With 12 tokens the twelfth logs the mismatch error. With 6 tokens, recommendGift_1
        // through countdownTime stay 0 and introduce stays null.
        for (int _fieldNum = 0; _fieldNum < _oneLineTokens.Length; _fieldNum++)
        {
            switch (_fieldNum)
            {
                case 0: //recommendID
                try
                {
                    // An ID that fails to parse is logged and left at 0, yet the record is still
                    // added to the returned array.
                    ref_obj.recommendID = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：RecommendData , field：recommendID , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 1: //enumName
                try
                {
                    // enumName carries no attributes, so the attribute loop below finds nothing
                    // and the raw token is the final value in every language.
                    ref_obj.enumName = _oneLineTokens[_fieldNum];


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
                                // The NULL or -1 test runs once per attribute, but its result is
                                // the same each time because it only looks at the token.
                                continue;
                            }

                            //找到LanguageCheck的Attribute
                            if (_targetAtt.GetType() == typeof(LanguageCheckAttribute))
                            {
                                // Not reached for enumName while the field has no
                                // LanguageCheckAttribute; adding that attribute would make
                                // non-zhtw loads translate this column.
                                ref_obj.enumName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_oneLineTokens[_fieldNum]);

                            } //end if _targetAtt
                        } //end foreach

                    }

                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：RecommendData , field：enumName , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 2: //condition
                try
                {
                    // condition is stored as raw text. With no attributes on the field, the
                    // language branch leaves it unchanged, so the token must already be the exact
                    // key the consumers expect.
                    ref_obj.condition = _oneLineTokens[_fieldNum];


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
                                // A NULL or -1 condition is kept as that literal text, not turned
                                // into null.
                                continue;
                            }

                            //找到LanguageCheck的Attribute
                            if (_targetAtt.GetType() == typeof(LanguageCheckAttribute))
                            {
                                // Like enumName, this conversion only runs if
                                // LanguageCheckAttribute is put on condition.
                                ref_obj.condition = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_oneLineTokens[_fieldNum]);

                            } //end if _targetAtt
                        } //end foreach

                    }

                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：RecommendData , field：condition , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 3: //priority
                try
                {
                    // priority accepts any Int32, including negatives; nothing here orders or
                    // bounds the weights.
                    ref_obj.priority = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：RecommendData , field：priority , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 4: //isCheckAgain
                try
                {
                    // Stored as an int, so the column must hold digits. A token such as TRUE fails
                    // int.Parse, is logged, and leaves isCheckAgain at 0.
                    ref_obj.isCheckAgain = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：RecommendData , field：isCheckAgain , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 5: //againTime
                try
                {
                    // againTime is taken as a bare number; no unit conversion happens here.
                    ref_obj.againTime = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：RecommendData , field：againTime , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 6: //recommendGift_1
                try
                {
                    // Gift IDs are parsed only; nothing here checks that the ID exists elsewhere.
                    ref_obj.recommendGift_1 = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：RecommendData , field：recommendGift_1 , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 7: //recommendGift_2
                try
                {
                    // An empty cell here throws FormatException, is logged, and leaves
                    // recommendGift_2 at 0.
                    ref_obj.recommendGift_2 = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：RecommendData , field：recommendGift_2 , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 8: //choiceOne
                try
                {
                    // choiceOne follows the same int rule: digits only, within the Int32 range.
                    ref_obj.choiceOne = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：RecommendData , field：choiceOne , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 9: //countdownTime
                try
                {
                    // countdownTime is stored as parsed, with no unit conversion.
                    ref_obj.countdownTime = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：RecommendData , field：countdownTime , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 10: //introduce
                try
                {
                    // The raw text is set before any translation, so it remains if the language is
                    // zhtw, the token is NULL or -1, or conversion throws.
                    ref_obj.introduce = _oneLineTokens[_fieldNum];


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
                                // This skip keeps a NULL or -1 token as literal text even outside
                                // zhtw.
                                continue;
                            }

                            //找到LanguageCheck的Attribute
                            if (_targetAtt.GetType() == typeof(LanguageCheckAttribute))
                            {
                                // Only introduce reaches this conversion, through its
                                // LanguageCheckAttribute; the exact type comparison means a
                                // subclass attribute would not qualify.
                                ref_obj.introduce = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_oneLineTokens[_fieldNum]);

                            } //end if _targetAtt
                        } //end foreach

                    }

                }
                catch (Exception ex)
                {
                    // Logs the untranslated token together with the exception text, so the bad
                    // cell can be found in the source sheet.
                    Debug.LogErrorFormat("excel：RecommendData , field：introduce , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                default:
                    // Any token beyond the eleventh lands here; the record keeps the values
                    // already set from the earlier columns.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
