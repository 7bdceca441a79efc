////     Generate From(不要更動到此註解otherwise can't re-generate by *.exe) :InGameBanner.xlsx
////     BUILDTIME：2019/08/05 10:10:19
//-------------------------------------------------------------

using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


/// <summary>
/// Row model for the in-game banner table. InstantiateObjBySwitchCaseEnumAll builds one instance
/// per line after the header, and SetField fills eleven fields by column position. It parses the
/// int columns and sends the string columns through the language conversion check.
/// </summary>
public class InGameBannerData
{ 
    /// <summary>
    /// id and the other Int32 columns are parsed with int.Parse; a failed parse is logged and
    /// leaves the field at 0.
    /// </summary>
    public Int32 id = default(Int32);//(int)
    /// <summary>
    /// bannerAssetID has an asset ID check attribute rather than a language one, so the conversion
    /// loop leaves its token as read when this field's FieldInfo is used.
    /// </summary>
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string bannerAssetID;//(bannerAssetID)
    /// <summary>
    /// detailBtnShow and goToBtnShow are ints, not bools, so a token such as TRUE fails int.Parse,
    /// is logged, and leaves 0.
    /// </summary>
    public Int32 detailBtnShow = default(Int32);//(int)
    /// <summary>
    /// detailBtnName and goToBtnName are the two language-checked fields. Outside zhtw they are
    /// replaced by the converted text unless the token is NULL or -1 in any case.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string detailBtnName;//(String)
    /// <summary>
    /// detailBtnUrl carries no attribute, so the URL text is stored exactly as split from the line.
    /// </summary>
    public string detailBtnUrl;//(String)
    public Int32 goToBtnShow = default(Int32);//(int)
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string goToBtnName;//(String)
    /// <summary>
    /// goToType, goToInfoID, order and bannerSwitch are plain ints whose values this class does not
    /// interpret.
    /// </summary>
    public Int32 goToType = default(Int32);//(int)
    public Int32 goToInfoID = default(Int32);//(int)
    public Int32 order = default(Int32);//(int)
    public Int32 bannerSwitch = default(Int32);//(int)
	
    // Default ctor.
    public InGameBannerData()
    {
    }

    // This initializes this instance by excel data.
    public static InGameBannerData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    { 
        List<InGameBannerData> _list = new List<InGameBannerData>();
        string[] _lineTexts = (SettingsTextParser.ParseToLines(iAllDataText)).ToArray();
        string[] _fieldNames = (_lineTexts[0]).Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray());
        // The FieldInfo array is read by column position in SetField, so its order must match the
        // header.
        FieldInfo[] _settingFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(InGameBannerData),(_lineTexts[0]).Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray()));
        // Index 1 skips the header; header-only text gives an empty array.
        for (int i = 1; i < _lineTexts.Length; i++)
        { 
            InGameBannerData _tmp_setting = new InGameBannerData();
            SetField(ref _tmp_setting, _fieldNames, _settingFieldInfos, _lineTexts[i]);
            _list.Add(_tmp_setting);
        }
        return _list.ToArray();
    }
	
    // This method sets up a field dependant upon the field name.
    private static void SetField(ref InGameBannerData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Every character of the splitter string splits the line, and adjacent separators yield
        // empty tokens; an empty token in an int column is logged and leaves 0.
        string[] _fieldTokenStrs = iTokenStrOneLine.Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray());
        for (int i = 0; i < _fieldTokenStrs.Length; i++)
        {
            // Mapping is purely positional: 0 id, 1 bannerAssetID, 2 detailBtnShow, 3
            // detailBtnName, 4 detailBtnUrl, 5 goToBtnShow, 6 goToBtnName, 7 goToType, 8
            // goToInfoID, 9 order, 10 bannerSwitch. The header names are not checked here.
            switch (i)
            {
                // Set field PK首佚
                case 0:
                    try
                    {
                        ref_obj.id = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：InGameBannerData , field：id , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 應用程式內廣告frameAssetID指向, 廠商提供廣告圖到此frameAssetID找
                case 1:
                    try
                    {
                        // The raw token is stored before the language branch, so it remains if
                        // conversion is skipped or throws.
                        ref_obj.bannerAssetID = _fieldTokenStrs[i];//required(dafault value)
                        if(LanguageModule.CurrentLanguageCodeEnum == global::eLanguageCode.zhtw){
                        }
                        else
                        {
                            object[] attributes = System.Attribute.GetCustomAttributes(iFieldInfos[i]); 
                            foreach( var cusAttribute in attributes)  
                            {
                                // The upper-cased comparison treats "Null", "null" and "-1" as
                                // placeholders and keeps them unconverted.
                                if(_fieldTokenStrs[i].ToUpper().Equals("NULL") || _fieldTokenStrs[i].ToUpper().Equals("-1"))
                                {
                                    continue;
                                }
                                // Only an attribute whose exact type is LanguageCheckAttribute
                                // triggers conversion; the asset ID attribute on this field does
                                // not.
                                if (cusAttribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.bannerAssetID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_fieldTokenStrs[i]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：InGameBannerData , field：bannerAssetID , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field detialBtn是否顯示
                case 2:
                    try
                    {
                        // For example, "1" stores 1, while an empty token throws FormatException,
                        // is logged with its raw value, and leaves 0.
                        ref_obj.detailBtnShow = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：InGameBannerData , field：detailBtnShow , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field btn文字0
                case 3:
                    try
                    {
                        ref_obj.detailBtnName = _fieldTokenStrs[i];//required(dafault value)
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
                                    // The converted text replaces the raw token assigned just
                                    // above; with several LanguageCheck attributes, the last
                                    // conversion stands.
                                    ref_obj.detailBtnName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_fieldTokenStrs[i]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：InGameBannerData , field：detailBtnName , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field detialBtn開啟連結0*特別注意http://格式,请参考:https://baike.baidu.com/item/http%3A%2F%2F/4233816
                case 4:
                    try
                    {
                        // The URL goes through the same attribute loop, but without a
                        // LanguageCheck attribute on the column's FieldInfo it is kept verbatim.
                        ref_obj.detailBtnUrl = _fieldTokenStrs[i];//required(dafault value)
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
                                    ref_obj.detailBtnUrl = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_fieldTokenStrs[i]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：InGameBannerData , field：detailBtnUrl , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field gotoBtn是否顯示
                case 5:
                    try
                    {
                        ref_obj.goToBtnShow = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：InGameBannerData , field：goToBtnShow , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field btn文字1
                case 6:
                    try
                    {
                        // goToBtnName is stored raw first, then converted outside zhtw, as for
                        // detailBtnName.
                        ref_obj.goToBtnName = _fieldTokenStrs[i];//required(dafault value)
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
                                    ref_obj.goToBtnName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(_fieldTokenStrs[i]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：InGameBannerData , field：goToBtnName , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field goto指向0*地圖頁1
                case 7:
                    try
                    {
                        ref_obj.goToType = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：InGameBannerData , field：goToType , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 目標infoID*app內預測使用,缺少
                case 8:
                    try
                    {
                        // goToInfoID is read independently of goToType; no check ties the two
                        // together here.
                        ref_obj.goToInfoID = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：InGameBannerData , field：goToInfoID , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 顯示順序
                case 9:
                    try
                    {
                        ref_obj.order = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：InGameBannerData , field：order , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 廣告開關
                case 10:
                    try
                    {
                        // bannerSwitch is the last known column, index 10; any token after it goes
                        // to the default case.
                        ref_obj.bannerSwitch = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：InGameBannerData , field：bannerSwitch , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Each token past index 10 logs this error once, so a thirteen-token row logs
                // twice; a shorter row leaves the remaining fields at 0 or null.
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
