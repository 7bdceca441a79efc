/*
 * Builds EquipAttributeTypeData records from the attribute-type table's text, one for each line
 * after the header, matching cells to fields by position. SetField reads each cell inside its own
 * try, so a malformed number is logged with its column index and leaves that field at 0 while the
 * rest of the row still loads. The name column is the only one passed through the language module.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One row of the equipment attribute-type table: an ID, a display name that may be translated,
/// and up to four items (with their gain rates) that salvaging such equipment gives.
/// </summary>
public class EquipAttributeTypeData
{
    public int equipAttributeTypeID;
    [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
    public string equipAttributeTypeName;
    public ItemData salvageGainItem;
    public int itemGainRate;
    public ItemData salvageGainItem2;
    public int itemGainRate2;
    public ItemData salvageGainItem3;
    public int itemGainRate3;
    public ItemData salvageGainItem4;
    public int itemGainRate4;

    /// <summary>
    /// Line 0 is the header and each following line yields one record. The item columns are left
    /// null here and linked to their ItemData rows once every table is loaded.
    /// </summary>
    public static EquipAttributeTypeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<EquipAttributeTypeData> result = new List<EquipAttributeTypeData>();

        string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        FieldInfo[] rowFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(EquipAttributeTypeData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for (int rowIndex = 1; rowIndex < lines.Length; ++rowIndex)
        {
            EquipAttributeTypeData newObj = new EquipAttributeTypeData();
            SetField(ref newObj, rowFieldInfo, lines[rowIndex]);
            result.Add(newObj);
        }
        return result.ToArray();
    }

    private static void SetField(ref EquipAttributeTypeData ref_obj, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // The column order is fixed: ID, name, then four pairs of item slot and gain rate. The
        // text of the item cells is never read, so any content there passes without error.
        string[] cells = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (int cellIndex = 0; cellIndex < cells.Length; ++cellIndex)
        {
            try
            {
                switch (cellIndex)
                {
                    case 0: ref_obj.equipAttributeTypeID = int.Parse(cells[cellIndex]); break;
                    case 1:
                        ref_obj.equipAttributeTypeName = cells[cellIndex];
                        // The name is converted only when the current language is not zhtw. A cell
                        // of NULL in any letter case, or -1, is kept as written. So under zhtw, or
                        // for "null", the raw cell text becomes the name.
                        if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw &&
                            !cells[cellIndex].ToUpper().Equals("NULL") && !cells[cellIndex].Equals("-1"))
                        {
                            ref_obj.equipAttributeTypeName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(cells[cellIndex]);
                        }
                        break;
                    case 2: ref_obj.salvageGainItem = null; break;
                    case 3: ref_obj.itemGainRate = int.Parse(cells[cellIndex]); break;
                    case 4: ref_obj.salvageGainItem2 = null; break;
                    case 5: ref_obj.itemGainRate2 = int.Parse(cells[cellIndex]); break;
                    case 6: ref_obj.salvageGainItem3 = null; break;
                    case 7: ref_obj.itemGainRate3 = int.Parse(cells[cellIndex]); break;
                    case 8: ref_obj.salvageGainItem4 = null; break;
                    case 9: ref_obj.itemGainRate4 = int.Parse(cells[cellIndex]); break;
                    // A row with more than ten cells logs this once for each extra cell. A shorter
                    // row leaves its later rates at 0 and its later items null.
                    default: Debug.LogError("資料數量與欄位數量不符"); break;
                }
            }
            catch (Exception error)
            {
                // Unlike the lineup table, only the column index is printed here, not the header
                // name.
                Debug.LogErrorFormat("excel：EquipAttributeTypeData , column：{0} , value = {1} , Error：{2}", cellIndex, cells[cellIndex], error.ToString());
            }
        }
    }
}
