/// <summary>
/// Turns delimited settings text into arrays of plain row objects, with one class per table, and
/// every class is built the same way. A table's static InstantiateObjBySwitchCaseEnumAll splits the
/// text into lines and treats the first line as a header of field names. It asks Utility for
/// FieldInfo objects matching that header, then builds one object per later line through the
/// private SetField. SetField fills fields by column position, not by header name, so the text's
/// column order must match the case numbers. Bad cells are logged to the Unity console rather than
/// thrown, and tagged text cells may be swapped for translated text when the language is not zhtw.
/// </summary>
public class AstrUnlockData {
    /// <summary>
    /// Filled from column 0 of each data line; it stays 0 if that cell fails to parse.
    /// </summary>
    public int astrUnlockId;
    public ItemData unlockItem1;
    public int requireCount1;
    public ItemData unlockItem2;
    public int requireCount2;
    /// <summary>
    /// Column 5 is the last column this class reads; a seventh or later cell on a line only
    /// produces a mismatch log.
    /// </summary>
    public int goldCost;

    /// <summary>
    /// Leaves every field at its type default, so ints stay 0 for any cell that SetField never
    /// reaches or fails to parse.
    /// </summary>
    public AstrUnlockData()
    {

    }

    /// <summary>
    /// Parses a whole table and returns one AstrUnlockData per non-header line, in text order, with
    /// no check for repeated ids. The text must yield at least one line, since index 0 is read
    /// without a check; a text with only a header gives an empty array.
    /// </summary>
    public static AstrUnlockData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
          System.Collections.Generic.List<AstrUnlockData> dataList = new System.Collections.Generic.List<AstrUnlockData>();
          // Line splitting is left to SettingsTextParser; whatever it returns, the first element
          // is taken as the header.
          string[] strArray = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
          // Header names are split on the same splitter characters as data cells, and any single
          // character in the splitter string separates two tokens.
          string[] fieldNameArray = strArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
          // The header is split again here and checked against this type's fields by Utility;
          // SetField later indexes the returned array by column number, so it has to line up with
          // the columns.
          System.Reflection.FieldInfo[] allFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(AstrUnlockData), strArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

          // Starts at 1 to skip the header; each line gets a fresh object, so a bad cell only
          // affects its own row.
          for (int i = 1; i < strArray.Length; i++)
          {
              AstrUnlockData data1 = new AstrUnlockData();
              // Errors inside a row are logged, not thrown, so the row is still added below even
              // if every cell failed.
              SetField(ref  data1, fieldNameArray, allFieldInfo, strArray[i]);
              dataList.Add(data1);
          }
          return dataList.ToArray();
    }
    /// <summary>
    /// Fills ref_obj from one data line by splitting it into cells and dispatching each cell on its
    /// position. Extra cells fall to the default branch, while a line with fewer cells leaves the
    /// trailing fields untouched and logs nothing.
    /// </summary>
    private static void SetField(ref AstrUnlockData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
          // Split keeps empty entries, so two splitters in a row yield an empty cell, which
          // int.Parse then rejects.
          string[] tokenArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
          for (int tokenIndex = 0; tokenIndex < tokenArray.Length; tokenIndex++)
          {
              // Position alone picks the field: cell 2 always goes to requireCount1, whatever name
              // the header has in that column.
              switch (tokenIndex)
              {
                    
                  case 0:
                   try
                   {
                   // A blank cell, a non-number or a value past int range, such as 3000000000,
                   // throws here; the catch logs it and astrUnlockId stays 0.
                   ref_obj.astrUnlockId = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   // The log names the table, the field and the raw cell, then the loop moves on
                   // to the next cell of the same line.
                   UnityEngine.Debug.LogErrorFormat("excel：AstrUnlockData , field：astrUnlockId , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 1:
                   try
                   {
                   ref_obj.unlockItem1 = default(ItemData);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrUnlockData , field：unlockItem1 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 2:
                   try
                   {
                   // Parsed on its own, so a bad unlockItem1 cell has no effect on this count.
                   ref_obj.requireCount1 = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrUnlockData , field：requireCount1 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 3:
                   try
                   {
                   ref_obj.unlockItem2 = default(ItemData);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrUnlockData , field：unlockItem2 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 4:
                   try
                   {
                   ref_obj.requireCount2 = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrUnlockData , field：requireCount2 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 5:
                   try
                   {
                   // int.Parse accepts a leading minus sign, so a negative goldCost is stored as
                   // read; nothing here checks the range.
                   ref_obj.goldCost = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrUnlockData , field：goldCost , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  

                  // Reached once per cell past index 5: a line with 8 cells logs this twice, after
                  // the six known positions have been handled.
                  default:
                      UnityEngine.Debug.LogError("資料數量與欄位數量不符");
                      break;
              }
          }
    }
}
/// <summary>
/// Row type for the astrolabe table, whose text fields may be translated on load through the
/// attribute check in SetField.
/// </summary>
public class AstrolabeData {
    public int astrolabeID;
    /// <summary>
    /// Cells in this column may be translated on load; see case 1 in SetField.
    /// </summary>
    [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
    public string name;
    /// <summary>
    /// layout goes through the same conversion branch as the text fields, but that branch only
    /// tests for LanguageCheckAttribute, so this attribute alone never triggers conversion.
    /// </summary>
    [AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string layout;
    public int colorSetOfAstrolabe;
    [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
    public string description;
    public AstrUnlockData unlockToLV2;
    public AstrUnlockData unlockToLV3;
    public AstrUnlockData unlockToLV4;
    public AstrUnlockData unlockToLV5;
    public AstrPropertyData astrPropertyIDLV1;
    public AstrPropertyData astrPropertyIDLV2;
    public AstrPropertyData astrPropertyIDLV3;
    public AstrPropertyData astrPropertyIDLV4;
    public AstrPropertyData astrPropertyIDLV5;

    public AstrolabeData()
    {

    }

    /// <summary>
    /// Same flow as the other tables: the header comes first, then one object per line, and column
    /// meanings come from SetField's case numbers.
    /// </summary>
    public static AstrolabeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
          System.Collections.Generic.List<AstrolabeData> dataList = new System.Collections.Generic.List<AstrolabeData>();
          string[] strArray = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
          string[] fieldNameArray = strArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
          System.Reflection.FieldInfo[] allFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(AstrolabeData), strArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

          // Row order in the result follows line order in the text, including rows that share an
          // astrolabeID.
          for (int i = 1; i < strArray.Length; i++)
          {
              AstrolabeData data1 = new AstrolabeData();
              SetField(ref  data1, fieldNameArray, allFieldInfo, strArray[i]);
              dataList.Add(data1);
          }
          return dataList.ToArray();
    }
    /// <summary>
    /// Maps cells 0 to 13 by position: integer cells are parsed, text cells are copied and may be
    /// translated, and any cell past 13 logs a mismatch.
    /// </summary>
    private static void SetField(ref AstrolabeData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
          string[] tokenArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
          for (int tokenIndex = 0; tokenIndex < tokenArray.Length; tokenIndex++)
          {
              switch (tokenIndex)
              {
                    
                  case 0:
                   try
                   {
                   // A failed parse leaves 0 here, and nothing in this loader detects two rows
                   // ending up with the same id.
                   ref_obj.astrolabeID = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrolabeData , field：astrolabeID , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 1:
                   try
                   {
                   // The raw cell is stored first, so if the conversion below throws, name still
                   // holds the untranslated text.
                   ref_obj.name = tokenArray[tokenIndex];
                    // Under zhtw the raw cell is kept as is; every other language goes through the
                    // attribute check.
                    if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) 
                    {

                    } 
                    else 
                    {
                        // Attributes come from iFieldInfos at the cell's index, so this relies on
                        // Utility returning FieldInfos in column order; a shorter array throws
                        // here and is caught and logged below.
                        object[] attrArray = System.Attribute.GetCustomAttributes(iFieldInfos[tokenIndex]);
                        foreach (var attr in attrArray) 
                        {
                            // Cells reading NULL or -1 in any letter case are skipped, so the
                            // field keeps that marker text instead of a translation.
                            if (tokenArray[tokenIndex].ToUpper().Equals("NULL") || tokenArray[tokenIndex].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            // This compares exact types, so a subclass of LanguageCheckAttribute
                            // would not trigger conversion.
                            if (attr.GetType()== typeof(LanguageCheckAttribute))
                            {
                              // Converts from the raw cell rather than the current field value, so
                              // two matching attributes would just repeat the same assignment.
                              ref_obj.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokenArray[tokenIndex]);
                            }
                        }
                    }
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrolabeData , field：name , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 2:
                   try
                   {
                   // layout only changes if the FieldInfo at index 2 carries a
                   // LanguageCheckAttribute; otherwise the raw asset text is kept.
                   ref_obj.layout = tokenArray[tokenIndex];
                    if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) 
                    {

                    } 
                    else 
                    {
                        object[] attrArray = System.Attribute.GetCustomAttributes(iFieldInfos[tokenIndex]);
                        foreach (var attr in attrArray) 
                        {
                            if (tokenArray[tokenIndex].ToUpper().Equals("NULL") || tokenArray[tokenIndex].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if (attr.GetType()== typeof(LanguageCheckAttribute))
                            {
                              ref_obj.layout = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokenArray[tokenIndex]);
                            }
                        }
                    }
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrolabeData , field：layout , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 3:
                   try
                   {
                   // Read as a plain integer; a negative value such as -1 parses and is stored.
                   ref_obj.colorSetOfAstrolabe = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrolabeData , field：colorSetOfAstrolabe , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 4:
                   try
                   {
                   // description follows the same store-raw-then-convert steps as name, using the
                   // FieldInfo at index 4.
                   ref_obj.description = tokenArray[tokenIndex];
                    if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) 
                    {

                    } 
                    else 
                    {
                        object[] attrArray = System.Attribute.GetCustomAttributes(iFieldInfos[tokenIndex]);
                        foreach (var attr in attrArray) 
                        {
                            if (tokenArray[tokenIndex].ToUpper().Equals("NULL") || tokenArray[tokenIndex].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if (attr.GetType()== typeof(LanguageCheckAttribute))
                            {
                              ref_obj.description = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokenArray[tokenIndex]);
                            }
                        }
                    }
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrolabeData , field：description , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 5:
                   try
                   {
                   ref_obj.unlockToLV2 = default(AstrUnlockData);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrolabeData , field：unlockToLV2 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 6:
                   try
                   {
                   ref_obj.unlockToLV3 = default(AstrUnlockData);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrolabeData , field：unlockToLV3 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 7:
                   try
                   {
                   ref_obj.unlockToLV4 = default(AstrUnlockData);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrolabeData , field：unlockToLV4 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 8:
                   try
                   {
                   ref_obj.unlockToLV5 = default(AstrUnlockData);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrolabeData , field：unlockToLV5 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 9:
                   try
                   {
                   ref_obj.astrPropertyIDLV1 = default(AstrPropertyData);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrolabeData , field：astrPropertyIDLV1 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 10:
                   try
                   {
                   ref_obj.astrPropertyIDLV2 = default(AstrPropertyData);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrolabeData , field：astrPropertyIDLV2 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 11:
                   try
                   {
                   ref_obj.astrPropertyIDLV3 = default(AstrPropertyData);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrolabeData , field：astrPropertyIDLV3 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 12:
                   try
                   {
                   ref_obj.astrPropertyIDLV4 = default(AstrPropertyData);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrolabeData , field：astrPropertyIDLV4 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 13:
                   try
                   {
                   ref_obj.astrPropertyIDLV5 = default(AstrPropertyData);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：AstrolabeData , field：astrPropertyIDLV5 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  

                  // Any cell at index 14 or beyond lands here, and the cells before it have
                  // already been handled.
                  default:
                      UnityEngine.Debug.LogError("資料數量與欄位數量不符");
                      break;
              }
          }
    }
}
/// <summary>
/// Three-column table whose third column is text that may be translated.
/// </summary>
public class BattleEncourangeData {
    public int encourageID;
    /// <summary>
    /// Column 1 is stored as read; the loader neither groups nor sorts rows by it.
    /// </summary>
    public int encourageGroup;
    [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
    public string encourageWord;

    public BattleEncourangeData()
    {

    }

    /// <summary>
    /// Returns rows in file order, with one object per data line and no filtering by group.
    /// </summary>
    public static BattleEncourangeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
          System.Collections.Generic.List<BattleEncourangeData> dataList = new System.Collections.Generic.List<BattleEncourangeData>();
          string[] strArray = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
          string[] fieldNameArray = strArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
          System.Reflection.FieldInfo[] allFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(BattleEncourangeData), strArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

          for (int i = 1; i < strArray.Length; i++)
          {
              BattleEncourangeData data1 = new BattleEncourangeData();
              SetField(ref  data1, fieldNameArray, allFieldInfo, strArray[i]);
              dataList.Add(data1);
          }
          return dataList.ToArray();
    }
    /// <summary>
    /// Handles three cells: two integers, then the text cell at index 2.
    /// </summary>
    private static void SetField(ref BattleEncourangeData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
          string[] tokenArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
          for (int tokenIndex = 0; tokenIndex < tokenArray.Length; tokenIndex++)
          {
              switch (tokenIndex)
              {
                    
                  case 0:
                   try
                   {
                   ref_obj.encourageID = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：BattleEncourangeData , field：encourageID , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 1:
                   try
                   {
                   ref_obj.encourageGroup = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：BattleEncourangeData , field：encourageGroup , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 2:
                   try
                   {
                   // Example: under a language other than zhtw, a cell of -1 is stored as the text
                   // -1 untouched, while any other text goes to ConvertToTargetLanguage if the
                   // FieldInfo at index 2 has a LanguageCheckAttribute.
                   ref_obj.encourageWord = tokenArray[tokenIndex];
                    if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) 
                    {

                    } 
                    else 
                    {
                        // A failure here or inside the conversion is caught below, and the raw
                        // cell assigned above is then kept.
                        object[] attrArray = System.Attribute.GetCustomAttributes(iFieldInfos[tokenIndex]);
                        foreach (var attr in attrArray) 
                        {
                            if (tokenArray[tokenIndex].ToUpper().Equals("NULL") || tokenArray[tokenIndex].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if (attr.GetType()== typeof(LanguageCheckAttribute))
                            {
                              ref_obj.encourageWord = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokenArray[tokenIndex]);
                            }
                        }
                    }
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：BattleEncourangeData , field：encourageWord , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  

                  // A line with four cells logs one mismatch; a line with two cells leaves
                  // encourageWord null and logs nothing.
                  default:
                      UnityEngine.Debug.LogError("資料數量與欄位數量不符");
                      break;
              }
          }
    }
}
/// <summary>
/// Two-column table of integer pairs.
/// </summary>
public class BattleSettingsData {
    public int battleSettingsID;
    /// <summary>
    /// Column 1; any int, including a negative one, is kept exactly as parsed.
    /// </summary>
    public int value;

    public BattleSettingsData()
    {

    }

    /// <summary>
    /// Same loader pattern; this table has no text fields, so the current language has no effect on
    /// the result.
    /// </summary>
    public static BattleSettingsData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
          System.Collections.Generic.List<BattleSettingsData> dataList = new System.Collections.Generic.List<BattleSettingsData>();
          string[] strArray = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
          string[] fieldNameArray = strArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
          System.Reflection.FieldInfo[] allFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(BattleSettingsData), strArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

          for (int i = 1; i < strArray.Length; i++)
          {
              BattleSettingsData data1 = new BattleSettingsData();
              SetField(ref  data1, fieldNameArray, allFieldInfo, strArray[i]);
              dataList.Add(data1);
          }
          return dataList.ToArray();
    }
    /// <summary>
    /// Only cells 0 and 1 are used; a line split into 3 cells fills both fields and logs one
    /// mismatch.
    /// </summary>
    private static void SetField(ref BattleSettingsData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
          string[] tokenArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
          for (int tokenIndex = 0; tokenIndex < tokenArray.Length; tokenIndex++)
          {
              switch (tokenIndex)
              {
                    
                  case 0:
                   try
                   {
                   // int.Parse with default styles accepts spaces around the digits, but a blank
                   // cell throws, is logged, and leaves 0.
                   ref_obj.battleSettingsID = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：BattleSettingsData , field：battleSettingsID , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 1:
                   try
                   {
                   ref_obj.value = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：BattleSettingsData , field：value , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  

                  default:
                      // A trailing splitter on a line also lands here, because it creates an extra
                      // empty cell.
                      UnityEngine.Debug.LogError("資料數量與欄位數量不符");
                      break;
              }
          }
    }
}
/// <summary>
/// Eleven-column table mixing integers with two strings, and only one of those strings is tagged
/// for language checks.
/// </summary>
public class CeremonyData {
    public int ceremonyID;
    [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
    public string ceremonyTitle;
    /// <summary>
    /// questGroupID1 to questGroupID5 take columns 2 to 6 in order.
    /// </summary>
    public int questGroupID1;
    public int questGroupID2;
    public int questGroupID3;
    public int questGroupID4;
    public int questGroupID5;
    /// <summary>
    /// Column 7, parsed as a plain integer like the quest group ids.
    /// </summary>
    public int rewardItem;
    public int perPhasePercent;
    public int perPhaseIncrease;
    /// <summary>
    /// Column 10; this field has no attribute, but SetField still runs its cell through the
    /// translation branch.
    /// </summary>
    public string ceremonyBanner;

    public CeremonyData()
    {

    }

    /// <summary>
    /// Header names are checked by Utility, yet values are placed by position in SetField, so
    /// renaming a header column alone does not move its data.
    /// </summary>
    public static CeremonyData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
          System.Collections.Generic.List<CeremonyData> dataList = new System.Collections.Generic.List<CeremonyData>();
          string[] strArray = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
          string[] fieldNameArray = strArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
          System.Reflection.FieldInfo[] allFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(CeremonyData), strArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

          for (int i = 1; i < strArray.Length; i++)
          {
              CeremonyData data1 = new CeremonyData();
              SetField(ref  data1, fieldNameArray, allFieldInfo, strArray[i]);
              dataList.Add(data1);
          }
          return dataList.ToArray();
    }
    /// <summary>
    /// Dispatches cells 0 to 10; the text columns are 1 and 10, and all the others are integers.
    /// </summary>
    private static void SetField(ref CeremonyData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
          string[] tokenArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
          for (int tokenIndex = 0; tokenIndex < tokenArray.Length; tokenIndex++)
          {
              switch (tokenIndex)
              {
                    
                  case 0:
                   try
                   {
                   ref_obj.ceremonyID = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：CeremonyData , field：ceremonyID , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 1:
                   try
                   {
                   // ceremonyTitle keeps the raw cell under zhtw, or when the cell reads NULL or
                   // -1 in any case.
                   ref_obj.ceremonyTitle = tokenArray[tokenIndex];
                    if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) 
                    {

                    } 
                    else 
                    {
                        object[] attrArray = System.Attribute.GetCustomAttributes(iFieldInfos[tokenIndex]);
                        foreach (var attr in attrArray) 
                        {
                            if (tokenArray[tokenIndex].ToUpper().Equals("NULL") || tokenArray[tokenIndex].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if (attr.GetType()== typeof(LanguageCheckAttribute))
                            {
                              ref_obj.ceremonyTitle = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokenArray[tokenIndex]);
                            }
                        }
                    }
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：CeremonyData , field：ceremonyTitle , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 2:
                   try
                   {
                   // Each quest group cell is parsed on its own, so one bad cell zeroes only its
                   // own field.
                   ref_obj.questGroupID1 = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：CeremonyData , field：questGroupID1 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 3:
                   try
                   {
                   ref_obj.questGroupID2 = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：CeremonyData , field：questGroupID2 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 4:
                   try
                   {
                   ref_obj.questGroupID3 = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：CeremonyData , field：questGroupID3 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 5:
                   try
                   {
                   ref_obj.questGroupID4 = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：CeremonyData , field：questGroupID4 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 6:
                   try
                   {
                   ref_obj.questGroupID5 = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：CeremonyData , field：questGroupID5 , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 7:
                   try
                   {
                   ref_obj.rewardItem = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：CeremonyData , field：rewardItem , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 8:
                   try
                   {
                   // Column 8 is stored exactly as parsed, with no check that it lies between 0
                   // and 100.
                   ref_obj.perPhasePercent = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：CeremonyData , field：perPhasePercent , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 9:
                   try
                   {
                   ref_obj.perPhaseIncrease = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：CeremonyData , field：perPhaseIncrease , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 10:
                   try
                   {
                   // Whether ceremonyBanner is converted depends on the attributes of
                   // iFieldInfos[10], not on this field's own declaration.
                   ref_obj.ceremonyBanner = tokenArray[tokenIndex];
                    if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) 
                    {

                    } 
                    else 
                    {
                        // If iFieldInfos holds 10 or fewer entries this index throws, the catch
                        // logs it, and the raw banner text stays.
                        object[] attrArray = System.Attribute.GetCustomAttributes(iFieldInfos[tokenIndex]);
                        foreach (var attr in attrArray) 
                        {
                            if (tokenArray[tokenIndex].ToUpper().Equals("NULL") || tokenArray[tokenIndex].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if (attr.GetType()== typeof(LanguageCheckAttribute))
                            {
                              ref_obj.ceremonyBanner = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokenArray[tokenIndex]);
                            }
                        }
                    }
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：CeremonyData , field：ceremonyBanner , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  

                  // A line with 12 cells logs once, for cell 11, after the eleven known fields
                  // have been handled.
                  default:
                      UnityEngine.Debug.LogError("資料數量與欄位數量不符");
                      break;
              }
          }
    }
}
/// <summary>
/// Smallest table here: an integer id and one translatable page name.
/// </summary>
public class CeremonyPageData {
    public int ceremonyPageID;
    [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
    public string pageName;

    public CeremonyPageData()
    {

    }

    /// <summary>
    /// Like the others, this returns an empty array for a text with only a header, and it adds rows
    /// without checking for repeated ids.
    /// </summary>
    public static CeremonyPageData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
          System.Collections.Generic.List<CeremonyPageData> dataList = new System.Collections.Generic.List<CeremonyPageData>();
          string[] strArray = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
          string[] fieldNameArray = strArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
          System.Reflection.FieldInfo[] allFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(CeremonyPageData), strArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

          for (int i = 1; i < strArray.Length; i++)
          {
              CeremonyPageData data1 = new CeremonyPageData();
              SetField(ref  data1, fieldNameArray, allFieldInfo, strArray[i]);
              dataList.Add(data1);
          }
          return dataList.ToArray();
    }
    /// <summary>
    /// Cell 0 is parsed as an int, cell 1 is stored and may be translated, and anything later is
    /// logged as a mismatch.
    /// </summary>
    private static void SetField(ref CeremonyPageData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
          string[] tokenArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
          for (int tokenIndex = 0; tokenIndex < tokenArray.Length; tokenIndex++)
          {
              switch (tokenIndex)
              {
                    
                  case 0:
                   try
                   {
                   // A failed parse leaves ceremonyPageID at 0, and the row is still returned.
                   ref_obj.ceremonyPageID = int.Parse(tokenArray[tokenIndex]);
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：CeremonyPageData , field：ceremonyPageID , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  
                  case 1:
                   try
                   {
                   // Example: under a language other than zhtw, a cell reading null is uppercased
                   // to NULL, matched, and stored as the text null without conversion.
                   ref_obj.pageName = tokenArray[tokenIndex];
                    if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) 
                    {

                    } 
                    else 
                    {
                        object[] attrArray = System.Attribute.GetCustomAttributes(iFieldInfos[tokenIndex]);
                        foreach (var attr in attrArray) 
                        {
                            if (tokenArray[tokenIndex].ToUpper().Equals("NULL") || tokenArray[tokenIndex].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if (attr.GetType()== typeof(LanguageCheckAttribute))
                            {
                              // The converted value replaces the raw cell; if the call throws, the
                              // catch logs it and the raw cell remains.
                              ref_obj.pageName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(tokenArray[tokenIndex]);
                            }
                        }
                    }
                   }
                   catch (System.Exception e)
                   {
                   UnityEngine.Debug.LogErrorFormat("excel：CeremonyPageData , field：pageName , value = {0} , Error：{1}" , tokenArray[tokenIndex] , e.ToString());
                   }
                      break;  

                  // Reached once for every cell after the page name, so a line with 4 cells logs
                  // twice.
                  default:
                      UnityEngine.Debug.LogError("資料數量與欄位數量不符");
                      break;
              }
          }
    }
}
