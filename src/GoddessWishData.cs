/*
 * Loads the goddess wish table into GoddessWishData objects, one per line after the header, with
 * SetField assigning eight columns by position. The integer columns and the sbyte type are parsed,
 * the two dates and the description are kept as text that may be language-converted, and the fixed
 * reward and reward group references are set to null. MaxRewardCount later fetches every
 * GoddessWishChangeData row in this wish's reward group through SettingsModule, takes the largest
 * maxAmount and caches it on the instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using ExcelEnum;
using System.Reflection;

///<summary>
///女神許願
///<summary>
public class GoddessWishData
{
    /// <summary>
    /// -1 marks the cache as empty; MaxRewardCount fills it on first read, and a computed value of
    /// -1 is recomputed on every read.
    /// </summary>
    int maxRewardCount = -1;
    /// <summary>
    /// 女神ID
    /// </summary>
    public int goddessID;

    /// <summary>
    /// 許願類型
    /// </summary>
    public sbyte type;

    /// <summary>
    /// 開始許願時間
    /// </summary>
    public string startDate;

    /// <summary>
    /// 結束許願時間
    /// </summary>
    public string endDate;

    /// <summary>
    /// 許願商品編號
    /// </summary>
    public int goddessStoreID;

    /// <summary>
    /// 固定獎勵物品
    /// </summary>
    public ItemData goddessRewardID;

    /// <summary>
    /// 隨機獎勵組別
    /// </summary>
    public GoddessWishChangeData goddessRewardGroup;

    /// <summary>
    /// 許願介紹文字
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string goddessTxt;

    public static GoddessWishData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<GoddessWishData> info_list = new List<GoddessWishData>();
        string[] lineTextArray = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        string[] fieldNameArrayFull = lineTextArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // The header supplies the FieldInfo array indexed by column, which the date and
        // description cases inspect.
        FieldInfo[] fieldInfoArrayGiven = Utility.GetFieldInfos_AndCheckFieldNames_Settings((typeof(GoddessWishData)), lineTextArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (int i = 1; i < lineTextArray.Length; i++)
        {
            GoddessWishData info = new GoddessWishData();
            // Each row is added even when some of its cells failed to parse.
            SetField(ref info, fieldNameArrayFull, fieldInfoArrayGiven, lineTextArray[i]);
            info_list.Add(info);
        }

        return info_list.ToArray();
    }


    private static void SetField(ref GoddessWishData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] info_value_tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        for (int j = 0; j < info_value_tokens.Length; j++)
        {

            switch (j)
            {
                case 0:
                    try
                    {
		                ref_obj.goddessID = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessWishData , field：goddessID , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 1:
                    try
                    {
		                // sbyte.Parse accepts only -128 to 127; a cell such as 200 throws, is
		                // logged, and leaves type at 0.
		                ref_obj.type = sbyte.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessWishData , field：type , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 2:
                    try
                    {
		                // Dates are kept as the cell text and are not parsed into dates; outside
		                // zhtw the text can still be language-converted if the FieldInfo at this
		                // column has LanguageCheckAttribute.
		                ref_obj.startDate = info_value_tokens[j];

                        // continue moves to the next column and skips the break, so zhtw keeps the
                        // raw date text.
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] attributeArray = Attribute.GetCustomAttributes(iFieldInfos[j]);

                        foreach (Attribute attri in attributeArray)
                        {
                            if(info_value_tokens[j].ToUpper().Equals("NULL") || info_value_tokens[j].ToUpper().Equals("-1"))
                                continue;

                            Type attriType = attri.GetType();

                            if (attriType != typeof(LanguageCheckAttribute))
                                continue;

                            ref_obj.startDate = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(info_value_tokens[j]);
	                    }

                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessWishData , field：startDate , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 3:
                    try
                    {
		                ref_obj.endDate = info_value_tokens[j];

                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] attributeArray = Attribute.GetCustomAttributes(iFieldInfos[j]);

                        foreach (Attribute attri in attributeArray)
                        {
                            if(info_value_tokens[j].ToUpper().Equals("NULL") || info_value_tokens[j].ToUpper().Equals("-1"))
                                continue;

                            Type attriType = attri.GetType();

                            if (attriType != typeof(LanguageCheckAttribute))
                                continue;

                            ref_obj.endDate = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(info_value_tokens[j]);
	                    }

                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessWishData , field：endDate , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 4:
                    try
                    {
		                ref_obj.goddessStoreID = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessWishData , field：goddessStoreID , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 5:
                    try
                    {
						// The cell is not read, so goddessRewardID is null after loading.
						ref_obj.goddessRewardID = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessWishData , field：goddessRewardID , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 6:
                    try
                    {
						// MaxRewardCount reads goddessRewardGroup.changeID, so reading that
						// property while this field is still null throws NullReferenceException.
						ref_obj.goddessRewardGroup = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessWishData , field：goddessRewardGroup , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 7:
                    try
                    {
		                ref_obj.goddessTxt = info_value_tokens[j];

                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] attributeArray = Attribute.GetCustomAttributes(iFieldInfos[j]);

                        foreach (Attribute attri in attributeArray)
                        {
                            // NULL in any letter case, or -1, keeps the raw description text.
                            if(info_value_tokens[j].ToUpper().Equals("NULL") || info_value_tokens[j].ToUpper().Equals("-1"))
                                continue;

                            Type attriType = attri.GetType();

                            if (attriType != typeof(LanguageCheckAttribute))
                                continue;

                            ref_obj.goddessTxt = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(info_value_tokens[j]);
	                    }

                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessWishData , field：goddessTxt , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                default:
                    // Logged once for each token past index 7.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }

    }

    /// <summary>
    /// Lazy and cached: the first read fetches the group's rows and stores the largest maxAmount,
    /// and later reads return that stored value even if the settings change. Example: rows with
    /// maxAmount 2, 5 and 3 give 5.
    /// </summary>
    public int MaxRewardCount
    {
        get
        {
            if (maxRewardCount != -1)
            {
                return maxRewardCount;
            }
            // Rows are fetched by the changeID key of this wish's reward group, and the list is
            // copied to an array before Max runs.
            GoddessWishChangeData[] _a = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<GoddessWishChangeData>>(
                ExcelEnum.GoddessWishChangeData.changeID, goddessRewardGroup.changeID, true).ToArray();
            // Enumerable.Max throws InvalidOperationException on an empty sequence, so a group
            // with no rows makes this read throw and leaves the cache at -1.
            maxRewardCount = _a.Max(x => x.maxAmount);
            return maxRewardCount;
        }
    }
}
