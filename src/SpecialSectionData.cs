/*
 * Holds one stage section's settings and the player's progress on it, and builds instances in two
 * ways: by copying a StageSectionData, or by parsing settings text.
 * InstantiateObjBySwitchCaseEnumAll splits the text into lines and treats the first line as a
 * header. It then hands each later line to SetField, which fills a fresh instance by column
 * position rather than by header name. A cell that fails to parse is logged and leaves that field
 * at its default, so one bad cell does not stop the row or the file. When the current language is
 * not zhtw, string columns may be converted through LanguageModule. IsOpen combines sectionState
 * with the player's level from PlayerModule to decide whether the section is available.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

//此字段由負責建置excel轉code之工具者定義於Excel上，並由輔助檔做capital cast，目的為增加系統可讀性。
public class SpecialSectionData
{
    //關卡地圖
    public int sectionID;
    //關卡名稱
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string sectionName;
    //區域
    public SpecialAreaData areaID;
    //下一關(給予UI開啟地圖使用)
    public SpecialSectionData next;
    //前置關卡(判斷是否解鎖)
    public SpecialSectionData unlockSectionID;
    //玩家等級需求(沒有達到，顯示未開放：紅字)
    public int LVRequire;
    //地圖獎勵(依照BonusGroupParser物件類別重構)
    public List<StageRewardData> mapBonus;
    /// <summary>
    /// Derived reward-claim state. If mapBonus is null or empty the getter reads -2 without
    /// touching the backing field, which is read again once mapBonus is filled in. Example: set
    /// to 3 with an empty list, the read gives -2, and 3 once the list is filled.
    /// </summary>
    public int mapBonusState
    {
        get
        {
            if (this.mapBonus == null || this.mapBonus.Count <= 0)
                return -2;
            return this.m_mapBonusState;
        }
        set
        {
            this.m_mapBonusState = value;
        }
    }
    //氣泡顯示設定
    public sbyte sectionBubbleTip;
    //關卡縮圖
    public sbyte sectionIcon;
    //關卡模型或場景
    public string mapAssetID;
    //關卡開始時的影片(優先檢查)
    public string beforeMovieID;
    //關卡開始時的影片(彩蛋用，22:00之後播放，數字代表部分(A、B、C))
    public string beforeMovieEasterEggID;
    /// <summary>
    /// Second easter-egg movie shown before the section. SetField reads it from column 12, and the
    /// StageSectionData constructor copies it as is.
    /// </summary>
    public string beforeMovieEasterEgg2ID;
    //關卡結束時的影片
    public string afterMovieID;
    //關卡結束時的影片(彩蛋用，22:00之後播放，數字代表部分(A、B、C))
    public string afterMovieEasterEggID;
    /// <summary>
    /// Second easter-egg movie shown after the section. SetField reads it from column 15, and the
    /// StageSectionData constructor copies it as is.
    /// </summary>
    public string afterMovieEasterEgg2ID;
    //使用地圖路徑
    public sbyte useMapPath;
    //部分1的敵人群組
    public EnemyGroupData enemyGroup1;
    //部分2的敵人群組
    public EnemyGroupData enemyGroup2;
    //部分3的敵人群組
    public EnemyGroupData enemyGroup3;
    //體力需求
    public int energyItemRequir;
    //體力消耗
    public int energyCost;
    //獎勵(依照RewardGroupParser物件類別重構)
    public List<StageRewardData> rewardID;
    //更換此關卡物件
    public int chgToObjID;
    //額外參加次數(道具使用及掃蕩可)
    public int limitItemMax;

    //掃蕩需求道具
    public ItemData sweepRequireItem;
    //掃蕩需求道具整數
    public int sweepRequireItemAmount;
    //掃蕩獎勵
    public int sweepRewardID;
    //獎勵群族經驗
    public int bonusGroupExp;
    //獎勵個人經驗
    public int bonusExp;
    //星以上成就需要的條件
    public StageStarConditionData starCondition1;
    //星以上成就需要的條件
    public StageStarConditionData starCondition2;
    //星以上成就需要的條件
    public StageStarConditionData starCondition3;
    //攝影機參考點
    public string camera;

    //「過關」獎勵章節背景音樂
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string bgm;

    //「過關」獎勵章節提示語
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string sectionPassTip;

    //「過關」角色推薦內容
    public int[] sectionPassRoleRCMD;

    //怪物本身血量
    public int bossDefHp;

    //挑戰部分數
    public int partNum;

    //是否為連戰關卡（多次挑戰和掃蕩，但只消耗一次體力），true=是
    public bool isSync;

    /// <summary>
    /// Only the StageSectionData constructor assigns this field. SetField has no column for it, so
    /// instances built from settings text keep 0.
    /// </summary>
    public int limitItemCount;

    //一般刷新次數(玩家可刷新多少次)
    public int extraRefreshCount;

    //一般刷新道具使用
    public Item extraRefreshItem;

    //一般刷新金錢花費
    public int extraRefreshCoin;

    //建議戰鬥力
    public readonly int suggestCP;

    //關卡狀態 -1=沒有狀態
    public int sectionState = -1;
    //星等級 -3=挑戰過但沒過關 -2=沒有過關 -1=沒有挑戰過 0=沒星 1=一顆星 2=二顆星 3=三顆星
    public List<int> starCount = new List<int>() { 0, 0, 0 };

    //地圖獎勵領取記錄 -2=沒有獎勵 -1=沒有領取 0以上=已領取及領取記錄
    private int m_mapBonusState = -1;

    //彩蛋狀態 -2=不顯示彩蛋 0=沒有獎勵 1=彩蛋開啟但還沒打 2=打了 3=領過
    public int colorEgg = -2;

    /// <summary>
    /// Used by the text parser. Every field starts at its initializer or type default (sectionState
    /// -1, starCount {0, 0, 0}, map-bonus state -1, colorEgg -2, readonly suggestCP 0), and
    /// SetField overwrites only the columns the row actually has.
    /// </summary>
    public SpecialSectionData()
    {
    }

    //SO建構模式
    public SpecialSectionData(StageSectionData iStageSectionData, bool iNeedNext = true)
    {
        // Copies the source section field by field. Lists, arrays and data objects are assigned by
        // reference, so they are shared with the source rather than duplicated.
        sectionID = iStageSectionData.sectionID;
        sectionName = iStageSectionData.sectionName;

        // The area is wrapped in a new SpecialAreaData only when the source has one; otherwise
        // areaID stays null.
        if (iStageSectionData.areaID != null)
            areaID = new SpecialAreaData(iStageSectionData.areaID);
        else
            areaID = null;

        // The next section is converted with iNeedNext false, so the copy stops one step ahead:
        // this.next.next is null. Without the flag, each call would convert the whole following
        // chain, and a chain that loops back on itself would recurse without end.
        if (iNeedNext && iStageSectionData.next != null)
            next = new SpecialSectionData(iStageSectionData.next, false);
        else
            next = null;

        // mapBonus is the source's own list instance. Items added or removed through either object
        // are seen by both and change what both mapBonusState getters return.
        mapBonus = iStageSectionData.mapBonus;
        sectionIcon = iStageSectionData.sectionIcon;
        mapAssetID = iStageSectionData.mapAssetID;
        beforeMovieID = iStageSectionData.beforeMovieID;
        beforeMovieEasterEggID = iStageSectionData.beforeMovieEasterEggID;
        beforeMovieEasterEgg2ID = iStageSectionData.beforeMovieEasterEgg2ID;
        afterMovieID = iStageSectionData.afterMovieID;
        afterMovieEasterEggID = iStageSectionData.afterMovieEasterEggID;
        afterMovieEasterEgg2ID = iStageSectionData.afterMovieEasterEgg2ID;
        useMapPath = iStageSectionData.useMapPath;
        enemyGroup1 = iStageSectionData.enemyGroup1;
        enemyGroup2 = iStageSectionData.enemyGroup2;
        enemyGroup3 = iStageSectionData.enemyGroup3;
        // suggestCP is readonly, so this constructor is the only place that gives it a value;
        // instances built from text keep 0.
        suggestCP = iStageSectionData.suggestCP;
        energyCost = iStageSectionData.energyCost;
        // rewardID shares the source's list in the same way as mapBonus.
        rewardID = iStageSectionData.rewardID;
        chgToObjID = iStageSectionData.chgToObjID;
        limitItemMax = iStageSectionData.limitItemMax;
        sweepRequireItemAmount = iStageSectionData.sweepRequireItemAmount;
        sweepRequireItem = iStageSectionData.sweepRequireItem;
        sweepRewardID = iStageSectionData.sweepRewardID;
        bonusGroupExp = iStageSectionData.bonusGroupExp;
        bonusExp = iStageSectionData.bonusExp;
        // The three star conditions are shared object references, not copies.
        starCondition1 = iStageSectionData.starCondition1;
        starCondition2 = iStageSectionData.starCondition2;
        starCondition3 = iStageSectionData.starCondition3;
        camera = iStageSectionData.camera;
        // unlockSectionID, sectionBubbleTip, energyItemRequir, bossDefHp, partNum and
        // extraRefreshItem are not assigned in this constructor, so they keep their defaults.
        isSync = iStageSectionData.isSync;

        // Progress values are taken from the source as they stand at construction. Later changes
        // to the source's int fields do not reach this copy, while starCount, being the same List,
        // stays linked.
        sectionState = iStageSectionData.sectionState;
        // Replaces the default three-zero list with the source's list object. Writing starCount[0]
        // here changes the source's starCount[0] as well.
        starCount = iStageSectionData.starCount;
        limitItemCount = iStageSectionData.limitItemCount;
        // The value comes through the source's getter, so a source with a null or empty mapBonus
        // passes -2, not its hidden backing value. Example: a source whose backing value is 5 with
        // an empty list stores -2 here. Because the list is shared, this copy keeps reading -2
        // even after the list is filled.
        mapBonusState = iStageSectionData.mapBonusState;
        colorEgg = iStageSectionData.colorEgg;

        extraRefreshCount = iStageSectionData.extraRefreshCount;
        extraRefreshCoin = iStageSectionData.extraRefreshCoin;
        // LVRequire is the level that IsOpen compares with the player's current level.
        LVRequire = iStageSectionData.LVRequire;

        bgm = iStageSectionData.bgm;
        sectionPassTip = iStageSectionData.sectionPassTip;
        // The recommended-role array is shared with the source, so edits to its elements are
        // visible through both objects.
        sectionPassRoleRCMD = iStageSectionData.sectionPassRoleRCMD;
    }

    //將字串轉成結構
    public static SpecialSectionData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        // Collects one instance per data line; the returned array keeps the order of the lines.
        List<SpecialSectionData> list = new List<SpecialSectionData>();

        // settingLines[0] is read without a length check, so the parsed text must yield at least
        // one line, the header.
        string[] settingLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        // The header is split with the same field splitter used on data rows, giving one name per
        // column.
        string[] fieldsName = settingLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // The FieldInfo array built from the same header split is passed to SetField. There it is
        // indexed by column position to read each column's custom attributes.
        FieldInfo[] FieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(SpecialSectionData), settingLines[0]
            .Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        // Starts at 1 so the header line is not parsed as data.
        for (int i = 1; i < settingLines.Length; i++)
        {
            // Each row gets its own new object, so values from one row never carry over to the
            // next.
            SpecialSectionData instance = new SpecialSectionData();
            // SetField writes the fields of this object in place and catches each column's parse
            // errors itself. A row whose cells all fail still adds an instance holding defaults.
            SetField(ref instance, fieldsName, FieldInfos, settingLines[i]);
            list.Add(instance);
        }

        return list.ToArray();
    }

    //transform fieldSymbol + fieldValue format to be better class of structure
    static void SetField(ref SpecialSectionData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Data columns use the same field splitter as the header. The column index alone picks the
        // target field, so the data's column order must match the case numbers below. An empty
        // cell becomes an empty string, which makes the numeric parses throw.
        string[] subFieldsStr = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // Each column has its own try block, so a failure is logged and the loop moves on to the
        // next column.
        for (int i = 0; i < subFieldsStr.Length; i++)
        {
            switch (i)
            {
                // Column 0 is sectionID. Int32.Parse throws on text such as "12a" or on a value
                // outside the int range such as "3000000000"; the catch logs it and sectionID
                // keeps 0.
                case 0:
                    try
                    {
                        ref_obj.sectionID = System.Int32.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
                        UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：sectionID , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 1 is stored as raw text first, so the raw value remains whenever no
                // conversion takes place.
                case 1:
                    try
                    {
                        ref_obj.sectionName = subFieldsStr[i];
                        // When zhtw is the current language, the raw text is kept. Any other
                        // language goes on to check the attributes of this column's FieldInfo.
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            // iFieldInfos[i] is chosen by column position. Conversion happens only
                            // if that FieldInfo carries LanguageCheckAttribute; any other
                            // attribute is passed over.
                            foreach (System.Attribute iattribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                // "NULL" and "-1", in any letter case, are placeholders that stay
                                // as raw text. Because the test sits inside the loop, it skips
                                // each attribute in turn. Example: "null" uppercases to "NULL" and
                                // stays as written.
                                if (subFieldsStr[i].ToUpper().Equals("NULL") || subFieldsStr[i].ToUpper().Equals("-1"))
                                    continue;
                                if (iattribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    // ConvertToTargetLanguage gets the raw cell text, and its
                                    // result replaces the field. If it throws, the catch logs the
                                    // error and sectionName keeps the raw text set above.
                                    ref_obj.sectionName = LanguageModule.Ins.ConvertToTargetLanguage(subFieldsStr[i]);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：sectionName , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Columns 2, 3 and 4 are not parsed: areaID, next and unlockSectionID are set to
                // null whatever the cells contain.
                case 2:
                    try
                    {
                        ref_obj.areaID = null;
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：areaID , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 3:
                    try
                    {
                        ref_obj.next = null;
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：next , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 4:
                    try
                    {
                        ref_obj.unlockSectionID = null;
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：unlockSectionID , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 5 is LVRequire, the level IsOpen checks. A failed parse leaves 0, which
                // any non-negative player level meets.
                case 5:
                    try
                    {
                        ref_obj.LVRequire = System.Int32.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：LVRequire , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 6 is not parsed and mapBonus is set to null. Parsed instances therefore
                // read mapBonusState as -2 until a list is assigned.
                case 6:
                    try
                    {
                        ref_obj.mapBonus = null;
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：mapBonus , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 7: SByte.Parse accepts -128 to 127. "200" throws an OverflowException,
                // which is logged, and sectionBubbleTip stays 0.
                case 7:
                    try
                    {
                        ref_obj.sectionBubbleTip = System.SByte.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：sectionBubbleTip , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 8 has the same signed-byte range and failure handling as column 7.
                case 8:
                    try
                    {
                        ref_obj.sectionIcon = System.SByte.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：sectionIcon , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Columns 9 to 15 and 33 to 35 follow the same steps as column 1. The raw text is
                // stored, then possibly replaced through LanguageModule when the column's
                // FieldInfo has LanguageCheckAttribute.
                case 9:
                    try
                    {
                        ref_obj.mapAssetID = subFieldsStr[i];
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (System.Attribute iattribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (subFieldsStr[i].ToUpper().Equals("NULL") || subFieldsStr[i].ToUpper().Equals("-1"))
                                    continue;
                                if (iattribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.mapAssetID = LanguageModule.Ins.ConvertToTargetLanguage(subFieldsStr[i]);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：mapAssetID , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 10 is the movie played before the section; the placeholder values "NULL"
                // and "-1" stay as written.
                case 10:
                    try
                    {
                        ref_obj.beforeMovieID = subFieldsStr[i];
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (System.Attribute iattribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (subFieldsStr[i].ToUpper().Equals("NULL") || subFieldsStr[i].ToUpper().Equals("-1"))
                                    continue;
                                if (iattribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.beforeMovieID = LanguageModule.Ins.ConvertToTargetLanguage(subFieldsStr[i]);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：beforeMovieID , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Columns 11 and 12 hold the two easter-egg movies played before the section.
                case 11:
                    try
                    {
                        ref_obj.beforeMovieEasterEggID = subFieldsStr[i];
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (System.Attribute iattribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (subFieldsStr[i].ToUpper().Equals("NULL") || subFieldsStr[i].ToUpper().Equals("-1"))
                                    continue;
                                if (iattribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.beforeMovieEasterEggID = LanguageModule.Ins.ConvertToTargetLanguage(subFieldsStr[i]);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：beforeMovieEasterEggID , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 12:
                    try
                    {
                        ref_obj.beforeMovieEasterEgg2ID = subFieldsStr[i];
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (System.Attribute iattribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (subFieldsStr[i].ToUpper().Equals("NULL") || subFieldsStr[i].ToUpper().Equals("-1"))
                                    continue;
                                if (iattribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.beforeMovieEasterEgg2ID = LanguageModule.Ins.ConvertToTargetLanguage(subFieldsStr[i]);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：beforeMovieEasterEgg2ID , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 13 is the movie played after the section; columns 14 and 15 hold its two
                // easter-egg variants.
                case 13:
                    try
                    {
                        ref_obj.afterMovieID = subFieldsStr[i];
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (System.Attribute iattribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (subFieldsStr[i].ToUpper().Equals("NULL") || subFieldsStr[i].ToUpper().Equals("-1"))
                                    continue;
                                if (iattribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.afterMovieID = LanguageModule.Ins.ConvertToTargetLanguage(subFieldsStr[i]);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：afterMovieID , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 14:
                    try
                    {
                        ref_obj.afterMovieEasterEggID = subFieldsStr[i];
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (System.Attribute iattribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (subFieldsStr[i].ToUpper().Equals("NULL") || subFieldsStr[i].ToUpper().Equals("-1"))
                                    continue;
                                if (iattribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.afterMovieEasterEggID = LanguageModule.Ins.ConvertToTargetLanguage(subFieldsStr[i]);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：afterMovieEasterEggID , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 15:
                    try
                    {
                        ref_obj.afterMovieEasterEgg2ID = subFieldsStr[i];
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (System.Attribute iattribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (subFieldsStr[i].ToUpper().Equals("NULL") || subFieldsStr[i].ToUpper().Equals("-1"))
                                    continue;
                                if (iattribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.afterMovieEasterEgg2ID = LanguageModule.Ins.ConvertToTargetLanguage(subFieldsStr[i]);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：afterMovieEasterEgg2ID , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 16 is a signed byte with the same range and failure handling as column 7.
                case 16:
                    try
                    {
                        ref_obj.useMapPath = System.SByte.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：useMapPath , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Columns 17 to 19 are not parsed; the three enemy groups are set to null.
                case 17:
                    try
                    {
                        ref_obj.enemyGroup1 = null;
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：enemyGroup1 , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 18:
                    try
                    {
                        ref_obj.enemyGroup2 = null;
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：enemyGroup2 , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 19:
                    try
                    {
                        ref_obj.enemyGroup3 = null;
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：enemyGroup3 , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 20 is energyItemRequir. The StageSectionData constructor does not copy
                // this field, so only this column sets it.
                case 20:
                    try
                    {
                        ref_obj.energyItemRequir = System.Int32.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：energyItemRequir , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 21:
                    try
                    {
                        ref_obj.energyCost = System.Int32.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：energyCost , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 22 is not parsed; rewardID is set to null.
                case 22:
                    try
                    {
                        ref_obj.rewardID = null;
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：rewardID , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 23:
                    try
                    {
                        ref_obj.chgToObjID = System.Int32.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：chgToObjID , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 24 is limitItemMax. The separate limitItemCount field has no column.
                case 24:
                    try
                    {
                        ref_obj.limitItemMax = System.Int32.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：limitItemMax , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 25 is not parsed; sweepRequireItem is set to null, while its amount is
                // read from column 26.
                case 25:
                    try
                    {
                        ref_obj.sweepRequireItem = null;
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：sweepRequireItem , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 26:
                    try
                    {
                        ref_obj.sweepRequireItemAmount = System.Int32.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：sweepRequireItemAmount , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 27:
                    try
                    {
                        ref_obj.sweepRewardID = System.Int32.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：sweepRewardID , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 28:
                    try
                    {
                        ref_obj.bonusGroupExp = System.Int32.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：bonusGroupExp , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 29:
                    try
                    {
                        ref_obj.bonusExp = System.Int32.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：bonusExp , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Columns 30 to 32 are not parsed; the three star conditions are set to null.
                case 30:
                    try
                    {
                        ref_obj.starCondition1 = null;
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：starCondition1 , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 31:
                    try
                    {
                        ref_obj.starCondition2 = null;
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：starCondition2 , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                case 32:
                    try
                    {
                        ref_obj.starCondition3 = null;
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：starCondition3 , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 33 is the camera string and follows the same text-and-conversion steps as
                // column 1.
                case 33:
                    try
                    {
                        ref_obj.camera = subFieldsStr[i];
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (System.Attribute iattribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (subFieldsStr[i].ToUpper().Equals("NULL") || subFieldsStr[i].ToUpper().Equals("-1"))
                                    continue;
                                if (iattribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.camera = LanguageModule.Ins.ConvertToTargetLanguage(subFieldsStr[i]);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：camera , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 34: bgm is declared with AssetIDCheckAttribute, not
                // LanguageCheckAttribute, and the loop here acts only on LanguageCheckAttribute.
                case 34:
                    try
                    {
                        ref_obj.bgm = subFieldsStr[i];
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (System.Attribute iattribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (subFieldsStr[i].ToUpper().Equals("NULL") || subFieldsStr[i].ToUpper().Equals("-1"))
                                    continue;
                                if (iattribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.bgm = LanguageModule.Ins.ConvertToTargetLanguage(subFieldsStr[i]);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：bgm , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 35: sectionPassTip is declared with LanguageCheckAttribute, so outside
                // zhtw its text may be replaced by the converted value.
                case 35:
                    try
                    {
                        ref_obj.sectionPassTip = subFieldsStr[i];
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                        }
                        else
                        {
                            foreach (System.Attribute iattribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                if (subFieldsStr[i].ToUpper().Equals("NULL") || subFieldsStr[i].ToUpper().Equals("-1"))
                                    continue;
                                if (iattribute.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.sectionPassTip = LanguageModule.Ins.ConvertToTargetLanguage(subFieldsStr[i]);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：sectionPassTip , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 36 holds several integers joined by the array splitter. Example: "3", "7"
                // and "12" separated by that splitter give {3, 7, 12}.
                case 36:
                    try
                    {
                        string[] tokens = subFieldsStr[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                        // The array is sized to the token count and filled in token order.
                        int[] sectionPassRoleRCMD_Array = new int[tokens.Length];
                        for (int j = 0; j < tokens.Length; j++)
                        {
                            // Any token that fails to parse throws before the assignment below, so
                            // a partly parsed array is never stored. An empty cell splits into one
                            // empty token and fails here, leaving the field null on a new
                            // instance.
                            sectionPassRoleRCMD_Array[j] = System.Int32.Parse(tokens[j]);
                        }
                        ref_obj.sectionPassRoleRCMD = sectionPassRoleRCMD_Array;
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：sectionPassRoleRCMD , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 37 is bossDefHp, another field that only this parser sets.
                case 37:
                    try
                    {
                        ref_obj.bossDefHp = System.Int32.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：bossDefHp , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Column 38 is the last mapped column. partNum, like bossDefHp, is not copied by
                // the StageSectionData constructor.
                case 38:
                    try
                    {
                        ref_obj.partNum = System.Int32.Parse(subFieldsStr[i]);
                    }
                    catch (System.Exception e)
                    {
						UnityEngine.Debug.LogErrorFormat("excel：SpecialSectionData , field：partNum , value = {0} , Error：{1}", subFieldsStr[i].ToString(), e.ToString ());
                    }
                    break;
                // Each column index above 38 logs a mismatch error, once per extra column. A row
                // with fewer columns logs nothing and leaves the unread fields at their defaults.
                default:
                    {
                        UnityEngine.Debug.LogError("資料數量與欄位數量不符");
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// True only when sectionState is neither Lock nor CanNotPlay and the player's level is at
    /// least LVRequire. Example: LVRequire 10 with player level 9 gives false whatever the state;
    /// level 10 with any other state gives true.
    /// </summary>
    public bool IsOpen
    {
        get
        {
            // PlayerModule.Ins is read on every get, so the result follows the player's current
            // level rather than one captured earlier.
            return this.sectionState != (int)StageModule.eSectionStateType.Lock && this.sectionState != (int)StageModule.eSectionStateType.CanNotPlay
                && PlayerModule.Ins.lv >= this.LVRequire;
        }
    }
}
