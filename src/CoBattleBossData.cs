/*
 * Turns a delimited settings text into an array of boss records, one record per data line.
 * InstantiateObjBySwitchCaseEnumAll splits the text into lines, reads the first line as a header
 * and asks a utility for one FieldInfo per header column. It then hands each later line to
 * SetField together with a fresh object. SetField splits a line into cells and fills fields by
 * column position: it parses integers and integer lists, and for text columns it can pass the
 * value through LanguageModule. Each cell has its own try/catch, so a bad cell is logged and its
 * field keeps its default while the rest of the line still loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using CodeStage.AntiCheat.ObscuredTypes;



    /// <summary>
    /// One row of the boss table. SetField fills each field from the cell at a fixed column
    /// position; the header's names play no part in that mapping. Integer fields stay 0, and
    /// string, array and object fields stay null, when their column is missing or fails to parse.
    /// SetField reads the declared LanguageCheckAttribute markers through reflection, and only
    /// through the FieldInfo that the header lookup returns for a column. It never inspects
    /// AssetIDCheckAttribute.
    /// </summary>
    public class CoBattleBossData
    {
        //BossID
        public Int32 bossID;
        //入場卷
        public Int32 energyCost;
        //解鎖條件
        public String Lvdescription;
        //副本說明
        [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
        public String bossdescription;
        //副本Icon
        [AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
        public String coBattleBanner;
        //BA
        [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
        public String bossbaDesc1;
        //BA
        [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
        public String bossbaDesc2;
        //戰鬥室內背景
        [AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
        public String battleRoomInCamera;
        //戰鬥場景
        [AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
        public String battleStage;
        //背景音樂
        [AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
        public String bgm;
        //BOSS1描述
        [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
        public String bossDesc1;
        //道具列表1
        public Int32[] dropItems1;
        //BOSS2描述
        [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
        public String bossDesc2;
        //道具列表2
        public Int32[] dropItems2;
        //Boss1角色
        public RoleMainData boss1_Info;
        //Boss1星星數
        public Int32 boss1_StarRank;
        //Boss1等級
        public Int32 boss1_Lv;
        //Boss1敵人設定
        public EnemyTypeData boss1_EnemyType;
        //Boss2角色
        public RoleMainData boss2_Info;
        //Boss2星星數
        public Int32 boss2_StarRank;
        //Boss2等級
        public Int32 boss2_Lv;
        //Boss2敵人設定
        public EnemyTypeData boss2_EnemyType;
        //獎勵時間
        public Int32[] rewardtime;
        //隨機道具1
        public Int32[] randomitem1;
        //隨機道具2
        public Int32[] randomitem2;
        //獎勵1
        public Int32[] rewarditem1;
        //獎勵2
        public Int32[] rewarditem2;
        /// <summary>
        /// Leaves every field at its default value. Columns that SetField skips or cannot parse
        /// therefore end up as 0 or null rather than holding leftover data.
        /// </summary>
        public CoBattleBossData()
        {
            
        }
        
        #region Excel表面 轉成 Class

        /// <summary>
        /// Parses the whole table. The first line is the header, and each following line becomes
        /// one object in input order, so the result holds one fewer element than the line count. A
        /// header-only text gives an empty array.
        /// </summary>
        public static CoBattleBossData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
        {
            List<CoBattleBossData> all = new List<CoBattleBossData>();
            // Line splitting is left to SettingsTextParser. At least one line must come back,
            // because the header is read at index 0. An empty result makes that index throw
            // IndexOutOfRangeException, and nothing here catches it.
            string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
            // The header is split with the same field splitter that SetField uses on data lines,
            // so header column k lines up with data cell k.
            string[] keywords = lines[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
            // The header is split again and passed with the type to the utility. The FieldInfo
            // array it returns is indexed by column position inside SetField, so entry k decides
            // whether cell k gets a language conversion.
            System.Reflection.FieldInfo[] keywordFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(CoBattleBossData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
            // Starts at 1 to skip the header row. When the text holds only the header, the loop
            // runs no iterations and the result is empty.
            for (int i = 1; i < lines.Length; i++)
            {
                // Each line gets a new object. A cell that fails to parse therefore leaves a
                // default in its field, never a value carried over from the row before.
                CoBattleBossData obj = new CoBattleBossData();
                // Cell parse errors are caught and logged inside SetField, so each data line still
                // produces an object that is added below, even when some of its fields kept their
                // defaults.
                SetField(ref obj, keywords, keywordFieldInfos, lines[i]);
                all.Add(obj);
            }
            return all.ToArray();
        }
        /// <summary>
        /// Fills one object from one data line by position. Cell k goes to the field handled by
        /// case k, in declaration order from bossID at 0 to rewarditem2 at 26. The sheet's column
        /// order must match these cases: moving a column without moving its case writes the value
        /// into a different field.
        /// </summary>
        private static void SetField(ref CoBattleBossData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
        {
            // Splits on the field splitter. A line with N cells runs cases 0 to N-1, so a short
            // line leaves the trailing fields at their defaults, and every cell beyond index 26
            // falls to the default case.
            var fields = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
            for (int i = 0; i < fields.Length; ++i)
            {
                switch (i)
                {
                    // Integer column. A cell such as 42 parses to 42. An empty cell, text such as
                    // NULL, or a number beyond Int32 such as 3000000000 throws. The catch below
                    // logs it, and bossID stays 0.
                    case 0://BossID
                        try
                        {
                            {
                                ref_obj.bossID = int.Parse(fields[i]); ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            // The log names the table, the field and the raw cell text. After the
                            // break, the loop moves on to the next cell, so one bad value never
                            // stops the row.
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：bossID , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // int.Parse with its default style accepts surrounding whitespace and a
                    // leading sign, so " 5 " gives 5 and "-3" gives -3. A decimal such as 2.5
                    // throws, is logged, and leaves energyCost at 0.
                    case 1://入場卷
                        try
                        {
                            {
                                ref_obj.energyCost = int.Parse(fields[i]); ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：energyCost , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // Lvdescription is declared without LanguageCheckAttribute. When this column's
                    // FieldInfo is that field, the loop below finds no match and the sheet text
                    // stays unchanged in every language.
                    case 2://解鎖條件
                        try
                        {
                            {
                                // The raw cell is stored before any conversion. If the conversion
                                // is skipped, or the call throws, the field still holds the sheet
                                // text.
                                ref_obj.Lvdescription = fields[i];
                                // When the current language is zhtw, the sheet text is used as it
                                // is and no attributes are read. Every other language goes through
                                // the attribute check below.
                                if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                                {
                                    /* Do nothing */
                                }
                                else
                                {
                                    // Attributes are read from iFieldInfos at this column's index.
                                    // If that array has no entry at the index, the
                                    // IndexOutOfRangeException is caught and logged, and the raw
                                    // text assigned above is kept.
                                    var customs
                                       = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
                                    foreach (var custom in customs)
                                    {
                                        // Placeholder cells are not converted. The test
                                        // upper-cases the text, so null, Null and NULL all match,
                                        // as does -1, and the placeholder stays in the field. The
                                        // test sits inside the loop, so it only runs when the
                                        // FieldInfo has at least one attribute.
                                        if (fields[i].ToUpper().Equals("NULL") || fields[i].ToUpper().Equals("-1"))
                                        { continue; }

                                        {
                                            // Conversion happens only on an exact type match,
                                            // because GetType is compared with ==. A subclass of
                                            // LanguageCheckAttribute would not match, and other
                                            // markers such as AssetIDCheckAttribute are passed
                                            // over.
                                            if (custom.GetType() == typeof(LanguageCheckAttribute))
                                            {
                                                // Replaces the raw text with LanguageModule's
                                                // converted result. The input is the original cell,
                                                // not an earlier conversion, so a field carrying the
                                                // attribute more than once still converts the same
                                                // text each time.
                                                ref_obj.Lvdescription = LanguageModule.Ins.ConvertToTargetLanguage(fields[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：Lvdescription , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // bossdescription is declared with LanguageCheckAttribute. When this column's
                    // FieldInfo is that field and the language is not zhtw, a cell other than NULL
                    // or -1 is replaced by its converted text.
                    case 3://副本說明
                        try
                        {
                            {
                                ref_obj.bossdescription = fields[i];
                                if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                                {
                                    /* Do nothing */
                                }
                                else
                                {
                                    var customs
                                       = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
                                    foreach (var custom in customs)
                                    {
                                        if (fields[i].ToUpper().Equals("NULL") || fields[i].ToUpper().Equals("-1"))
                                        { continue; }

                                        {
                                            if (custom.GetType() == typeof(LanguageCheckAttribute))
                                            {
                                                ref_obj.bossdescription = LanguageModule.Ins.ConvertToTargetLanguage(fields[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：bossdescription , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // coBattleBanner is declared with AssetIDCheckAttribute only. If this column's
                    // FieldInfo is coBattleBanner, the loop finds no LanguageCheckAttribute and
                    // the asset ID text is kept as written.
                    case 4://副本Icon
                        try
                        {
                            {
                                ref_obj.coBattleBanner = fields[i];
                                if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                                {
                                    /* Do nothing */
                                }
                                else
                                {
                                    var customs
                                       = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
                                    foreach (var custom in customs)
                                    {
                                        if (fields[i].ToUpper().Equals("NULL") || fields[i].ToUpper().Equals("-1"))
                                        { continue; }

                                        {
                                            if (custom.GetType() == typeof(LanguageCheckAttribute))
                                            {
                                                ref_obj.coBattleBanner = LanguageModule.Ins.ConvertToTargetLanguage(fields[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：coBattleBanner , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // Traced for a non-zhtw load on a field carrying LanguageCheckAttribute: a
                    // cell of "null" matches the placeholder test and stays "null", while any
                    // other text is replaced by the result of ConvertToTargetLanguage.
                    case 5://BA
                        try
                        {
                            {
                                ref_obj.bossbaDesc1 = fields[i];
                                if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                                {
                                    /* Do nothing */
                                }
                                else
                                {
                                    var customs
                                       = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
                                    foreach (var custom in customs)
                                    {
                                        if (fields[i].ToUpper().Equals("NULL") || fields[i].ToUpper().Equals("-1"))
                                        { continue; }

                                        {
                                            if (custom.GetType() == typeof(LanguageCheckAttribute))
                                            {
                                                ref_obj.bossbaDesc1 = LanguageModule.Ins.ConvertToTargetLanguage(fields[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：bossbaDesc1 , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 6://BA
                        try
                        {
                            {
                                ref_obj.bossbaDesc2 = fields[i];
                                if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                                {
                                    /* Do nothing */
                                }
                                else
                                {
                                    var customs
                                       = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
                                    foreach (var custom in customs)
                                    {
                                        if (fields[i].ToUpper().Equals("NULL") || fields[i].ToUpper().Equals("-1"))
                                        { continue; }

                                        {
                                            if (custom.GetType() == typeof(LanguageCheckAttribute))
                                            {
                                                ref_obj.bossbaDesc2 = LanguageModule.Ins.ConvertToTargetLanguage(fields[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：bossbaDesc2 , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // Asset-ID column handled like case 4. The text is converted only when the
                    // FieldInfo at this index carries LanguageCheckAttribute; otherwise the stored
                    // value is the cell exactly as split from the line.
                    case 7://戰鬥室內背景
                        try
                        {
                            {
                                ref_obj.battleRoomInCamera = fields[i];
                                if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                                {
                                    /* Do nothing */
                                }
                                else
                                {
                                    var customs
                                       = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
                                    foreach (var custom in customs)
                                    {
                                        if (fields[i].ToUpper().Equals("NULL") || fields[i].ToUpper().Equals("-1"))
                                        { continue; }

                                        {
                                            if (custom.GetType() == typeof(LanguageCheckAttribute))
                                            {
                                                ref_obj.battleRoomInCamera = LanguageModule.Ins.ConvertToTargetLanguage(fields[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：battleRoomInCamera , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 8://戰鬥場景
                        try
                        {
                            {
                                ref_obj.battleStage = fields[i];
                                if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                                {
                                    /* Do nothing */
                                }
                                else
                                {
                                    var customs
                                       = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
                                    foreach (var custom in customs)
                                    {
                                        if (fields[i].ToUpper().Equals("NULL") || fields[i].ToUpper().Equals("-1"))
                                        { continue; }

                                        {
                                            if (custom.GetType() == typeof(LanguageCheckAttribute))
                                            {
                                                ref_obj.battleStage = LanguageModule.Ins.ConvertToTargetLanguage(fields[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：battleStage , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // bgm follows the same rule as the other asset-ID columns in cases 4, 7 and 8.
                    // In zhtw it is never examined, and in other languages the column's attributes
                    // decide whether it is converted.
                    case 9://背景音樂
                        try
                        {
                            {
                                ref_obj.bgm = fields[i];
                                if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                                {
                                    /* Do nothing */
                                }
                                else
                                {
                                    var customs
                                       = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
                                    foreach (var custom in customs)
                                    {
                                        if (fields[i].ToUpper().Equals("NULL") || fields[i].ToUpper().Equals("-1"))
                                        { continue; }

                                        {
                                            if (custom.GetType() == typeof(LanguageCheckAttribute))
                                            {
                                                ref_obj.bgm = LanguageModule.Ins.ConvertToTargetLanguage(fields[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：bgm , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 10://BOSS1描述
                        try
                        {
                            {
                                ref_obj.bossDesc1 = fields[i];
                                if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                                {
                                    /* Do nothing */
                                }
                                else
                                {
                                    var customs
                                       = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
                                    foreach (var custom in customs)
                                    {
                                        if (fields[i].ToUpper().Equals("NULL") || fields[i].ToUpper().Equals("-1"))
                                        { continue; }

                                        {
                                            if (custom.GetType() == typeof(LanguageCheckAttribute))
                                            {
                                                ref_obj.bossDesc1 = LanguageModule.Ins.ConvertToTargetLanguage(fields[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：bossDesc1 , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // Integer list column. The cell is split on the array splitter and each piece
                    // is parsed in order. For example, 101, 102 and 103 separated by that splitter
                    // become a three-element array {101, 102, 103}.
                    case 11://道具列表1
                        try
                        {
                            {
                                // An empty cell splits into one empty piece, which int.Parse
                                // rejects. An empty list column therefore logs an error and leaves
                                // the field null, not an empty array.
                                var arr1 = fields[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                                var arr2 = new int[arr1.Length];
                                for (int j = 0; j < arr1.Length; j++)
                                {
                                    arr2[j] = int.Parse(arr1[j]);
                                    ;
                                }
                                // The array is assigned only after every piece has parsed. A bad
                                // piece anywhere leaves dropItems1 null rather than partly filled.
                                ref_obj.dropItems1 = arr2;
                                ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：dropItems1 , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 12://BOSS2描述
                        try
                        {
                            {
                                ref_obj.bossDesc2 = fields[i];
                                if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                                {
                                    /* Do nothing */
                                }
                                else
                                {
                                    var customs
                                       = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
                                    foreach (var custom in customs)
                                    {
                                        if (fields[i].ToUpper().Equals("NULL") || fields[i].ToUpper().Equals("-1"))
                                        { continue; }

                                        {
                                            if (custom.GetType() == typeof(LanguageCheckAttribute))
                                            {
                                                ref_obj.bossDesc2 = LanguageModule.Ins.ConvertToTargetLanguage(fields[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：bossDesc2 , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // A trailing splitter after the last id leaves an empty final piece. That
                    // piece fails the parse and drops the whole list, not just its last element.
                    case 13://道具列表2
                        try
                        {
                            {
                                var arr1 = fields[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                                var arr2 = new int[arr1.Length];
                                for (int j = 0; j < arr1.Length; j++)
                                {
                                    arr2[j] = int.Parse(arr1[j]);
                                    ;
                                }
                                ref_obj.dropItems2 = arr2;
                                ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：dropItems2 , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 14://Boss1角色
                        try
                        {
                            {
                                ref_obj.boss1_Info = null; ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：boss1_Info , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // Any value that int.Parse accepts is stored, including 0 and negative
                    // numbers. Nothing here checks the star count against a range.
                    case 15://Boss1星星數
                        try
                        {
                            {
                                ref_obj.boss1_StarRank = int.Parse(fields[i]); ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：boss1_StarRank , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 16://Boss1等級
                        try
                        {
                            {
                                ref_obj.boss1_Lv = int.Parse(fields[i]); ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：boss1_Lv , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 17://Boss1敵人設定
                        try
                        {
                            {
                                ref_obj.boss1_EnemyType = null; ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：boss1_EnemyType , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 18://Boss2角色
                        try
                        {
                            {
                                ref_obj.boss2_Info = null; ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：boss2_Info , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 19://Boss2星星數
                        try
                        {
                            {
                                ref_obj.boss2_StarRank = int.Parse(fields[i]); ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：boss2_StarRank , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 20://Boss2等級
                        try
                        {
                            {
                                ref_obj.boss2_Lv = int.Parse(fields[i]); ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：boss2_Lv , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 21://Boss2敵人設定
                        try
                        {
                            {
                                ref_obj.boss2_EnemyType = null; ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：boss2_EnemyType , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // Each piece must be a whole number in Int32 range. A piece containing a
                    // decimal point or any other non-digit text throws, and rewardtime stays null.
                    case 22://獎勵時間
                        try
                        {
                            {
                                var arr1 = fields[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                                var arr2 = new int[arr1.Length];
                                for (int j = 0; j < arr1.Length; j++)
                                {
                                    arr2[j] = int.Parse(arr1[j]);
                                    ;
                                }
                                ref_obj.rewardtime = arr2;
                                ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：rewardtime , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // Same all-or-nothing list parse. Because int.Parse tolerates surrounding
                    // spaces, pieces written with a space after each splitter still parse.
                    case 23://隨機道具1
                        try
                        {
                            {
                                var arr1 = fields[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                                var arr2 = new int[arr1.Length];
                                for (int j = 0; j < arr1.Length; j++)
                                {
                                    arr2[j] = int.Parse(arr1[j]);
                                    ;
                                }
                                ref_obj.randomitem1 = arr2;
                                ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：randomitem1 , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 24://隨機道具2
                        try
                        {
                            {
                                var arr1 = fields[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                                var arr2 = new int[arr1.Length];
                                for (int j = 0; j < arr1.Length; j++)
                                {
                                    arr2[j] = int.Parse(arr1[j]);
                                    ;
                                }
                                ref_obj.randomitem2 = arr2;
                                ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：randomitem2 , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // The array length follows the cell's piece count. Nothing here compares it
                    // with rewarditem2 or with any other list column.
                    case 25://獎勵1
                        try
                        {
                            {
                                var arr1 = fields[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                                var arr2 = new int[arr1.Length];
                                for (int j = 0; j < arr1.Length; j++)
                                {
                                    arr2[j] = int.Parse(arr1[j]);
                                    ;
                                }
                                ref_obj.rewarditem1 = arr2;
                                ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：rewarditem1 , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 26://獎勵2
                        try
                        {
                            {
                                var arr1 = fields[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                                var arr2 = new int[arr1.Length];
                                for (int j = 0; j < arr1.Length; j++)
                                {
                                    arr2[j] = int.Parse(arr1[j]);
                                    ;
                                }
                                ref_obj.rewarditem2 = arr2;
                                ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossData , field：rewarditem2 , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // Reached for cell index 27 and above, that is, when a line has more cells
                    // than the 27 handled columns. Each extra cell writes one error log and is
                    // otherwise ignored.
                    default:
                        Debug.LogError("資料數量與欄位數量不符");
                        break;
                }

            }
        }
        #endregion
    }
