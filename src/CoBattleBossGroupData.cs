/*
 * Loads boss group rows from delimited settings text. The first line is a header that yields one
 * FieldInfo per column, and each later line becomes one object. SetField fills the object by
 * column position: an integer id, a list of boss ids, an integer probability, and start and end
 * texts. Each cell's parse error is caught and logged on its own, so a bad cell leaves only its
 * own field at the default.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using CodeStage.AntiCheat.ObscuredTypes;



    /// <summary>
    /// One group row. bossGroupID and probability default to 0, and bossID, startDate and endDate
    /// default to null, until SetField fills them from cells 0 to 4.
    /// </summary>
    public class CoBattleBossGroupData
    {
        //群組ID
        public Int32 bossGroupID;
        //BossID
        public Int32[] bossID;
        //機率
        public Int32 probability;
        //開始日期
        public String startDate;
        //結束日期
        public String endDate;
        public CoBattleBossGroupData()
        {
            
        }
        
        #region Excel表面 轉成 Class

        /// <summary>
        /// Reads the first line as the header and turns each following line into one object in
        /// input order. The text must produce at least one line, or the read at index 0 throws.
        /// </summary>
        public static CoBattleBossGroupData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
        {
            List<CoBattleBossGroupData> all = new List<CoBattleBossGroupData>();
            string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
            string[] keywords = lines[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
            System.Reflection.FieldInfo[] keywordFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(CoBattleBossGroupData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
            for (int i = 1; i < lines.Length; i++)
            {
                CoBattleBossGroupData obj = new CoBattleBossGroupData();
                SetField(ref obj, keywords, keywordFieldInfos, lines[i]);
                all.Add(obj);
            }
            return all.ToArray();
        }
        /// <summary>
        /// Maps cell k to case k. Only five columns are handled, so the sheet's column order must
        /// match these cases, and any cell at index 5 or higher reaches the default case.
        /// </summary>
        private static void SetField(ref CoBattleBossGroupData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
        {
            var fields = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
            for (int i = 0; i < fields.Length; ++i)
            {
                switch (i)
                {
                    // A non-numeric or out-of-range id throws, is logged, and leaves bossGroupID
                    // at 0.
                    case 0://群組ID
                        try
                        {
                            {
                                ref_obj.bossGroupID = int.Parse(fields[i]); ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossGroupData , field：bossGroupID , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 1:
                        try
                        {
                            {
                                // Boss ids are split on the array splitter and parsed one by one.
                                // The array is assigned only after all pieces parse, so one bad or
                                // empty piece leaves bossID null.
                                var arr1 = fields[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
                                var arr2 = new int[arr1.Length];
                                for (int j = 0; j < arr1.Length; j++)
                                {
                                    arr2[j] = int.Parse(arr1[j]);
                                    ;
                                }
                                ref_obj.bossID = arr2;
                                ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossGroupData , field：bossID , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // Stored as a plain integer. This method does no range or sum check across
                    // rows.
                    case 2://機率
                        try
                        {
                            {
                                ref_obj.probability = int.Parse(fields[i]); ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossGroupData , field：probability , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 3://開始日期
                        try
                        {
                            {
                                // The date is kept as text and not parsed here. It is declared
                                // without LanguageCheckAttribute, so when this column's FieldInfo
                                // is startDate, the conversion loop below finds no match even
                                // outside zhtw.
                                ref_obj.startDate = fields[i];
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
                                                ref_obj.startDate = LanguageModule.Ins.ConvertToTargetLanguage(fields[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossGroupData , field：startDate , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 4://結束日期
                        try
                        {
                            {
                                ref_obj.endDate = fields[i];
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
                                                ref_obj.endDate = LanguageModule.Ins.ConvertToTargetLanguage(fields[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleBossGroupData , field：endDate , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // Logs once for each cell beyond the fifth column.
                    default:
                        Debug.LogError("資料數量與欄位數量不符");
                        break;
                }

            }
        }
        #endregion
    }
