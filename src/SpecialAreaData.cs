/*
 * Holds one row of a settings table describing a special stage area, and builds such rows from
 * delimited text. InstantiateObjBySwitchCaseEnumAll splits the text into lines and treats the
 * first line as the header to obtain FieldInfos. SetField then fills a fresh instance from every
 * later line, choosing the target field purely by column position. String columns may be replaced
 * by localized text when the current language is not zhtw and the FieldInfo at that column index
 * carries LanguageCheckAttribute. A second constructor copies display and progress values from a
 * StageAreaData, while WeekString and getAllStarCount work out display text and a star total at
 * run time.
 */
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Linq;
using UnityEngine;

/// <summary>
/// One instance per area row. Table columns map to the public fields in their declared order, from
/// areaID at column 0 to url at column 29, so a new column needs both a field and a matching case
/// in SetField.
/// </summary>
public class SpecialAreaData
{
    public int       	areaID;                              // 主分類ＩＤ
    public int       	areaType;                            // 限制類型
    /// <summary>
    /// The table loader never parses this column and always leaves it null; only the StageAreaData
    /// constructor fills it.
    /// </summary>
    public StageRegionData 	regionID;                            // 地區ID
    /// <summary>
    /// As with regionID, this is null after table loading and set only by copying from
    /// StageAreaData.
    /// </summary>
    public List<SpecialRestrainData>	restrainID;                          // 限制ID
    public int          activityScheduleType;               // 結算時間分類
    public string       activityScheduleStartHour;          // 活動開始時間
    public string       activityScheduleEndHour;            // 活動結束時間
    public string       activityScheduleStartDate;          // 活動開始日期
    public string       activityScheduleEndDate;            // 活動結束日期                        
    public int          weekDay;                            // 開放日
    public int          activityScheduleStartMonth;         // 特殊限時活動開始時間(月)
    public int          activityScheduleEndMonth;           // 特殊限時活動結束時間(月)
    /// <summary>
    /// SetField's language pass looks for this attribute. Among the fields declared here, areaName
    /// and areaDescribe alone carry it, so they are the ones eligible to be swapped for
    /// target-language text outside zhtw, provided iFieldInfos lines up with the column order.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string            areaName;                           // 分類名
    /// <summary>
    /// The language pass in SetField tests only for LanguageCheckAttribute, so this attribute never
    /// causes a conversion there.
    /// </summary>
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string       mapAssetID;                         // 地圖
    /// <summary>
    /// Filled from one cell split on the array separator; if any element fails to parse, the whole
    /// array stays null.
    /// </summary>
    public int[]        rewardObj;                          // 獎勵物件ID(角色)
    public int          arealimit;                          // 最大挑戰次數
    public int          resetPrice;                         // 重置價格
    /// <summary>
    /// Parsed with sbyte.Parse, so values outside -128..127 are logged and leave 0.
    /// </summary>
    public sbyte        wipeoutAble;                        // 是否可以掃蕩(0-不可 1-可)
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string            areaDescribe;                       // 描述
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string       clubBannerID;                       // 社團用Banner ID
    public string       switchBanner;                       // 限時、結束時可替換的Banner
    public sbyte        starCount1;                         // 星數獎勵1
    /// <summary>
    /// Like rewardData2 and rewardData3, the table loader sets this to null whatever the cell
    /// holds; only the StageAreaData constructor gives it a list.
    /// </summary>
    public List<StageRewardData>  rewardData1;                        // 獎勵1
    public sbyte        starCount2;                         // 星數獎勵2
    public List<StageRewardData>  rewardData2;                        // 獎勵2
    public sbyte        starCount3;                         // 星數獎勵3
    public List<StageRewardData>  rewardData3;                        // 獎勵3
    public int          energyItemRequire;                  // 扣除體力道具ID
    public int          priority;                           // 順位
    public string       url;                                // 網址
    public bool         isSync;                             // 同步
    public int          clearCount;                         // 擊破次數
    public int          allStar;                            // 所有星數
    /// <summary>
    /// Readonly, so only a constructor can set it. Rows built by the table loader use the empty
    /// constructor and keep 0.
    /// </summary>
    public readonly int unlockLV;                           // 解鎖等級

    /// <summary>
    /// Starts at -1 for parsed rows; the StageAreaData constructor overwrites it with that source's
    /// state.
    /// </summary>
    public int          areaState = -1;                     // ** 狀態:畫面刷新用
    /// <summary>
    /// Three slots, each -1 at start, the same count as the starCountN/rewardDataN pairs. The
    /// StageAreaData constructor replaces this list with the source's own.
    /// </summary>
    public List<int>    receiveStarReward = new List<int>() {-1, -1, -1};   // ** 紀錄已領取星數獎勵

    // Constructor
    public SpecialAreaData()
    {

    }

    /// <summary>
    /// Builds an instance by copying selected fields from a StageAreaData; passing null throws on
    /// the first access. Fields not assigned here keep their defaults of 0 or null. These are
    /// activityScheduleType, the schedule hour, date and month fields, rewardObj, resetPrice,
    /// wipeoutAble, clubBannerID, switchBanner, energyItemRequire, priority and url.
    /// </summary>
    public SpecialAreaData(StageAreaData iSpecialAreaData)
    {
        // Identity and configuration values come first; unlockLV can be assigned here only because
        // this is a constructor.
        this.areaID = iSpecialAreaData.areaID;
        this.areaType = iSpecialAreaData.areaType;
        this.regionID = iSpecialAreaData.regionID;
        this.restrainID = iSpecialAreaData.restrainID;
        this.weekDay = iSpecialAreaData.weekDay;
        this.areaName = iSpecialAreaData.areaName;
        this.mapAssetID = iSpecialAreaData.mapAssetID;
        this.unlockLV = iSpecialAreaData.unlockLV;

        // Each star threshold is copied next to its reward list, so tier N's count and rewards
        // stay paired.
        this.starCount1 = iSpecialAreaData.starCount1;
        this.rewardData1 = iSpecialAreaData.rewardData1;
        this.starCount2 = iSpecialAreaData.starCount2;
        this.rewardData2 = iSpecialAreaData.rewardData2;
        this.starCount3 = iSpecialAreaData.starCount3;
        this.rewardData3 = iSpecialAreaData.rewardData3;
        this.areaDescribe = iSpecialAreaData.areaDescribe;

        // Progress and UI state follow; areaState and receiveStarReward replace the field
        // initializers' -1 defaults.
        this.arealimit = iSpecialAreaData.arealimit;
        this.areaState = iSpecialAreaData.areaState;
        this.isSync = iSpecialAreaData.isSync;
        this.receiveStarReward = iSpecialAreaData.receiveStarReward;
        this.allStar = iSpecialAreaData.allStar;
        this.clearCount = iSpecialAreaData.clearCount;
    }
    
    #region 靜態 取得物件
    /// <summary>
    /// 實體化物件陣列(透過多型中的switch-case)
    /// </summary>
    public static SpecialAreaData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        // Collects one instance per data line; the header line itself never becomes an object. The
        // text must yield at least the header line, since index 0 is read without a check; a
        // header-only text yields an empty array.
        List<SpecialAreaData> allObj = new List<SpecialAreaData>();

        /* 每筆資料 */
        string[] allDataLioeText = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        /* 欄位名 */
        string[] fieldNameLineTexts = allDataLioeText[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        /* 欄位 */
        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(SpecialAreaData), allDataLioeText[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        /* 取得各類型的遊戲物件，並將此遊戲物件存入陣列中 */
        for (int i = 1; i < allDataLioeText.Length; i++)
        {
            // A fresh instance per line, so columns missing from a short line keep the type's
            // defaults rather than values from the previous row.
            SpecialAreaData obj = new SpecialAreaData();
            /* 設定欄位 */
            SetField(ref obj, fieldNameLineTexts, fieldInfos, allDataLioeText[i]);
            // Rows are kept in text order, and a row whose cells failed to parse is still added
            // with those fields at defaults.
            allObj.Add(obj);
        }

        // For example, a header plus three data lines gives an array of three instances.
        return allObj.ToArray();
    }

    /// <summary>
    /// 設定欄位
    /// </summary>
    private static void SetField(ref SpecialAreaData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        /* 每行文字 */
        string[] splitWordsBySplitterOfBattleTable = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        /* 每一行文字 */
        for (int i = 0; i < splitWordsBySplitterOfBattleTable.Length; i++)
        {
            // Column index alone picks the target field, so the table's column order must follow
            // the case order below. Each case catches its own exceptions and logs the field name
            // with the raw cell, so one bad cell leaves just that field at its default and the
            // rest of the row still loads.
            switch (i)
            {
                /* 主分類ＩＤ */
                case 0:
                    // int.Parse rejects empty or non-numeric text such as "" or "abc", which lands
                    // in the catch below and leaves 0.
                    try { ref_obj.areaID = int.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：areaID , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 限制類型 */
                case 1:
                    try { ref_obj.areaType = int.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：areaType , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 地區ID */
                case 2:
                    // The cell text is not read; regionID is always null after table loading.
                    try { ref_obj.regionID = null; }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：regionID , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 限制ID */
                case 3:
                    // As with regionID, the cell is skipped and restrainID is set to null.
                    try { ref_obj.restrainID = null; }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：restrainID , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 結算時間分類 */
                case 4:
                    // Plain integer column; a parse failure is logged and leaves 0.
                    try { ref_obj.activityScheduleType = int.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：activityScheduleType , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 活動開始時間 */
                case 5:
                    // The raw text is stored first, so if the language pass below throws, the
                    // field still holds the unconverted cell.
                    try
                    {
                        ref_obj.activityScheduleStartHour = splitWordsBySplitterOfBattleTable[i];
                        #region 檢查是否為語言torId，如果是則轉換為語言表上的字串
                        // In zhtw the raw cell text is kept as is; conversion runs only for other
                        // languages.
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            // iFieldInfos[i] must describe the field for column i. An index past
                            // its end throws and is logged by the catch, leaving the raw text in
                            // place.
                            foreach (Attribute attrAboutLanguageCheck in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                /* 防呆:當資料夾設定為null時。給予是id系的東西會收到null->"null"或"-1" 此時不應該繼續轉換 */
                                if (splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("NULL") || splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("-1")) continue;
                                // Cells reading "null" in any letter case, or "-1", were skipped
                                // just above, so placeholder IDs never reach the converter. For
                                // any other text, a LanguageCheckAttribute on the field triggers
                                // conversion.
                                if (attrAboutLanguageCheck.GetType().Equals(typeof(LanguageCheckAttribute)))
                                {
                                    // The converted text replaces the raw cell. If the field has
                                    // no LanguageCheckAttribute, nothing matches and the raw text
                                    // stays; with aligned FieldInfos that is the case for this
                                    // column.
                                    ref_obj.activityScheduleStartHour = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(splitWordsBySplitterOfBattleTable[i]);
                                }
                            }
                        }
                        #endregion
                    }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：activityScheduleStartHour , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 活動結束時間(時分) */
                case 6:
                    // Same store-then-maybe-localize pattern as the start hour column.
                    try
                    {
                        ref_obj.activityScheduleEndHour = splitWordsBySplitterOfBattleTable[i];
                        #region 檢查是否為語言torId，如果是則轉換為語言表上的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (Attribute attrAboutLanguageCheck in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                /* 防呆:當資料夾設定為null時。給予是id系的東西會收到null->"null"或"-1" 此時不應該繼續轉換 */
                                if (splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("NULL") || splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("-1")) continue;
                                if (attrAboutLanguageCheck.GetType().Equals(typeof(LanguageCheckAttribute)))
                                {
                                    ref_obj.activityScheduleEndHour = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(splitWordsBySplitterOfBattleTable[i]);
                                }
                            }
                        }
                        #endregion
                    }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：activityScheduleEndHour , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 活動開始日期 */
                case 7:
                    // The date is kept as the raw text string; nothing here parses it into a date
                    // value.
                    try
                    {
                        ref_obj.activityScheduleStartDate = splitWordsBySplitterOfBattleTable[i];
                        #region 檢查是否為語言torId，如果是則轉換為語言表上的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (Attribute attrAboutLanguageCheck in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                /* 防呆:當資料夾設定為null時。給予是id系的東西會收到null->"null"或"-1" 此時不應該繼續轉換 */
                                if (splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("NULL") || splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("-1")) continue;
                                if (attrAboutLanguageCheck.GetType().Equals(typeof(LanguageCheckAttribute)))
                                {
                                    ref_obj.activityScheduleStartDate = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(splitWordsBySplitterOfBattleTable[i]);
                                }
                            }
                        }
                        #endregion
                    }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：activityScheduleStartDate , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 活動結束日期 */
                case 8:
                    // Same store-then-maybe-localize pattern as the start date.
                    try
                    {
                        ref_obj.activityScheduleEndDate = splitWordsBySplitterOfBattleTable[i];
                        #region 檢查是否為語言torId，如果是則轉換為語言表上的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (Attribute attrAboutLanguageCheck in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                /* 防呆:當資料夾設定為null時。給予是id系的東西會收到null->"null"或"-1" 此時不應該繼續轉換 */
                                if (splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("NULL") || splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("-1")) continue;
                                if (attrAboutLanguageCheck.GetType().Equals(typeof(LanguageCheckAttribute)))
                                {
                                    ref_obj.activityScheduleEndDate = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(splitWordsBySplitterOfBattleTable[i]);
                                }
                            }
                        }
                        #endregion
                    }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：activityScheduleEndDate , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 開放日 */
                case 9:
                    try { ref_obj.weekDay = int.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：weekDay , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 特殊活動開始時間月設置 */
                case 10:
                    try { ref_obj.activityScheduleStartMonth = int.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：activityScheduleStartMonth , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 特殊活動結束時間月設置 */
                case 11:
                    try { ref_obj.activityScheduleEndMonth = int.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：activityScheduleEndMonth , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 分類名 */
                case 12:
                    // areaName carries LanguageCheckAttribute in its declaration, so with aligned
                    // FieldInfos this column is converted outside zhtw. For example, a
                    // language-table entry becomes the target-language string, while a cell of
                    // "-1" stays "-1".
                    try
                    {
                        ref_obj.areaName = splitWordsBySplitterOfBattleTable[i];
                        #region 檢查是否為語言torId，如果是則轉換為語言表上的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (Attribute attrAboutLanguageCheck in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                /* 防呆:當資料夾設定為null時。給予是id系的東西會收到null->"null"或"-1" 此時不應該繼續轉換 */
                                if (splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("NULL") || splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("-1")) continue;
                                if (attrAboutLanguageCheck.GetType().Equals(typeof(LanguageCheckAttribute)))
                                {
                                    ref_obj.areaName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(splitWordsBySplitterOfBattleTable[i]);
                                }
                            }
                        }
                        #endregion
                    }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：areaName , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 地圖 */
                case 13:
                    // mapAssetID is marked with AssetIDCheckAttribute rather than
                    // LanguageCheckAttribute, so with aligned FieldInfos the loop finds nothing to
                    // convert and the asset ID stays as written.
                    try
                    {
                        ref_obj.mapAssetID = splitWordsBySplitterOfBattleTable[i];
                        #region 檢查是否為語言torId，如果是則轉換為語言表上的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (Attribute attrAboutLanguageCheck in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                /* 防呆:當資料夾設定為null時。給予是id系的東西會收到null->"null"或"-1" 此時不應該繼續轉換 */
                                if (splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("NULL") || splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("-1")) continue;
                                if (attrAboutLanguageCheck.GetType().Equals(typeof(LanguageCheckAttribute)))
                                {
                                    ref_obj.mapAssetID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(splitWordsBySplitterOfBattleTable[i]);
                                }
                            }
                        }
                        #endregion
                    }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：mapAssetID , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 獎勵物件 */
                case 14:
                    // An empty cell splits into one empty string, so int.Parse throws and
                    // rewardObj remains null. Two numbers joined by the array separator give a
                    // two-element array.
                    try
                    {
                        /* 依陣列分隔符號做分割，再逐一轉型至陣列中 */
                        string[] splitWords = splitWordsBySplitterOfBattleTable[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                        // The array is assigned to the object only after every element parsed, so
                        // a failure never leaves a half-filled array on it.
                        int[] vs = new int[splitWords.Length];
                        for (int j = 0; j < splitWords.Length; j++)
                        {
                            vs[j] = int.Parse(splitWords[j]);
                        }
                        ref_obj.rewardObj = vs;
                    }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：rewardObj , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 最大挑戰次數 */
                case 15:
                    try { ref_obj.arealimit = int.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：arealimit , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 重置價格 */
                case 16:
                    try { ref_obj.resetPrice = int.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：resetPrice , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 是否可以掃蕩 */
                case 17:
                    // The sbyte range applies here: "200" overflows, is logged and leaves 0.
                    try {  ref_obj.wipeoutAble = sbyte.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：wipeoutAble , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 描述 */
                case 18:
                    // areaDescribe carries LanguageCheckAttribute, so like areaName it is
                    // converted outside zhtw unless the cell is "null" or "-1".
                    try
                    {
                        ref_obj.areaDescribe = splitWordsBySplitterOfBattleTable[i];
                        #region 檢查是否為語言torId，如果是則轉換為語言表上的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (Attribute attrAboutLanguageCheck in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                /* 防呆:當資料夾設定為null時。給予是id系的東西會收到null->"null"或"-1" 此時不應該繼續轉換 */
                                if (splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("NULL") || splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("-1")) continue;
                                if (attrAboutLanguageCheck.GetType().Equals(typeof(LanguageCheckAttribute)))
                                {
                                    ref_obj.areaDescribe = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(splitWordsBySplitterOfBattleTable[i]);
                                }
                            }
                        }
                        #endregion
                    }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：areaDescribe , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 社團用Banner ID */
                case 19:
                    // Declared with AssetIDCheckAttribute only, so with aligned FieldInfos the
                    // language pass leaves it unchanged.
                    try
                    {
                        ref_obj.clubBannerID = splitWordsBySplitterOfBattleTable[i];
                        #region 檢查是否為語言torId，如果是則轉換為語言表上的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (Attribute attrAboutLanguageCheck in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                /* 防呆:當資料夾設定為null時。給予是id系的東西會收到null->"null"或"-1" 此時不應該繼續轉換 */
                                if (splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("NULL") || splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("-1")) continue;
                                if (attrAboutLanguageCheck.GetType().Equals(typeof(LanguageCheckAttribute)))
                                {
                                    ref_obj.clubBannerID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(splitWordsBySplitterOfBattleTable[i]);
                                }
                            }
                        }
                        #endregion
                    }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：clubBannerID , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 限時、結束時可替換的Banner */
                case 20:
                    // switchBanner has no attribute in its declaration, so with aligned FieldInfos
                    // the language pass converts nothing.
                    try {
                        ref_obj.switchBanner = splitWordsBySplitterOfBattleTable[i];
                        #region 檢查是否為語言torId，如果是則轉換為語言表上的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (Attribute attrAboutLanguageCheck in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                /* 防呆:當資料夾設定為null時。給予是id系的東西會收到null->"null"或"-1" 此時不應該繼續轉換 */
                                if (splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("NULL") || splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("-1")) continue;
                                if (attrAboutLanguageCheck.GetType().Equals(typeof(LanguageCheckAttribute)))
                                {
                                    ref_obj.switchBanner = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(splitWordsBySplitterOfBattleTable[i]);
                                }
                            }
                        }
                        #endregion
                    }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：switchBanner , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 星數獎勵1 */
                case 21:
                    // Star threshold for tier 1, parsed within the sbyte range of -128..127.
                    try { ref_obj.starCount1 = sbyte.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：starCount1 , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 獎勵1 */
                case 22:
                    // The reward list cell is not parsed; rewardData1 is null after table loading,
                    // as are rewardData2 and rewardData3.
                    try { ref_obj.rewardData1 = null; }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：rewardData1 , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 星數獎勵2 */
                case 23:
                    try { ref_obj.starCount2 = sbyte.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：starCount2 , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 獎勵2 */
                case 24:
                    // As with rewardData1, this is set to null regardless of the cell.
                    try { ref_obj.rewardData2 = null; }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：rewardData2 , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 星數獎勵3 */
                case 25:
                    try { ref_obj.starCount3 = sbyte.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：starCount3 , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 獎勵3 */
                case 26:
                    // As with rewardData1, this is set to null regardless of the cell.
                    try { ref_obj.rewardData3 = null; }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：rewardData3 , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 扣除體力道具ID */
                case 27:
                    // Integer item ID; a parse failure leaves 0.
                    try { ref_obj.energyItemRequire = int.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：energyItemRequire , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 順位 */
                case 28:
                    // Integer ordering value; a parse failure leaves 0.
                    try { ref_obj.priority = int.Parse(splitWordsBySplitterOfBattleTable[i]); }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：priority , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;

                /* 網址 */
                case 29:
                    // url has no attribute in its declaration, so with aligned FieldInfos it keeps
                    // the raw cell text.
                    try {
                        ref_obj.url = splitWordsBySplitterOfBattleTable[i];
                        #region 檢查是否為語言torId，如果是則轉換為語言表上的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (Attribute attrAboutLanguageCheck in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                /* 防呆:當資料夾設定為null時。給予是id系的東西會收到null->"null"或"-1" 此時不應該繼續轉換 */
                                if (splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("NULL") || splitWordsBySplitterOfBattleTable[i].ToUpper().Equals("-1")) continue;
                                if (attrAboutLanguageCheck.GetType().Equals(typeof(LanguageCheckAttribute)))
                                {
                                    ref_obj.url = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(splitWordsBySplitterOfBattleTable[i]);
                                }
                            }
                        }
                        #endregion
                    }
                    catch (Exception e) { Debug.LogErrorFormat("excel：SpecialAreaData , field：url , value = {0} , Error：{1}", splitWordsBySplitterOfBattleTable[i].ToString(), e.ToString()); }
                    break;
                // Reached once for each cell past the thirtieth, and that extra text is dropped. A
                // line with fewer than thirty cells logs nothing and leaves the later fields at
                // defaults.
                default: Debug.LogError("資料數量與欄位數量不符"); break;
            }
        }
    }
    #endregion

    /// <summary>
    /// 透過日默認獲取字符串
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string WeekString()
    {
        // weekDay is cast straight to eWeekType, so an integer with no matching enum member does
        // not throw and reaches the default branch below.
        return TargetWeekString((eWeekType)weekDay);
    }

    /// <summary>
    /// 通過指定日獲取字符串
    /// </summary>
    public string TargetWeekString(eWeekType iDay)
    {
        // Every branch below assigns it, so the empty value is never returned.
        string str = string.Empty;
        // Each day maps to its own game-text entry, looked up through SettingsModule on each call,
        // so the result follows whatever text SettingsModule returns at that moment.
        switch (iDay)
        {
            case eWeekType.None:
                str = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Stage.special_None);
                break;
            case eWeekType.Mon:
                str = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Stage.special_Mon);
                break;
            case eWeekType.Tue:
                str = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Stage.special_Tue);
                break;
            case eWeekType.Wed:
                str = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Stage.special_Wed);
                break;
            case eWeekType.Thu:
                str = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Stage.special_Thu);
                break;
            case eWeekType.Fri:
                str = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Stage.special_Fri);
                break;
            case eWeekType.Sat:
                str = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Stage.special_Sat);
                break;
            case eWeekType.Sun:
                str = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Stage.special_Sun);
                break;
            // Undefined values, for example a weekDay of 42, share the text used for None.
            default:
                str = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Stage.special_None);
                break;
        }
        // The looked-up text is returned as SettingsModule supplied it, with no further
        // formatting.
        return str;
    }

    /// <summary>
    /// 總星數
    /// </summary>
    public int getAllStarCount()
    {
        // 取得當前關卡
        List<SpecialSectionData> specialSectionDatas = Singleton<StageModule>.Ins.GetSpecialSectionListByAreaID(areaID);
        // Falls back to the stored allStar when StageModule returns null or an empty list of
        // sections for this areaID.
        if (specialSectionDatas == null || specialSectionDatas.Count == 0)
            return allStar;
        // Recounted on every call and never written back to allStar.
        int starCount = 0;
        foreach (var specialData in specialSectionDatas)
        {
            // Only entries equal to 1 in each section's starCount are counted. For example,
            // sections holding {1,1,0} and {1,0,0} give 3.
            foreach (var item in specialData.starCount)
            {
                if (item == 1)
                {
                    starCount++;
                }
            }
        }
        // The result is the total over all sections of the area, not over a single section.
        return starCount;
    }
}
