/*
 * Holds one paragraph of a role's story: an ID, a paragraph number, the text and an unlock
 * requirement. Parsing reads a header line, checks its names against the class, and fills each
 * data line's fields by column position. Both string columns are stored raw and may then be
 * replaced by a converted string. That happens only when the current language is not zhtw and the
 * matching field carries LanguageCheckAttribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Reflection;

/// <summary>
/// 人物關聯故事
/// </summary>
public class RoleStoryData
{
    #region 資料欄位
    /// <summary>
    /// 角色故事Id
    /// </summary>
    public int roleStoryId;

    /// <summary>
    /// 故事段落
    /// </summary>
    public int storyParagraph;

    /// <summary>
    /// 角色故事內容
    /// </summary>
    public string roleStoryText;

    /// <summary>
    /// 故事解除條件
    /// </summary>
    public string storyUnlockRequire;
    #endregion

    #region 實作
    #region 解析程式

    /// <summary>
    /// Requires at least a header line, because rows[0] is read unconditionally. Each data line
    /// becomes one object, in text order.
    /// </summary>
    public static RoleStoryData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<RoleStoryData> temp_List = new List<RoleStoryData>();
        string[] rows = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = rows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // 欄位名稱檢查
        FieldInfo[] iAryFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleStoryData), rows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));


        //從第二行開始是資料，第一行是資料名稱
        for (int i = 1; i < rows.Length; i++)
        {
            RoleStoryData temp_Obj = new RoleStoryData();
            SetField(ref temp_Obj, fieldNames, iAryFieldInfo, rows[i]);
            temp_List.Add(temp_Obj);
        }
        return temp_List.ToArray();
    }

    /// <summary>
    /// Cells 0 and 1 are parsed as integers, and cells 2 and 3 are taken as text, all matched by
    /// position. Each cell has its own try block, so a failure logs the field name and raw value
    /// and parsing goes on. Cells past the fourth each log a mismatch.
    /// </summary>
    private static void SetField(ref RoleStoryData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] temp_ValueInfos = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        //迴圈內第幾次的欄位資料
        for (int fieldCounter = 0; fieldCounter < temp_ValueInfos.Length; fieldCounter++)
        {
            //單一行的第幾欄
            switch (fieldCounter)
            {
                case 0:
                    try
                    {
                        ref_obj.roleStoryId = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStoryData , field：roleStoryId , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        ref_obj.storyParagraph = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStoryData , field：storyParagraph , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 2:                    
                    try
                    {
                        // The raw text is stored first, so it remains when the language is zhtw or
                        // no conversion applies.
                        ref_obj.roleStoryText = temp_ValueInfos[fieldCounter];

                        //語系檢查
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {                            
                        }
                        else
                        {
                            // Attributes are read from iFieldInfos at this column's position, so
                            // that array must line up with the columns. Cells reading NULL in any
                            // letter case, or -1, keep their raw text.
                            foreach (var temp_Attr in Attribute.GetCustomAttributes(iFieldInfos[fieldCounter]))
                            {
                                if (temp_ValueInfos[fieldCounter].ToUpper().Equals("NULL") || temp_ValueInfos[fieldCounter].ToUpper().Equals("-1"))
                                    continue;

                                if (temp_Attr.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.roleStoryText = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(temp_ValueInfos[fieldCounter]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStoryData , field：roleStoryText , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 3:                    
                    try
                    {
                        // Follows the same rule as roleStoryText: the raw value is stored first
                        // and is replaced only by a conversion through LanguageModule.
                        ref_obj.storyUnlockRequire = temp_ValueInfos[fieldCounter];

                        //語系檢查
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {                            
                        }
                        else
                        {
                            foreach (var temp_Attr in Attribute.GetCustomAttributes(iFieldInfos[fieldCounter]))
                            {
                                if (temp_ValueInfos[fieldCounter].ToUpper().Equals("NULL") || temp_ValueInfos[fieldCounter].ToUpper().Equals("-1"))
                                    continue;

                                if (temp_Attr.GetType() == typeof(LanguageCheckAttribute))
                                {
                                    ref_obj.storyUnlockRequire = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(temp_ValueInfos[fieldCounter]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleStoryData , field：storyUnlockRequire , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                // Reached once for each cell past the fourth in a row.
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
    #endregion
    #endregion
}
