/*
 * Turns delimited settings text into arrays of three row types: ceremony quests, allowed chat
 * symbols and banned chat words. Each type's InstantiateObjBySwitchCaseEnumAll splits the text
 * into lines and reads the first line as a header of column names. It asks Utility to resolve
 * those names to FieldInfo objects, then builds one object per remaining line through that type's
 * SetField. SetField maps columns to fields by position, parses int columns with int.Parse and
 * copies string columns. It then passes strings whose FieldInfo carries LanguageCheckAttribute
 * through LanguageModule when the current language is not zhtw.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using UnityEngine;
using System;
/// <summary>
/// One row of the ceremony quest table; the fields are declared in the same order as the column
/// positions SetField handles, 0 for ceremonyQuestID through 9 for swichToSystem.
/// </summary>
[System.Serializable]
public class CeremonyQuestData
{

    public int ceremonyQuestID;
    public int questGroupID;
    /// <summary>
    /// Never filled from the sheet: SetField sets it to null whatever column 2 holds.
    /// </summary>
    public CeremonyPageData ceremonyPage;//Empty
    public int questOrder;
    /// <summary>
    /// The attribute is what SetField looks for on the FieldInfo at a column before converting that
    /// column's text to the current language.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string questText;
    public string actionID;
    public string actionTarget;
    public int count;
    /// <summary>
    /// Never filled from the sheet: SetField sets it to null whatever column 8 holds.
    /// </summary>
    public List<OtherRewardData> rewardPack;//Empty
    public string swichToSystem;
    /// <summary>
    /// Builds one CeremonyQuestData per data line, in line order starting at index 1, so the header
    /// never becomes a row. A text with only a header returns an empty array. If the parser returns
    /// no lines at all, reading index 0 throws IndexOutOfRangeException, which nothing here
    /// catches.
    /// </summary>
    public static CeremonyQuestData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        var ref_valueList = new List<CeremonyQuestData>();
        var tokenArrayAllLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        // Split gets the splitter string as a char array, so each of its characters separates
        // fields on its own.
        string[] fieldNames = tokenArrayAllLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // SetField indexes this array by column position, so its order is what links each column
        // to the attributes checked for conversion.
        FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(CeremonyQuestData), tokenArrayAllLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for (int i = 1; i < tokenArrayAllLines.Length; i++)
        {
            // A fresh object per row keeps rows independent; any field whose cell is missing or
            // fails to parse stays at its default of 0 or null.
            CeremonyQuestData parsedObj = new CeremonyQuestData();
            SetField(ref parsedObj, fieldNames, _fieldInfos, tokenArrayAllLines[i]);
            ref_valueList.Add(parsedObj);
        }
        return ref_valueList.ToArray();
    }

    /// <summary>
    /// Fills one row by switching on the token index, not on the header name, so a column moved in
    /// the sheet without a matching change here lands in the wrong field. A row with fewer than ten
    /// tokens leaves the later fields untouched and logs nothing. Each token past index 9 logs a
    /// mismatch error. Every case catches its own exceptions, so one bad cell never stops the rest
    /// of the row and the caller still adds the object.
    /// </summary>
    private static void SetField(ref CeremonyQuestData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Two separators in a row yield an empty token. In an int column that makes int.Parse
        // throw FormatException, which is logged and leaves the field at 0.
        var tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        for (int i = 0; i < tokens.Length; i++)
        {
            switch (i)
            {
                case 0: //CeremonyQuestID
                    try
                    {
                        // Example: token "42" gives 42, while "4.2" or "abc" throws, the catch
                        // logs the value, and the field keeps 0.
                        ref_obj.ceremonyQuestID = int.Parse(tokens[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：CeremonyQuestData , field：ceremonyQuestID , value = {0} , Error：{1}", tokens[i].ToString(), e.ToString());
                    }
                    break;
                case 1: //QuestGroupID
                    try
                    {
                        ref_obj.questGroupID = int.Parse(tokens[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：CeremonyQuestData , field：questGroupID , value = {0} , Error：{1}", tokens[i].ToString(), e.ToString());
                    }
                    break;
                case 2: //CeremonyPage
                    try
                    {
                        // The cell's content is not read; only the column position matters here.
                        ref_obj.ceremonyPage = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：CeremonyQuestData , field：ceremonyPage , value = {0} , Error：{1}", tokens[i].ToString(), e.ToString());
                    }
                    break;
                case 3: //QuestOrder
                    try
                    {
                        ref_obj.questOrder = int.Parse(tokens[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：CeremonyQuestData , field：questOrder , value = {0} , Error：{1}", tokens[i].ToString(), e.ToString());
                    }
                    break;
                case 4: //QuestText
                    try
                    {
                        // The raw token is assigned first, so if conversion is skipped or throws,
                        // the field still holds the sheet text.
                        ref_obj.questText = tokens[i];
                        //if current language is zhtw, doesn't need to convert
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            // Inside a switch, continue moves the enclosing for loop on to the
                            // next token, which has the same effect as break here: the raw text
                            // stays.
                            continue;
                        }
                        //conver the text by userlanguage
                        else
                        {
                            // The attributes come from the FieldInfo at this column index. Only a
                            // LanguageCheckAttribute among them triggers conversion; any other
                            // attribute is passed over. If the array has no entry at this index,
                            // the IndexOutOfRangeException is caught and logged, and the raw text
                            // stays.
                            foreach (Attribute att in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                //if tokens[i] is NULL and -1, do nothing
                                if (tokens[i].ToUpper().Equals("NULL") || tokens[i].ToUpper().Equals("-1"))
                                {
                                    // This continue only moves to the next attribute. Since
                                    // ToUpper is applied first, a cell of NULL in any letter case,
                                    // or -1, keeps its raw text instead of being converted.
                                    continue;
                                }
                                if (att.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    // Overwrites the raw text with LanguageModule's result for the
                                    // current language.
                                    ref_obj.questText = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokens[i]);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：CeremonyQuestData , field：questText , value = {0} , Error：{1}", tokens[i].ToString(), e.ToString());
                    }
                    break;
                case 5: //ActionID
                    try
                    {
                        // Same copy-then-convert steps as questText. In the declarations above
                        // actionID has no LanguageCheckAttribute, so if the FieldInfo at column 5
                        // is actionID's, the loop converts nothing and the raw token stays.
                        ref_obj.actionID = tokens[i];
                        //if current language is zhtw, doesn't need to convert
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            continue;
                        }
                        //conver the text by userlanguage
                        else
                        {
                            foreach (Attribute att in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                //if tokens[i] is NULL and -1, do nothing
                                if (tokens[i].ToUpper().Equals("NULL") || tokens[i].ToUpper().Equals("-1"))
                                {
                                    continue;
                                }
                                if (att.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.actionID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokens[i]);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：CeremonyQuestData , field：actionID , value = {0} , Error：{1}", tokens[i].ToString(), e.ToString());
                    }
                    break;
                case 6: //ActionTarget
                    try
                    {
                        // Same copy-then-convert steps; actionTarget has no LanguageCheckAttribute
                        // in its declaration, so conversion depends only on what the FieldInfo at
                        // column 6 carries.
                        ref_obj.actionTarget = tokens[i];
                        //if current language is zhtw, doesn't need to convert
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            continue;
                        }
                        //conver the text by userlanguage
                        else
                        {
                            foreach (Attribute att in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                //if tokens[i] is NULL and -1, do nothing
                                if (tokens[i].ToUpper().Equals("NULL") || tokens[i].ToUpper().Equals("-1"))
                                {
                                    continue;
                                }
                                if (att.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.actionTarget = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokens[i]);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：CeremonyQuestData , field：actionTarget , value = {0} , Error：{1}", tokens[i].ToString(), e.ToString());
                    }
                    break;
                case 7: //Count
                    try
                    {
                        // Example: "3" gives 3, and an empty cell throws, is logged and leaves
                        // count at 0.
                        ref_obj.count = int.Parse(tokens[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：CeremonyQuestData , field：count , value = {0} , Error：{1}", tokens[i].ToString(), e.ToString());
                    }
                    break;
                case 8: //RewardPack
                    try
                    {
                        // As with column 2, the cell is ignored and the field ends up null.
                        ref_obj.rewardPack = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：CeremonyQuestData , field：rewardPack , value = {0} , Error：{1}", tokens[i].ToString(), e.ToString());
                    }
                    break;
                case 9: //SwichToSystem
                    try
                    {
                        // Last handled column; it is copied and conditionally converted like the
                        // other string columns, with the attributes taken from the FieldInfo at
                        // column 9.
                        ref_obj.swichToSystem = tokens[i];
                        //if current language is zhtw, doesn't need to convert
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            continue;
                        }
                        //conver the text by userlanguage
                        else
                        {
                            foreach (Attribute att in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                //if tokens[i] is NULL and -1, do nothing
                                if (tokens[i].ToUpper().Equals("NULL") || tokens[i].ToUpper().Equals("-1"))
                                {
                                    continue;
                                }
                                if (att.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.swichToSystem = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokens[i]);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：CeremonyQuestData , field：swichToSystem , value = {0} , Error：{1}", tokens[i].ToString(), e.ToString());
                    }
                    break;
                default:
                    // Runs once per token beyond index 9, so a row with twelve tokens logs this
                    // twice. The fields already set are kept.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
/// <summary>
/// One row of allowed chat symbols: column 0 is the int ID and column 1 the symbol text, converted
/// through its LanguageCheckAttribute when the language is not zhtw.
/// </summary>
[System.Serializable]
public class ChatAllowMarkData
{

    public int allowSymbolID;
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string allowSymbols;
    public static ChatAllowMarkData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        var ref_valueList = new List<ChatAllowMarkData>();
        var tokenArrayAllLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = tokenArrayAllLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(ChatAllowMarkData), tokenArrayAllLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for (int i = 1; i < tokenArrayAllLines.Length; i++)
        {
            ChatAllowMarkData parsedObj = new ChatAllowMarkData();
            SetField(ref parsedObj, fieldNames, _fieldInfos, tokenArrayAllLines[i]);
            ref_valueList.Add(parsedObj);
        }
        return ref_valueList.ToArray();
    }

    /// <summary>
    /// Handles two columns only; a third or later token reaches the default case and logs a
    /// mismatch error for each extra token.
    /// </summary>
    private static void SetField(ref ChatAllowMarkData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        var tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        for (int i = 0; i < tokens.Length; i++)
        {
            switch (i)
            {
                case 0: //AllowSymbolID
                    try
                    {
                        // An unparsable ID is logged and left at 0, and parsing still goes on to
                        // the symbol column.
                        ref_obj.allowSymbolID = int.Parse(tokens[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：ChatAllowMarkData , field：allowSymbolID , value = {0} , Error：{1}", tokens[i].ToString(), e.ToString());
                    }
                    break;
                case 1: //AllowSymbols
                    try
                    {
                        // Example: with a current language other than zhtw, a cell of "null" stays
                        // "null", while any other text is replaced by ConvertToTargetLanguage's
                        // result.
                        ref_obj.allowSymbols = tokens[i];
                        //if current language is zhtw, doesn't need to convert
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            continue;
                        }
                        //conver the text by userlanguage
                        else
                        {
                            foreach (Attribute att in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                //if tokens[i] is NULL and -1, do nothing
                                if (tokens[i].ToUpper().Equals("NULL") || tokens[i].ToUpper().Equals("-1"))
                                {
                                    continue;
                                }
                                if (att.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.allowSymbols = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokens[i]);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：ChatAllowMarkData , field：allowSymbols , value = {0} , Error：{1}", tokens[i].ToString(), e.ToString());
                    }
                    break;
                default:
                    // A row with three tokens logs this once and still yields an object with both
                    // fields set.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
/// <summary>
/// Same two-column layout as ChatAllowMarkData, holding a banned word entry; banWords is the column
/// marked for conversion.
/// </summary>
[System.Serializable]
public class ChatBanWordData
{

    public int banWordsID;
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string banWords;
    public static ChatBanWordData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        var ref_valueList = new List<ChatBanWordData>();
        var tokenArrayAllLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = tokenArrayAllLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(ChatBanWordData), tokenArrayAllLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for (int i = 1; i < tokenArrayAllLines.Length; i++)
        {
            ChatBanWordData parsedObj = new ChatBanWordData();
            SetField(ref parsedObj, fieldNames, _fieldInfos, tokenArrayAllLines[i]);
            ref_valueList.Add(parsedObj);
        }
        return ref_valueList.ToArray();
    }

    /// <summary>
    /// Works like the ChatAllowMarkData SetField: column 0 parsed as int, column 1 copied then
    /// possibly converted, and extra columns logged.
    /// </summary>
    private static void SetField(ref ChatBanWordData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        var tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        for (int i = 0; i < tokens.Length; i++)
        {
            switch (i)
            {
                case 0: //BanWordsID
                    try
                    {
                        // Example: "7" gives 7, and " 7 " also parses because int.Parse allows
                        // leading and trailing white space by default.
                        ref_obj.banWordsID = int.Parse(tokens[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：ChatBanWordData , field：banWordsID , value = {0} , Error：{1}", tokens[i].ToString(), e.ToString());
                    }
                    break;
                case 1: //BanWords
                    try
                    {
                        // Under zhtw the sheet text is kept as written; under any other language
                        // it is converted unless the cell is NULL or -1.
                        ref_obj.banWords = tokens[i];
                        //if current language is zhtw, doesn't need to convert
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            continue;
                        }
                        //conver the text by userlanguage
                        else
                        {
                            foreach (Attribute att in Attribute.GetCustomAttributes(iFieldInfos[i]))
                            {
                                //if tokens[i] is NULL and -1, do nothing
                                if (tokens[i].ToUpper().Equals("NULL") || tokens[i].ToUpper().Equals("-1"))
                                {
                                    // Skipping here leaves the raw NULL or -1 text in banWords
                                    // rather than converting it.
                                    continue;
                                }
                                if (att.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.banWords = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokens[i]);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：ChatBanWordData , field：banWords , value = {0} , Error：{1}", tokens[i].ToString(), e.ToString());
                    }
                    break;
                default:
                    // Logged once per token past index 1; the object keeps the values already set.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
