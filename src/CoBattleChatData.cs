/*
 * Loads chat lines from delimited settings text. The first line is the header that yields one
 * FieldInfo per column, and each later line becomes one object in input order. SetField fills the
 * object by column position: a group number, a numeric icon id, the chat text and a text icon
 * value. Only the chat text is declared with LanguageCheckAttribute, so it is the field whose text
 * is converted through LanguageModule outside zhtw.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using CodeStage.AntiCheat.ObscuredTypes;



    /// <summary>
    /// One chat row. chatGroup and chatIconID default to 0, and chatDesc and chatIcon default to
    /// null, until SetField fills them from cells 0 to 3.
    /// </summary>
    public class CoBattleChatData
    {
        //對話群組
        public Int32 chatGroup;
        //角色ICON
        public Int32 chatIconID;
        //對話內容
        [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
        public String chatDesc;
        //角色ICON
        public String chatIcon;
        public CoBattleChatData()
        {
            
        }
        
        #region Excel表面 轉成 Class

        /// <summary>
        /// At least one line is required, because the header is read from index 0. A header-only
        /// text returns an empty array.
        /// </summary>
        public static CoBattleChatData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
        {
            List<CoBattleChatData> all = new List<CoBattleChatData>();
            string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
            string[] keywords = lines[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
            System.Reflection.FieldInfo[] keywordFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(CoBattleChatData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
            for (int i = 1; i < lines.Length; i++)
            {
                CoBattleChatData obj = new CoBattleChatData();
                SetField(ref obj, keywords, keywordFieldInfos, lines[i]);
                all.Add(obj);
            }
            return all.ToArray();
        }
        /// <summary>
        /// Cell k goes to case k, so the sheet must list group, numeric icon, text and text icon in
        /// that order. Any extra cell reaches the default case.
        /// </summary>
        private static void SetField(ref CoBattleChatData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
        {
            var fields = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
            for (int i = 0; i < fields.Length; ++i)
            {
                switch (i)
                {
                    // An unparsable group cell is logged and leaves chatGroup at 0, which is
                    // indistinguishable from a real group 0.
                    case 0://對話群組
                        try
                        {
                            {
                                ref_obj.chatGroup = int.Parse(fields[i]); ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleChatData , field：chatGroup , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // The numeric icon id is parsed independently of the text icon in case 3. One
                    // of them can fail while the other loads.
                    case 1://角色ICON
                        try
                        {
                            {
                                ref_obj.chatIconID = int.Parse(fields[i]); ;
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleChatData , field：chatIconID , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    case 2://對話內容
                        try
                        {
                            {
                                // The raw text is stored first. In zhtw it is kept, and in other
                                // languages it is replaced by ConvertToTargetLanguage's result,
                                // unless the cell is NULL or -1 in any letter case.
                                ref_obj.chatDesc = fields[i];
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
                                            // The conversion depends on the FieldInfo at this
                                            // column's index. If the header names chatDesc here,
                                            // its LanguageCheckAttribute matches.
                                            if (custom.GetType() == typeof(LanguageCheckAttribute))
                                            {
                                                ref_obj.chatDesc = LanguageModule.Ins.ConvertToTargetLanguage(fields[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleChatData , field：chatDesc , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // chatIcon is declared without LanguageCheckAttribute. When this column's
                    // FieldInfo is chatIcon, the text stays as written in every language.
                    case 3://角色ICON
                        try
                        {
                            {
                                ref_obj.chatIcon = fields[i];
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
                                                ref_obj.chatIcon = LanguageModule.Ins.ConvertToTargetLanguage(fields[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogErrorFormat("excel：CoBattleChatData , field：chatIcon , value = {0} , Error：{1}", fields[i].ToString(), e.ToString());
                        }
                        break;

                    // Logs once for each cell past the fourth column, without touching the object.
                    default:
                        Debug.LogError("資料數量與欄位數量不符");
                        break;
                }

            }
        }
        #endregion
    }
