/*
 * Holds one row of a role attribute type table and turns the table text into an array of such
 * rows. Each row has an ID, a display name and two integer equip columns.
 * InstantiateObjBySwitchCaseEnumAll splits off the header, looks up field metadata for it and
 * passes each data line to SetField, which assigns cells by column position. The name column is
 * the only cell that may be rewritten through LanguageModule, and only when the current language
 * is not zhtw.
 */
using JsonFx.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class RoleAttributeTypeData
{
    public int roleAttributeTypeID;
    [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
    public string roleAttributeTypeName;
    public int equipAttributeAllow1;
    public int equipAttributeAllow2;

    /// <summary>
    /// Needs the header line to exist, since lines[0] is read unchecked. Each later line yields one
    /// object in file order, even when some of its cells fail to parse.
    /// </summary>
    public static RoleAttributeTypeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<RoleAttributeTypeData> result = new List<RoleAttributeTypeData>();

        string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        FieldInfo[] rowFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleAttributeTypeData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for(int rowIndex = 1; rowIndex < lines.Length; ++rowIndex)
        {
            RoleAttributeTypeData newObj = new RoleAttributeTypeData();

            SetField(ref newObj, fieldNames, rowFieldInfo, lines[rowIndex]);

            result.Add(newObj);
        }
        return result.ToArray();
    }

    /// <summary>
    /// Column order is fixed: 0 is the ID, 1 is the name, and 2 and 3 are the equip columns. Extra
    /// cells each log a count-mismatch error. Missing trailing cells leave their fields at
    /// defaults.
    /// </summary>
    private static void SetField(ref RoleAttributeTypeData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] cells = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for(int cellIndex = 0; cellIndex < cells.Length; ++cellIndex)
        {
            switch(cellIndex)
            {
                case 0: //*屬性編號
                    try
                    {
                        ref_obj.roleAttributeTypeID = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAttributeTypeData , field：roleAttributeTypeID , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 1: //*屬性名稱
                    try
                    {
                        ref_obj.roleAttributeTypeName = cells[cellIndex];
                        // For zhtw the raw cell text is kept, and continue moves on to the next
                        // cell of the row, bypassing the attribute check below.
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            continue;
                        }

                        // iFieldInfos is read at the cell's index, so conversion depends on the
                        // FieldInfo at position 1 carrying LanguageCheckAttribute. If that lookup
                        // throws, the exception is caught below and logged, and the raw text stays
                        // in the field.
                        foreach(Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[cellIndex]))
                        {
                            // A cell holding NULL in any letter case, or -1, skips conversion and
                            // keeps its raw text. The check is repeated for each attribute and
                            // gives the same result every time.
                            if(cells[cellIndex].ToUpper().Equals("NULL") || cells[cellIndex].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if(attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                // Only a LanguageCheckAttribute triggers this step: the raw cell
                                // text goes to ConvertToTargetLanguage and the result replaces the
                                // name.
                                ref_obj.roleAttributeTypeName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(cells[cellIndex]);
                            }
                        }
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAttributeTypeData , field：roleAttributeTypeName , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 2: //裝備加成組合1
                    try
                    {
                        ref_obj.equipAttributeAllow1 = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAttributeTypeData , field：equipAttributeAllow1 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 3: //裝備加成組合2
                    try
                    {
                        ref_obj.equipAttributeAllow2 = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleAttributeTypeData , field：equipAttributeAllow2 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                default:
                    Debug.LogError("資料數量與欄位數量不符"); 
                    break;
            }
        }
    }
}
