/*
 * Builds SocialShareData records from a delimited text table. The first line is the header and
 * supplies FieldInfos, and every later line becomes one record. SetField splits each line and
 * assigns tokens to fields by position: column 0 and 1 are parsed as numbers, columns 2 to 7 are
 * copied as text, and column 8 sets quests to null. A text column whose FieldInfo carries
 * LanguageCheckAttribute is passed through LanguageModule conversion unless the current language
 * is zhtw or the cell is a NULL or -1 marker. Parse and conversion failures are logged per cell
 * without aborting the row or the table.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// One share entry; its field order is the column order SetField relies on.
/// </summary>
public class SocialShareData
{
  public int socialID;
  public sbyte socialPlatform;
  /// <summary>
  /// Column 2; carries AssetIDCheckAttribute rather than LanguageCheckAttribute, so its text is not
  /// converted when the FieldInfos line up with the declared fields.
  /// </summary>
  [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
  public string assetID;
  /// <summary>
  /// Columns 3 to 7 carry LanguageCheckAttribute, the attribute that SetField's exact type test
  /// looks for before converting outside zhtw.
  /// </summary>
  [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
  public string msg;
  [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
  public string link;
  [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
  public string picture;
  [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
  public string name;
  [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
  public string description;
  /// <summary>
  /// Column 8; set to null during loading, whatever the cell holds.
  /// </summary>
  public SocialQuestData quests;

  public SocialShareData()
  {
  }

  /// <summary>
  /// Header first, then one record per remaining line in input order; a header-only input returns
  /// an empty array.
  /// </summary>
  public static SocialShareData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
  {
    List<SocialShareData> list = new List<SocialShareData>();
    string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
    string[] allFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
    FieldInfo[] fis = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof (SocialShareData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
    for (int index = 1; index < allLines.Length; ++index)
    {
      SocialShareData ref_obj = new SocialShareData();
      SocialShareData.SetField(ref ref_obj, allFieldNames, fis, allLines[index]);
      list.Add(ref_obj);
    }
    return list.ToArray();
  }

  private static void SetField(ref SocialShareData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
  {
    // Tokens are split on each character of the splitter string, so an empty cell between two
    // splitters still takes up one column.
    string[] strArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
    for (int index = 0; index < strArray.Length; ++index)
    {
      switch (index)
      {
        case 0:
          try
          {
            ref_obj.socialID = int.Parse(strArray[index]);
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SocialShareData , field：socialID , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 1:
          try
          {
            // sbyte range is -128 to 127; "-129" or "abc" logs an error and leaves socialPlatform
            // at 0.
            ref_obj.socialPlatform = sbyte.Parse(strArray[index]);
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SocialShareData , field：socialPlatform , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 2:
          try
          {
            // Stored raw before the language check, so a failure during conversion still leaves
            // the original text in place.
            ref_obj.assetID = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.assetID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SocialShareData , field：assetID , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 3:
          try
          {
            // For a non-zhtw language, a cell of "null" is kept as the literal text because the
            // ToUpper test treats it as the empty marker.
            ref_obj.msg = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.msg = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SocialShareData , field：msg , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 4:
          try
          {
            ref_obj.link = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.link = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SocialShareData , field：link , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 5:
          try
          {
            ref_obj.picture = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.picture = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SocialShareData , field：picture , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 6:
          try
          {
            // iFieldInfos[6] must refer to this field's FieldInfo for the LanguageCheckAttribute
            // test to apply to it.
            ref_obj.name = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SocialShareData , field：name , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 7:
          try
          {
            ref_obj.description = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.description = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SocialShareData , field：description , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 8:
          try
          {
            // The cell's text appears only in the error log; quests is always null after this
            // loader.
            ref_obj.quests = null;
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SocialShareData , field：quests , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        // Rows with more than nine tokens log one error for each extra token and drop it.
        default:
          UnityEngine.Debug.LogError("資料數量與欄位數量不符");
          continue;
      }
    }
  }
}
