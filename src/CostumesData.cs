/*
 * Builds costume records from a delimited text table: the first line is a header, and each later
 * line becomes one CostumesData through SetField. SetField assigns columns by position. Numeric
 * columns go through int.Parse or sbyte.Parse, and text columns are stored as given. When the
 * current language is not zhtw, a text column is replaced by LanguageModule's translation of its
 * raw token if its field metadata carries LanguageCheckAttribute. Each column's failure is caught
 * and logged on its own, so one bad cell leaves only its own field at the default.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// Seventeen table columns, mapped in the same order as the field declarations below.
/// </summary>
public class CostumesData
{
    //costumesID
    public int costumesID;
    //name
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string name;
    //belongRoleInfo
    public int belongRoleInfo;
    //qualityStar
    public sbyte qualityStar;
    //iconID
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string iconID;
    //assetID
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string assetID;
    //battleAssetID
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string battleAssetID;
    //unlockPrice
    public int unlockPrice;
    //unlockCredit0
    public int unlockCredit0;
    //unlockPrice0
    public int unlockPrice0;
    //unlockCredit1
    public int unlockCredit1;
    //unlockPrice1
    public int unlockPrice1;
    //productSalesType
    public int productSalesType;
    //unlockConditon
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string unlockConditon;
    //propertyID
    public CostumesPropertyData propertyID;
    //costumesCPBonusPercent
    public int costumesCPBonusPercent;
    //costumesCPBonus
    public int costumesCPBonus;

    #region 特殊實作
    /// <summary>特殊造型的方式，解析和建立資料</summary>
    public static CostumesData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<CostumesData> list = new List<CostumesData>();
        // Empty text gives no header entry, and the indexing below throws.
        string[] strAry_line = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = strAry_line[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // SetField reads attributes from the entry at each text column's index. That entry is the
        // matching field only when this lookup's order matches the column order.
        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(CostumesData), strAry_line[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        // Data rows start after the header, and each one is parsed into a new object.
        for (int i=1; i<strAry_line.Length; i++)
        {
            CostumesData tempObj = new CostumesData();
            SetField(ref tempObj, fieldNames, fieldInfos, strAry_line[i]);
            list.Add(tempObj);
        }
        return list.ToArray();
    }

    /// <summary>給一行字串做解析後，設置成此類別的單一物件</summary>
    private static void SetField(ref CostumesData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Columns run in declaration order, from costumesID at token 0 to costumesCPBonus at token
        // 16. A short row leaves its trailing fields at their defaults.
        string[] tempAry = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (int i = 0; i < tempAry.Length; i++)
        {
            switch (i)
            {
                case 0: //costumesID
                    {
                        try { ref_obj.costumesID = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：costumesID , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 1: //name
                    {
                        try
                        {
                            // The raw token is stored first. It stays in place when the language
                            // is zhtw, when the token is a null marker, or when the attribute
                            // lookup below throws.
                            ref_obj.name = tempAry[i];
                            // Translation runs only for languages other than zhtw. Under zhtw
                            // every text column keeps the table text.
                            if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
                            {
                                // If iFieldInfos has fewer entries than this column index, the
                                // indexer throws. The catch logs the error, and name still holds
                                // the raw token.
                                foreach (object tempOne in Attribute.GetCustomAttributes(iFieldInfos[i]))//語言檢查欄位，逐個欄位檢查設計表屬性
                                {
                                    // The null markers match without regard to case, so tokens
                                    // such as null, Null or -1 keep the raw text. The check sits
                                    // inside the loop, so it repeats for each attribute but always
                                    // gives the same result.
                                    if (tempAry[i].ToUpper().Equals("NULL") || tempAry[i].ToUpper().Equals("-1")) continue;//檢查是否空值，如果是空的，就不處理，維持繼續使用中文
                                    // Only LanguageCheckAttribute triggers translation. Any other
                                    // attribute on the field is skipped.
                                    if (tempOne.GetType().Equals(typeof(LanguageCheckAttribute)))
                                    {
                                        // The translation replaces the raw token, and a later
                                        // matching attribute would write the same value again.
                                        ref_obj.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempAry[i]);//以翻譯表取得並取代成英語
                                    }
                                }
                            }
                        }
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：name , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 2: //belongRoleInfo
                    {
                        try { ref_obj.belongRoleInfo = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：belongRoleInfo , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 3: //qualityStar
                    {
                        // sbyte holds -128 to 127. A token such as 200 throws OverflowException,
                        // which is logged and leaves qualityStar at 0.
                        try { ref_obj.qualityStar = sbyte.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：qualityStar , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 4: //iconID
                    {
                        try
                        {
                            // iconID, assetID and battleAssetID are declared with
                            // AssetIDCheckAttribute, not LanguageCheckAttribute. When the
                            // looked-up FieldInfo is theirs, the loop finds nothing to translate
                            // and the raw asset id stays.
                            ref_obj.iconID = tempAry[i];
                            if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
                            {
                                foreach (object tempOne in Attribute.GetCustomAttributes(iFieldInfos[i]))//語言檢查欄位，逐個欄位檢查設計表屬性
                                {
                                    if (tempAry[i].ToUpper().Equals("NULL") || tempAry[i].ToUpper().Equals("-1")) continue;//檢查是否空值，如果是空的，就不處理，維持繼續使用中文
                                    if (tempOne.GetType().Equals(typeof(LanguageCheckAttribute)))
                                    {
                                        ref_obj.iconID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempAry[i]);//以翻譯表取得並取代成英語
                                    }
                                }
                            }
                        }
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：iconID , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 5: //assetID
                    {
                        try
                        {
                            // Same path as iconID: the raw asset id is kept unless the looked-up
                            // field carries LanguageCheckAttribute.
                            ref_obj.assetID = tempAry[i];
                            if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
                            {
                                foreach (object tempOne in Attribute.GetCustomAttributes(iFieldInfos[i]))//語言檢查欄位，逐個欄位檢查設計表屬性
                                {
                                    if (tempAry[i].ToUpper().Equals("NULL") || tempAry[i].ToUpper().Equals("-1")) continue;//檢查是否空值，如果是空的，就不處理，維持繼續使用中文
                                    if (tempOne.GetType().Equals(typeof(LanguageCheckAttribute)))
                                    {
                                        ref_obj.assetID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempAry[i]);//以翻譯表取得並取代成英語
                                    }
                                }
                            }
                        }
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：assetID , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 6: //battleAssetID
                    {
                        try
                        {
                            // Same path again for the battle asset column at token 6.
                            ref_obj.battleAssetID = tempAry[i];
                            if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
                            {
                                foreach (object tempOne in Attribute.GetCustomAttributes(iFieldInfos[i]))//語言檢查欄位，逐個欄位檢查設計表屬性
                                {
                                    if (tempAry[i].ToUpper().Equals("NULL") || tempAry[i].ToUpper().Equals("-1")) continue;//檢查是否空值，如果是空的，就不處理，維持繼續使用中文
                                    if (tempOne.GetType().Equals(typeof(LanguageCheckAttribute)))
                                    {
                                        ref_obj.battleAssetID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempAry[i]);//以翻譯表取得並取代成英語
                                    }
                                }
                            }
                        }
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：battleAssetID , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 7: //unlockPrice
                    {
                        // The price, credit and sales-type columns all follow one pattern:
                        // int.Parse, or log the error and keep 0.
                        try { ref_obj.unlockPrice = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：unlockPrice , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 8: //unlockCredit0
                    {
                        try { ref_obj.unlockCredit0 = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：unlockCredit0 , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 9: //unlockPrice0
                    {
                        try { ref_obj.unlockPrice0 = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：unlockPrice0 , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 10: //unlockCredit1
                    {
                        try { ref_obj.unlockCredit1 = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：unlockCredit1 , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 11: //unlockPrice1
                    {
                        try { ref_obj.unlockPrice1 = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：unlockPrice1 , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 12: //productSalesType
                    {
                        try { ref_obj.productSalesType = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：productSalesType , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 13: //unlockConditon
                    {
                        try
                        {
                            // unlockConditon is declared with LanguageCheckAttribute like name. In
                            // languages other than zhtw, a token that is not a null marker is
                            // replaced by its translation.
                            ref_obj.unlockConditon = tempAry[i];
                            if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
                            {
                                foreach (object tempOne in Attribute.GetCustomAttributes(iFieldInfos[i]))//語言檢查欄位，逐個欄位檢查設計表屬性
                                {
                                    if (tempAry[i].ToUpper().Equals("NULL") || tempAry[i].ToUpper().Equals("-1")) continue;//檢查是否空值，如果是空的，就不處理，維持繼續使用中文
                                    if (tempOne.GetType().Equals(typeof(LanguageCheckAttribute)))
                                    {
                                        ref_obj.unlockConditon = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tempAry[i]);//以翻譯表取得並取代成英語
                                    }
                                }
                            }
                        }
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：unlockConditon , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 14: //propertyID
                    {
                        try { ref_obj.propertyID = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：propertyID , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 15: //costumesCPBonusPercent
                    {
                        // The two bonus columns at tokens 15 and 16 are plain integers. A decimal
                        // such as 1.5 fails int.Parse and is logged.
                        try { ref_obj.costumesCPBonusPercent = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：costumesCPBonusPercent , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 16: //costumesCPBonus
                    {
                        try { ref_obj.costumesCPBonus = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：CostumesData , field：costumesCPBonus , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                default:
                    {
                        // Each token past the 17th logs one mismatch and is otherwise ignored.
                        Debug.LogError("資料數量與欄位數量不符");
                        continue;
                    }
            }
        }
    }
    #endregion 特殊實作
}
