/*
 * Loads a delimited text table of social quest rows into SocialQuestData objects. The header line
 * supplies FieldInfos, and each later line is split and written into fields by column position.
 * The ID, platform and condition are parsed as numbers. The condition text may be swapped for a
 * language-converted string when the current language is not zhtw. The reward list is set to null
 * whatever the cell holds. Bad cells are logged one by one, and the row is still added.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class SocialQuestData
{
  public int socialQuestID;
  /// <summary>
  /// Parsed with sbyte.Parse, so only -128 to 127 fit.
  /// </summary>
  public sbyte socialPlatform;
  [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
  public string socialConditionText;
  public int socialCondition;
  /// <summary>
  /// Column 4; SetField sets this to null, so loaded records carry no reward list from the text.
  /// </summary>
  public List<OtherRewardData> reward;

  public SocialQuestData()
  {
  }

  public static SocialQuestData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
  {
    List<SocialQuestData> list = new List<SocialQuestData>();
    string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
    string[] allFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
    // SetField reads these FieldInfos by column index, so column 2 must line up with
    // socialConditionText for its LanguageCheckAttribute to trigger conversion.
    FieldInfo[] fis = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof (SocialQuestData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
    for (int index = 1; index < allLines.Length; ++index)
    {
      SocialQuestData ref_obj = new SocialQuestData();
      SocialQuestData.SetField(ref ref_obj, allFieldNames, fis, allLines[index]);
      list.Add(ref_obj);
    }
    return list.ToArray();
  }

  private static void SetField(ref SocialQuestData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
  {
    string[] strArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
    for (int index = 0; index < strArray.Length; ++index)
    {
      switch (index)
      {
        case 0:
          try
          {
            ref_obj.socialQuestID = int.Parse(strArray[index]);
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SocialQuestData , field：socialQuestID , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 1:
          try
          {
            // A value such as "200" overflows sbyte and throws OverflowException, which is logged,
            // leaving socialPlatform at 0.
            ref_obj.socialPlatform = sbyte.Parse(strArray[index]);
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SocialQuestData , field：socialPlatform , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 2:
          try
          {
            // The raw text is kept if the language is zhtw, if the cell is NULL or -1 in any
            // letter case, or if conversion throws.
            ref_obj.socialConditionText = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.socialConditionText = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SocialQuestData , field：socialConditionText , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 3:
          try
          {
            ref_obj.socialCondition = int.Parse(strArray[index]);
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SocialQuestData , field：socialCondition , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 4:
          try
          {
            // The cell's text is only used in the error message; reward is null after every load.
            ref_obj.reward = (List<OtherRewardData>)null;
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SocialQuestData , field：reward , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        // Only five columns are mapped, so each token from index 5 on logs an error and is
        // ignored.
        default:
          UnityEngine.Debug.LogError("資料數量與欄位數量不符");
          continue;
      }
    }
  }
}
