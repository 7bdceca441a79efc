////     Generate From(不要更動到此註解otherwise can't re-generate by *.exe) :HomeBanner.xlsx
////     BUILDTIME：2019/08/05 10:10:19
//-------------------------------------------------------------

using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


/// <summary>
/// Row model for the home banner table. InstantiateObjBySwitchCaseEnumAll turns each line after the
/// header into one instance, and SetField fills its eight fields by column position. It parses the
/// int columns and sends the string columns through an optional language conversion.
/// </summary>
public class HomeBannerData
{ 
    /// <summary>
    /// id, bannertype, value and bannerOrder are read with int.Parse. On a bad token the error is
    /// logged and the field stays 0.
    /// </summary>
    public Int32 id = default(Int32);//(int)
    /// <summary>
    /// homebannerID carries an asset ID check attribute, not a language check. So when the
    /// FieldInfo for its column is this field, the conversion loop in SetField finds nothing to
    /// match and the token stays as read.
    /// </summary>
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string homebannerID;//(homebannerID)
    public Int32 bannertype = default(Int32);//(int)
    public Int32 value = default(Int32);//(int)
    /// <summary>
    /// stringValue and the two date columns carry no attribute, so when their own FieldInfo is used
    /// they keep the raw token in any language.
    /// </summary>
    public string stringValue;//(String)
    public Int32 bannerOrder = default(Int32);//(int)
    /// <summary>
    /// The start and end dates stay as plain strings; nothing here parses them into dates, so their
    /// format is whatever the sheet holds.
    /// </summary>
    public string bannerStartDate;//(String)
    public string bannerEndDate;//(String)
	
    // Default ctor.
    public HomeBannerData()
    {
    }

    // This initializes this instance by excel data.
    public static HomeBannerData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    { 
        List<HomeBannerData> _list = new List<HomeBannerData>();
        // At least the header line is needed, since reading index 0 of an empty line array throws.
        string[] _lineTexts = (SettingsTextParser.ParseToLines(iAllDataText)).ToArray();
        string[] _fieldNames = (_lineTexts[0]).Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray());
        // SetField looks up attributes in this array by column position, so it must follow the
        // header's column order.
        FieldInfo[] _settingFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(HomeBannerData),(_lineTexts[0]).Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray()));
        // Data rows start at index 1, so text holding only the header yields an empty array.
        for (int i = 1; i < _lineTexts.Length; i++)
        { 
            HomeBannerData _tmp_setting = new HomeBannerData();
            SetField(ref _tmp_setting, _fieldNames, _settingFieldInfos, _lineTexts[i]);
            _list.Add(_tmp_setting);
        }
        return _list.ToArray();
    }
	
    // This method sets up a field dependant upon the field name.
    private static void SetField(ref HomeBannerData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Each character of the splitter string acts as a separator. Two separators in a row yield
        // an empty token, which int.Parse rejects and the catch logs.
        string[] _fieldTokenStrs = iTokenStrOneLine.Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray());
        for (int i = 0; i < _fieldTokenStrs.Length; i++)
        {
            // Columns map to fields purely by position: 0 id, 1 homebannerID, 2 bannertype, 3
            // value, 4 stringValue, 5 bannerOrder, 6 bannerStartDate, 7 bannerEndDate. Reordering
            // sheet columns without changing these cases puts values into the wrong fields.
            switch (i)
            {
                // Set field PK首佚
                case 0:
                    try
                    {
                        // A failed parse jumps to the catch, which logs the raw token and moves
                        // on, so one bad cell does not stop the rest of the row.
                        ref_obj.id = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：HomeBannerData , field：id , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 首頁廣告
                case 1:
                    try
                    {
                        // The raw token is assigned first, so the field holds it whenever
                        // conversion is skipped or throws partway.
                        ref_obj.homebannerID = _fieldTokenStrs[i];//required(dafault value)
                        // For zhtw the empty branch keeps the raw token; for other languages each
                        // attribute on the column's FieldInfo is checked in turn.
                        if(LanguageModule.CurrentLanguageCodeEnum == global::eLanguageCode.zhtw){
                        }
                        else
                        {
                            object[] attributes = System.Attribute.GetCustomAttributes(iFieldInfos[i]); 
                            foreach( var cusAttribute in attributes)  
                            {
                                // Tokens reading NULL or -1, in any letter case, are skipped for
                                // every attribute, so such placeholders are never sent for
                                // conversion.
                                if(_fieldTokenStrs[i].ToUpper().Equals("NULL") || _fieldTokenStrs[i].ToUpper().Equals("-1"))
                                {
                                    continue;
                                }
                                // GetType equality matches only LanguageCheckAttribute itself, not
                                // a subclass of it.
                                if (cusAttribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.homebannerID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_fieldTokenStrs[i]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：HomeBannerData , field：homebannerID , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 廣告類型
                case 2:
                    try
                    {
                        ref_obj.bannertype = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：HomeBannerData , field：bannertype , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 導向字串
                case 3:
                    try
                    {
                        // value is the numeric column, and stringValue at column 4 holds a
                        // separate text column; the two are filled independently.
                        ref_obj.value = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：HomeBannerData , field：value , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 導向碼
                case 4:
                    try
                    {
                        // The same language branch runs here as for the other string columns, but
                        // whether the token changes depends only on the attributes of
                        // iFieldInfos[4].
                        ref_obj.stringValue = _fieldTokenStrs[i];//required(dafault value)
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
                                    ref_obj.stringValue = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_fieldTokenStrs[i]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：HomeBannerData , field：stringValue , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 顯示順序
                case 5:
                    try
                    {
                        // bannerOrder is stored as read; nothing in this class sorts banners by
                        // it.
                        ref_obj.bannerOrder = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：HomeBannerData , field：bannerOrder , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 廣告啟用時間
                case 6:
                    try
                    {
                        // The date text goes through the same attribute loop; without a
                        // LanguageCheck attribute on the column's FieldInfo, it stays exactly as
                        // split.
                        ref_obj.bannerStartDate = _fieldTokenStrs[i];//required(dafault value)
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
                                    ref_obj.bannerStartDate = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_fieldTokenStrs[i]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：HomeBannerData , field：bannerStartDate , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 廣告終止時間
                case 7:
                    try
                    {
                        ref_obj.bannerEndDate = _fieldTokenStrs[i];//required(dafault value)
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
                                    ref_obj.bannerEndDate = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_fieldTokenStrs[i]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：HomeBannerData , field：bannerEndDate , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // A row of ten tokens logs this error twice, once for index 8 and once for index
                // 9. A shorter row leaves the trailing fields at null or 0.
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
