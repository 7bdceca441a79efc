/*
 * Holds a stage region row (ID, difficulty, name and background asset) plus runtime state, and
 * loads rows from delimited settings text. The loader treats the first line as the header and
 * checks its names against this type's fields. It then sends each later line to SetField, which
 * assigns columns 0 to 3 by position. The name column is converted through LanguageModule when the
 * current language is not zhtw. RegionState and isSync are not in the text and keep their initial
 * values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 關卡地區
/// </summary> 
public class StageRegionData
{

    /// <summary>
    /// 關卡地區ID
    /// </summary>
    public int regionID;
    /// <summary>
    /// 難度(0:簡單 1:中等 2:困難)
    /// </summary>
    public sbyte difficultyType;
    /// <summary>
    /// SetField converts regionName only when this attribute is found, the language is not zhtw and
    /// the token is neither NULL nor -1.
    /// </summary>
    [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
    /// <summary>
    /// 關卡地區名稱
    /// </summary>
    public string regionName;
    /// <summary>
    /// SetField checks only for LanguageCheckAttribute, so this attribute alone does not change how
    /// bgAssetID is read.
    /// </summary>
    [AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
    /// <summary>
    /// bgAssetID
    /// </summary>
    public string bgAssetID;
    /// <summary>
    /// 關卡地區狀態：-1.不開啟  0.關卡已開啟無挑戰過 1.同難度關卡已挑戰過
    /// </summary>
    public int RegionState = -1;
    /// <summary>
    /// 資料是否及時, 用來追踪資料是不是活的
    /// </summary>
    public bool isSync = false;

    /// <summary>
    /// The text loader uses this constructor. Objects start with RegionState -1 and isSync false
    /// until other code changes them.
    /// </summary>
    public StageRegionData()
    { }

    public static StageRegionData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<StageRegionData> retDatas_ = new List<StageRegionData>();
        string[] allLinedata = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = allLinedata[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        System.Reflection.FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(StageRegionData), allLinedata[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for (int i = 1; i < allLinedata.Length; i++)
        {
            StageRegionData obj_ = new StageRegionData();
            SetField(ref obj_, fieldNames, fieldInfos, allLinedata[i]);
            retDatas_.Add(obj_);
        }
        return retDatas_.ToArray();
    }

    private static void SetField(ref StageRegionData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Column order is fixed: 0 regionID, 1 difficultyType, 2 regionName, 3 bgAssetID. Fewer
        // tokens leave the later fields at their defaults.
        string[] tokens_ = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (int i = 0; i < tokens_.Length; i++)
        {
            switch (i)
            {
                case 0:
                    try
                    {
                        ref_obj.regionID = int.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageRegionData , field：regionID , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        // difficultyType is an sbyte, so a value such as 300 throws
                        // OverflowException and is logged. It leaves the field at 0, which the
                        // field comment reads as easy.
                        ref_obj.difficultyType = sbyte.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageRegionData , field：difficultyType , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        ref_obj.regionName = tokens_[i];

                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (var attribute in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                // NULL or -1 in any letter case keeps the raw token instead of
                                // translating it.
                                if (tokens_[i].ToUpper().Equals("NULL") || tokens_[i].ToUpper().Equals("-1"))
                                    continue;
                                if (attribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.regionName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokens_[i]);
                                }
                            }
                        }
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageRegionData , field：regionName , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                        ref_obj.bgAssetID = tokens_[i];

                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            // Converted only if the field info at column 3 carries
                            // LanguageCheckAttribute. bgAssetID itself carries only
                            // AssetIDCheckAttribute, so its raw token normally stays.
                            foreach (var attribute in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (tokens_[i].ToUpper().Equals("NULL") || tokens_[i].ToUpper().Equals("-1"))
                                    continue;
                                if (attribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.bgAssetID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokens_[i]);
                                }
                            }
                        }
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageRegionData , field：bgAssetID , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                default:
                    // Logged once for each token past column 3.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
