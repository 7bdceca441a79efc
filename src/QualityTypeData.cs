/*
 * Builds QualityTypeData records from a settings text whose first line lists the columns and whose
 * other lines are records. InstantiateObjBySwitchCaseEnumAll reads the header and its field infos,
 * then fills one object per row through SetField by column position. The ID is parsed as an int,
 * and both string columns pass through the same language branch. Only qualityName carries
 * LanguageCheckAttribute, so it alone can be replaced by a translation when the language is not
 * zhtw; qualityFrameAssetID keeps its raw text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 寶可夢品級類型
/// Assets::basecode_rps::Code::GameData::QualityTypeData.cs
/// </summary>
public class QualityTypeData
{
    /// <summary>
    /// 編號
    /// </summary>
    public int qualityTypeID;

    /// <summary>
    /// 品級名稱
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string qualityName;

    /// <summary>
    /// 編號小於等於2為不可堆疊新手寶可夢
    /// </summary>
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string qualityFrameAssetID;

    /// <summary>
    /// Returns the records in the order of their lines. The header line must exist, since it is
    /// read without a bounds check.
    /// </summary>
    public static QualityTypeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<QualityTypeData> _objDatas = new List<QualityTypeData>();

        string[] _tokenStrLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        // This split supplies the names passed to SetField; the next line splits the header again
        // for the field-info lookup.
        string[] _firstLineTokens_FieldName = _tokenStrLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(QualityTypeData), _tokenStrLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (int _line = 1; _line < _tokenStrLines.Length; _line++)
        {
            var _obj = new QualityTypeData();

            SetField(ref _obj, _firstLineTokens_FieldName, _fieldInfos, _tokenStrLines[_line]);

            _objDatas.Add(_obj);
        }

        return _objDatas.ToArray();
    }

    //需為Static才能被"反射"
    private static void SetField(ref QualityTypeData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] _oneLineTokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // Positions 0, 1 and 2 map to qualityTypeID, qualityName and qualityFrameAssetID. A row
        // with only two tokens leaves qualityFrameAssetID null.
        for (int _fieldNum = 0; _fieldNum < _oneLineTokens.Length; _fieldNum++)
        {
            switch (_fieldNum)
            {
                case 0: //qualityTypeID
                try
                {
                    // A non-numeric ID is logged and leaves qualityTypeID at 0, and the row is
                    // still added to the results.
                    ref_obj.qualityTypeID = int.Parse(_oneLineTokens[_fieldNum]);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：QualityTypeData , field：qualityTypeID , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 1: //qualityName
                try
                {
                    // Assigning the raw token before the language branch means zhtw, a skipped
                    // NULL or -1 token, and a failed conversion all end with this text.
                    ref_obj.qualityName = _oneLineTokens[_fieldNum];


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
                                // A NULL or -1 token, in any letter case, keeps its raw text
                                // instead of being converted.
                                continue;
                            }

                            //找到LanguageCheck的Attribute
                            if (_targetAtt.GetType() == typeof(LanguageCheckAttribute))
                            {
                                // Reached through the LanguageCheckAttribute on qualityName; the
                                // converted text overwrites the raw token assigned above.
                                ref_obj.qualityName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_oneLineTokens[_fieldNum]);

                            } //end if _targetAtt
                        } //end foreach

                    }

                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：QualityTypeData , field：qualityName , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                case 2: //qualityFrameAssetID
                try
                {
                    // The asset ID is kept as raw text. Its only attribute is
                    // AssetIDCheckAttribute, so the language loop below finds no
                    // LanguageCheckAttribute and leaves the value unchanged.
                    ref_obj.qualityFrameAssetID = _oneLineTokens[_fieldNum];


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
                                // Skipping here has no visible effect for this field, since no
                                // attribute on it would convert the value anyway.
                                continue;
                            }

                            //找到LanguageCheck的Attribute
                            if (_targetAtt.GetType() == typeof(LanguageCheckAttribute))
                            {
                                // With the current attributes this assignment is not reached for
                                // qualityFrameAssetID; it would run only if LanguageCheckAttribute
                                // were added to the field.
                                ref_obj.qualityFrameAssetID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_oneLineTokens[_fieldNum]);

                            } //end if _targetAtt
                        } //end foreach

                    }

                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("excel：QualityTypeData , field：qualityFrameAssetID , value = {0} , Error：{1}", _oneLineTokens[_fieldNum].ToString(), ex.ToString());
                }
                break;

                default:
                    // A fourth or later token on a row lands here and is logged, not stored.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
