/*
 * Turns a delimited text table into an array of SkillVFXData records, one per data row, keyed by
 * column position. InstantiateObjBySwitchCaseEnumAll splits the text into lines and reads the
 * first line as the header. It passes the header names to Utility to get FieldInfos, then hands
 * each later line to SetField. SetField splits the line and walks its tokens in order, parsing
 * integer columns and copying string columns. A string column may be swapped for a
 * language-converted value when the current language is not zhtw. Each bad token is logged and
 * skipped, so one broken cell never stops the rest of the row or the table.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// One row of the skill VFX table; the order of the fields below matches the column order SetField
/// expects, index 0 through 11.
/// </summary>
public class SkillVFXData
{
  /// <summary>
  /// Column 0; stays 0 when the token fails to parse.
  /// </summary>
  public int vfxID;
  public int decideTarget;
  /// <summary>
  /// AssetIDCheckAttribute is not LanguageCheckAttribute, so when SetField's FieldInfo at a column
  /// is one of these fields, the exact-type test there never passes and the raw text is kept.
  /// </summary>
  [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
  public string vfxSpell;
  [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
  public string vfxBeforeSkill;
  [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
  public string vfxMyself;
  [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
  public string vfxTarget1;
  [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
  public string vfxTarget2;
  [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
  public string vfxTarget3;
  [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
  public string vfxFlying;
  /// <summary>
  /// Column 9, the only integer among the columns after decideTarget, sitting between two string
  /// columns.
  /// </summary>
  public int vfxFlyingSpeed;
  [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
  public string vfxHitEffect;
  [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
  public string vfxSkillHurt;

  public SkillVFXData()
  {
  }

  /// <summary>
  /// Returns one record per line after the header; a text with only a header gives an empty array,
  /// and a text that yields no lines at all makes allLines[0] throw IndexOutOfRangeException.
  /// </summary>
  public static SkillVFXData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
  {
    List<SkillVFXData> list = new List<SkillVFXData>();
    string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
    // Split with a char array treats every character of the splitter string as a separator and
    // keeps empty entries, so with a comma splitter "1,,3" gives three tokens, the middle one
    // empty.
    string[] allFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
    // SetField indexes these FieldInfos by column position, so their order must follow the column
    // order for the language check to look at the right field.
    FieldInfo[] fis = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof (SkillVFXData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
    // Starts at 1 so the header line is never parsed as data.
    for (int index = 1; index < allLines.Length; ++index)
    {
      SkillVFXData ref_obj = new SkillVFXData();
      // SetField fills the new record's fields in place; fields whose tokens are missing or fail
      // keep their defaults (0 or null).
      SkillVFXData.SetField(ref ref_obj, allFieldNames, fis, allLines[index]);
      list.Add(ref_obj);
    }
    return list.ToArray();
  }

  /// <summary>
  /// Maps token i of one data line to the field handled by case i; the header names do not affect
  /// which field a token lands in.
  /// </summary>
  private static void SetField(ref SkillVFXData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
  {
    // The number of tokens decides how many cases run: a row with 5 tokens fills columns 0 to 4
    // and leaves the rest at their defaults.
    string[] strArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
    for (int index = 0; index < strArray.Length; ++index)
    {
      // Each case ends with continue, which moves the for loop on to the next token rather than
      // leaving the switch by fall-through.
      switch (index)
      {
        case 0:
          try
          {
            // int.Parse throws before the assignment, so a token like "12a" logs a FormatException
            // and vfxID stays 0; surrounding spaces such as " 12 " are accepted.
            ref_obj.vfxID = int.Parse(strArray[index]);
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVFXData , field：vfxID , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 1:
          try
          {
            ref_obj.decideTarget = int.Parse(strArray[index]);
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVFXData , field：decideTarget , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 2:
          try
          {
            // The raw token is stored first, so if the conversion below throws, the catch logs it
            // and the field still holds the unconverted text.
            ref_obj.vfxSpell = strArray[index];
            // In zhtw the stored text is used as is, with no attribute lookup.
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            // iFieldInfos[index] throws IndexOutOfRangeException when the row has more tokens than
            // FieldInfos; the catch logs it and the raw value stays.
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              // The ToUpper comparison makes "null", "Null" and "NULL" all count as the empty
              // marker, as does "-1"; only an attribute whose type is exactly
              // LanguageCheckAttribute triggers conversion, not a subclass.
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.vfxSpell = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVFXData , field：vfxSpell , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 3:
          try
          {
            ref_obj.vfxBeforeSkill = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.vfxBeforeSkill = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVFXData , field：vfxBeforeSkill , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 4:
          try
          {
            ref_obj.vfxMyself = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.vfxMyself = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVFXData , field：vfxMyself , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 5:
          try
          {
            ref_obj.vfxTarget1 = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.vfxTarget1 = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVFXData , field：vfxTarget1 , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 6:
          try
          {
            ref_obj.vfxTarget2 = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.vfxTarget2 = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVFXData , field：vfxTarget2 , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 7:
          try
          {
            ref_obj.vfxTarget3 = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.vfxTarget3 = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVFXData , field：vfxTarget3 , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 8:
          try
          {
            ref_obj.vfxFlying = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.vfxFlying = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVFXData , field：vfxFlying , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 9:
          try
          {
            // Same parse rule as column 0: "1.5" or an empty token logs an error and leaves the
            // speed at 0.
            ref_obj.vfxFlyingSpeed = int.Parse(strArray[index]);
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVFXData , field：vfxFlyingSpeed , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 10:
          try
          {
            ref_obj.vfxHitEffect = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.vfxHitEffect = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVFXData , field：vfxHitEffect , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 11:
          try
          {
            ref_obj.vfxSkillHurt = strArray[index];
            if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
              continue;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(iFieldInfos[index]))
            {
              if (!strArray[index].ToUpper().Equals("NULL") && !strArray[index].ToUpper().Equals("-1") && customAttribute.GetType() == typeof (LanguageCheckAttribute))
                ref_obj.vfxSkillHurt = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(strArray[index]);
            }
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVFXData , field：vfxSkillHurt , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        // Runs once for each token past index 11, so a row with 14 tokens logs two errors, and the
        // extra tokens are dropped.
        default:
          UnityEngine.Debug.LogError("資料數量與欄位數量不符");
          continue;
      }
    }
  }
}
