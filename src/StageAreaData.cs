/*
 * Holds one stage area row and builds arrays of these rows from delimited settings text.
 * InstantiateObjBySwitchCaseEnumAll reads the first line as a header, then makes one object per
 * later line and hands it to SetField. SetField maps each token to a field by its column position
 * and logs bad values rather than throwing. Text fields that carry LanguageCheckAttribute are
 * passed through the LanguageModule singleton when the current language is not zhtw. A second
 * constructor copies values out of a SpecialAreaData instead, and it is the only path that can set
 * the readonly fields.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 關卡區域
/// </summary> 
public class StageAreaData
{
    /// <summary>
    /// 區域編號
    /// </summary>
    public int areaID;
    /// <summary>
    /// 區域種類
    /// </summary>
    public readonly int areaType;
    /// <summary>
    /// Never filled from text, because SetField's column 1 sets it to null. Only the
    /// SpecialAreaData constructor or a later assignment gives it a value.
    /// </summary>
    public StageRegionData regionID;
    /// <summary>
    /// restrainID
    /// </summary>
    public readonly List<SpecialRestrainData> restrainID;
    /// <summary>
    /// 關卡地區開啟周間(數字1~7，分別代表週一到週日)
    /// </summary>
    public readonly int weekDay;
    /// <summary>
    /// Marks areaName for translation: when the language is not zhtw, SetField replaces the raw
    /// token with LanguageModule's converted text, unless the token is NULL or -1.
    /// </summary>
    [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
    /// <summary>
    /// 關卡區域名稱
    /// </summary>
    public string areaName;
    /// <summary>
    /// mapAssetID
    /// </summary>
    public string mapAssetID;
    /// <summary>
    /// 解鎖等級
    /// </summary>
    public int unlockLV;
    /// <summary>
    /// 區域達成條件(3星) : 條件1
    /// </summary>
    public sbyte starCount1;
    /// <summary>
    /// 區域達成獎勵(3星) : 獎勵1
    /// </summary>
    public List<StageRewardData> rewardData1;
    /// <summary>
    /// 區域達成條件(6星) : 條件2
    /// </summary>
    public sbyte starCount2;
    /// <summary>
    /// 區域達成獎勵(6星) : 獎勵2
    /// </summary>
    public List<StageRewardData> rewardData2;
    /// <summary>
    /// 區域達成條件(9星) : 條件3
    /// </summary>
    public sbyte starCount3;
    /// <summary>
    /// 區域達成獎勵(9星) : 獎勵3
    /// </summary>
    public List<StageRewardData> rewardData3;
    /// <summary>
    /// Same translation rule as areaName: the raw token is converted only outside zhtw and only
    /// when it is neither NULL nor -1.
    /// </summary>
    [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
    /// <summary>
    /// 描述
    /// </summary>
    public string areaDescribe;
    /// <summary>
    /// url
    /// </summary>
    public string url;
    /// <summary>
    /// 活動關卡內容限制數量上限
    /// </summary>
    public readonly int arealimit;
    /// <summary>
    /// 關卡狀態：-1.不開啟  0.關卡已開啟未完成 1.關卡已開啟有星星未集滿 2.關卡已開啟集滿星星
    /// </summary>
    public int areaState = -1;
    /// <summary>
    /// 關卡資料是否及時, 用來追踪關卡資料是不是活的
    /// </summary>
    public bool isSync = false;
    /// <summary>
    /// 全部的星星數
    /// </summary>
    public int allStar = 0;
    /// <summary>
    /// 每個星星數是否有領過獎勵
    /// </summary>
    public List<int> receiveStarReward = new List<int> { -1, -1, -1 };
    /// <summary>
    /// 關卡內容已完成清除次數
    /// </summary>
    public int clearCount = 0;
    /// <summary>
    /// Used by the text loader. It leaves areaState at -1, receiveStarReward at three -1 entries
    /// and every readonly field at 0 or null, because SetField cannot assign readonly fields.
    /// </summary>
    public StageAreaData() { }
    /// <summary>
    /// Copies state from a SpecialAreaData. starCount1, starCount2, rewardData1, rewardData2 and
    /// url are not copied and keep their defaults. The lists are assigned by reference, so
    /// restrainID, rewardData3 and receiveStarReward are shared with the source, and a change
    /// through either object shows in both.
    /// </summary>
    public StageAreaData(SpecialAreaData iStageAreaData)
    {
        // On null input it logs and returns, leaving the object as the parameterless constructor
        // would: readonly fields at default and areaState at -1.
        if (iStageAreaData == null)
        {
            Debug.LogWarning("傳入內容為空請檢察~!!");
            return;
        }
        this.areaID = iStageAreaData.areaID;
        this.areaType = iStageAreaData.areaType;
        this.regionID = iStageAreaData.regionID;
        this.restrainID = iStageAreaData.restrainID;
        this.weekDay = iStageAreaData.weekDay;
        this.areaName = iStageAreaData.areaName;
        this.mapAssetID = iStageAreaData.mapAssetID;
        this.unlockLV = iStageAreaData.unlockLV;
        this.starCount3 = iStageAreaData.starCount3;
        this.rewardData3 = iStageAreaData.rewardData3;
        this.areaDescribe = iStageAreaData.areaDescribe;
        this.arealimit = iStageAreaData.arealimit;
        this.areaState = iStageAreaData.areaState;
        this.isSync = iStageAreaData.isSync;
        this.receiveStarReward = iStageAreaData.receiveStarReward;
        this.allStar = iStageAreaData.allStar;
        this.clearCount = iStageAreaData.clearCount;
    }

    /// <summary>
    /// Builds one StageAreaData per data line. Each line after the header always yields an object,
    /// even when every token fails to parse, because SetField only logs its errors.
    /// </summary>
    public static StageAreaData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<StageAreaData> retDatas_ = new List<StageAreaData>();
        string[] allLinedata = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = allLinedata[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // SetField reads this FieldInfo array by column index, so its order has to follow the
        // header's column order for the translation check to look at the right field.
        System.Reflection.FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(StageAreaData), allLinedata[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        // Starting at 1 skips the header line, so text holding only a header gives an empty array.
        for (int i = 1; i < allLinedata.Length; i++)
        {
            StageAreaData obj_ = new StageAreaData();
            SetField(ref obj_, fieldNames, fieldInfos, allLinedata[i]);
            retDatas_.Add(obj_);
        }
        return retDatas_.ToArray();
    }

    private static void SetField(ref StageAreaData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Split treats every character of the splitter string as a separator. Columns are matched
        // by position, not by header name: 0 areaID, 1 regionID, 2 areaName, 3 mapAssetID, 4
        // unlockLV, 5 to 10 star counts and reward lists alternating, 11 areaDescribe, 12 url. A
        // short row leaves the trailing fields at their defaults. A 15-token row logs the mismatch
        // twice, once each for tokens 13 and 14.
        string[] tokens_ = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (int i = 0; i < tokens_.Length; i++)
        {
            switch (i)
            {
                case 0:
                    try
                    {
                        // A token that is not an integer, such as an empty one, throws
                        // FormatException here. The catch logs it and areaID stays 0.
                        ref_obj.areaID = int.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageAreaData , field：areaID , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        // The column's token is not parsed, and the field is set to null whatever
                        // the text holds.
                        ref_obj.regionID = null;
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageAreaData , field：regionID , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        ref_obj.areaName = tokens_[i];

                        // For zhtw the raw token is kept as is; any other language tries the
                        // conversion below.
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (var attribute in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                // Tokens NULL or -1, in any letter case, are never converted and
                                // stay as the raw text.
                                if (tokens_[i].ToUpper().Equals("NULL") || tokens_[i].ToUpper().Equals("-1"))
                                    continue;
                                if (attribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    // Runs once for each LanguageCheckAttribute found on the field
                                    // info at this column. With no such attribute, the raw token
                                    // stays.
                                    ref_obj.areaName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokens_[i]);
                                }
                            }
                        }
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageAreaData , field：areaName , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                        ref_obj.mapAssetID = tokens_[i];

                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            // mapAssetID carries no LanguageCheckAttribute in this class. So when
                            // the field info at column 3 is mapAssetID's, this loop leaves the raw
                            // token in place.
                            foreach (var attribute in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (tokens_[i].ToUpper().Equals("NULL") || tokens_[i].ToUpper().Equals("-1"))
                                    continue;
                                if (attribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.mapAssetID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokens_[i]);
                                }
                            }
                        }
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageAreaData , field：mapAssetID , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 4:
                    try
                    {
                        ref_obj.unlockLV = int.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageAreaData , field：unlockLV , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 5:
                    try
                    {
                        // sbyte.Parse accepts -128 to 127. A count such as 200 throws
                        // OverflowException, which is logged, and starCount1 stays 0.
                        ref_obj.starCount1 = sbyte.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageAreaData , field：starCount1 , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 6:
                    try
                    {
                        // As with regionID, the token is ignored and the reward list ends up null.
                        ref_obj.rewardData1 = null;
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageAreaData , field：rewardData1 , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 7:
                    try
                    {
                        ref_obj.starCount2 = sbyte.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageAreaData , field：starCount2 , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 8:
                    try
                    {
                        ref_obj.rewardData2 = null;
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageAreaData , field：rewardData2 , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 9:
                    try
                    {
                        // starCount3 follows the same sbyte range rule as starCount1.
                        ref_obj.starCount3 = sbyte.Parse(tokens_[i]);
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageAreaData , field：starCount3 , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 10:
                    try
                    {
                        ref_obj.rewardData3 = null;
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageAreaData , field：rewardData3 , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 11:
                    try
                    {
                        ref_obj.areaDescribe = tokens_[i];

                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (var attribute in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (tokens_[i].ToUpper().Equals("NULL") || tokens_[i].ToUpper().Equals("-1"))
                                    continue;
                                if (attribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.areaDescribe = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokens_[i]);
                                }
                            }
                        }
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageAreaData , field：areaDescribe , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                case 12:
                    try
                    {
                        ref_obj.url = tokens_[i];

                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            // url has no LanguageCheckAttribute either, so when this field info is
                            // url's, the raw token is kept in every language.
                            foreach (var attribute in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (tokens_[i].ToUpper().Equals("NULL") || tokens_[i].ToUpper().Equals("-1"))
                                    continue;
                                if (attribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.url = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokens_[i]);
                                }
                            }
                        }
                    }
                    catch (Exception e_)
                    {
                        Debug.LogErrorFormat("excel：StageAreaData , field：url , value = {0} , Error：{1}", tokens_[i].ToString(), e_.ToString());
                    }
                    break;
                default:
                    // Reached once for each extra token beyond column 12. The row's known fields
                    // are still set.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
