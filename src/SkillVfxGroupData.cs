/*
 * Reads a delimited text table into an array of SkillVfxGroupData records, one per line after the
 * header. The first line is the header and supplies the FieldInfos. SetField then handles each
 * data line by token position. Only column 0, the group ID, is taken from the text. Columns 1 to 9
 * set their SkillVFXData references to null whatever the cell holds. The nested effect records
 * therefore have to be attached by other code after loading.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Groups nine SkillVFXData references under one vfxGroupID; the loader here fills only the ID.
/// </summary>
public class SkillVfxGroupData
{
  public int vfxGroupID;
  /// <summary>
  /// Columns 1 to 9 map, in this declared order, to normalAtk_Vfx through awakeningSub_Vfx.
  /// </summary>
  public SkillVFXData normalAtk_Vfx;
  public SkillVFXData critAtk_Vfx;
  public SkillVFXData active_Vfx;
  public SkillVFXData loop_Vfx;
  public SkillVFXData passive1_Vfx;
  public SkillVFXData passive2_Vfx;
  public SkillVFXData phase2_Vfx;
  public SkillVFXData awakening_Vfx;
  public SkillVFXData awakeningSub_Vfx;

  public SkillVfxGroupData()
  {
  }

  public static SkillVfxGroupData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
  {
    List<SkillVfxGroupData> list = new List<SkillVfxGroupData>();
    string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
    string[] allFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
    FieldInfo[] fis = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof (SkillVfxGroupData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
    // Each data line produces exactly one record, even when its tokens all fail.
    for (int index = 1; index < allLines.Length; ++index)
    {
      SkillVfxGroupData ref_obj = new SkillVfxGroupData();
      SkillVfxGroupData.SetField(ref ref_obj, allFieldNames, fis, allLines[index]);
      list.Add(ref_obj);
    }
    return list.ToArray();
  }

  private static void SetField(ref SkillVfxGroupData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
  {
    // Split on every character of the project splitter string; empty cells still count as tokens
    // and keep later cells in their positions.
    string[] strArray = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
    for (int index = 0; index < strArray.Length; ++index)
    {
      switch (index)
      {
        case 0:
          try
          {
            // A non-numeric ID logs the field name and raw value and leaves vfxGroupID at 0.
            ref_obj.vfxGroupID = int.Parse(strArray[index]);
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVfxGroupData , field：vfxGroupID , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 1:
          try
          {
            // The cell's text is not read here; the reference is always null after loading,
            // whatever the cell holds.
            ref_obj.normalAtk_Vfx = null;
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVfxGroupData , field：normalAtk_Vfx , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 2:
          try
          {
            ref_obj.critAtk_Vfx = null;
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVfxGroupData , field：critAtk_Vfx , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 3:
          try
          {
            ref_obj.active_Vfx = null;
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVfxGroupData , field：active_Vfx , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 4:
          try
          {
            ref_obj.loop_Vfx = null;
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVfxGroupData , field：loop_Vfx , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 5:
          try
          {
            ref_obj.passive1_Vfx = null;
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVfxGroupData , field：passive1_Vfx , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 6:
          try
          {
            ref_obj.passive2_Vfx = null;
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVfxGroupData , field：passive2_Vfx , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 7:
          try
          {
            ref_obj.phase2_Vfx = null;
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVfxGroupData , field：phase2_Vfx , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 8:
          try
          {
            ref_obj.awakening_Vfx = null;
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVfxGroupData , field：awakening_Vfx , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        case 9:
          try
          {
            // Column 9 is the last mapped column; a 10-token row fills every case.
            ref_obj.awakeningSub_Vfx = null;
            continue;
          }
          catch (Exception ex)
          {
            UnityEngine.Debug.LogErrorFormat("excel：SkillVfxGroupData , field：awakeningSub_Vfx , value = {0} , Error：{1}", strArray[index].ToString(), ex.ToString());
            continue;
          }
        // A row with 12 tokens reaches this branch twice, logging two errors and ignoring those
        // cells.
        default:
          UnityEngine.Debug.LogError("資料數量與欄位數量不符");
          continue;
      }
    }
  }
}
