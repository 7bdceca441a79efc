/*
 * Converts a delimited text table into TipLoadingPictureData records, one per data line after the
 * header. InstantiateObjBySwitchCaseEnumAll gets FieldInfos from the header, and SetField fills
 * fields by column index. Index 0 is prefabPicName, index 1 is tip, and indexes 2 to 4 are int
 * columns. Each cell is handled in its own try/catch, so a bad value is logged without losing the
 * row. Only tip carries LanguageCheck and is converted through LanguageModule when the language is
 * not zhtw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class TipLoadingPictureData
{
	/// <summary>
	/// Marked with AssetIDCheck, not LanguageCheck, so SetField stores it unconverted.
	/// </summary>
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]    public string prefabPicName;
    /// <summary>
    /// The only field in this table converted through LanguageModule.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]    public string tip;
    public int type;
    public int chance;
    public int condition;

    public TipLoadingPictureData()
    {



    }

    /// <summary>
    /// Builds one TipLoadingPictureData per data row. The header line is required, since allLines[0] is
    /// read unconditionally.
    /// </summary>
    public static TipLoadingPictureData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<TipLoadingPictureData> result = new List<TipLoadingPictureData>();
        string[] allLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] firstLineFieldNames = allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(TipLoadingPictureData), allLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for (int i = 1; i < allLines.Length; i++)
        {
            TipLoadingPictureData tObj = new TipLoadingPictureData();
            // Each row goes through SetField, and the record is kept even if some cells failed.
            SetField(ref tObj, firstLineFieldNames, fieldInfos, allLines[i]);
            result.Add(tObj);
        }
        return result.ToArray();
    }

    private static void SetField(ref TipLoadingPictureData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tokenDatas = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // Short rows leave the later int fields at 0.
        for (int i = 0; i < tokenDatas.Length; i++)
        {
            switch (i)
            {
                case 0:
                    try
                    {
                        // Raw text is assigned first. The loop below runs but never converts it,
                        // because the attribute is not LanguageCheck.
                        ref_obj.prefabPicName = tokenDatas[i];

                        //繁中不用轉換
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            break;
                        }

                        foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
                        {
                            // Any casing of "null", or "-1", skips conversion and leaves that
                            // literal text in the field.
                            if (tokenDatas[i].ToUpper().Equals("NULL") || tokenDatas[i].ToUpper().Equals("-1"))
                            {
                                //沒填值或是不使用此欄位
                                continue;
                            }
                            else if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                // Never reached for prefabPicName, whose only attribute is
                                // AssetIDCheck.
                                ref_obj.prefabPicName = LanguageModule.Ins.ConvertToTargetLanguage(tokenDatas[i]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TipLoadingPictureData", "prefabPicName", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 1:
                    try
                    {
                        // Stored raw first, so a failed conversion still leaves the original tip
                        // text.
                        ref_obj.tip = tokenDatas[i];

                        //繁中不用轉換
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            break;
                        }

                        foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i]))
                        {
                            if (tokenDatas[i].ToUpper().Equals("NULL") || tokenDatas[i].ToUpper().Equals("-1"))
                            {
                                //沒填值或是不使用此欄位
                                continue;
                            }
                            else if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                // Converts from the original cell text when tip's FieldInfo
                                // carries LanguageCheck.
                                ref_obj.tip = LanguageModule.Ins.ConvertToTargetLanguage(tokenDatas[i]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TipLoadingPictureData", "tip", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                // type, chance and condition are parsed the same way. Bad or empty text logs an
                // error and leaves 0.
                ref_obj.type = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TipLoadingPictureData", "type", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                ref_obj.chance = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TipLoadingPictureData", "chance", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;
                case 4:
                    try
                    {
                ref_obj.condition = int.Parse(tokenDatas[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：{0} , field：{1} , value = {2} , Error：{3}", "TipLoadingPictureData", "condition", tokenDatas[i].ToString(), e.ToString());
                    }
                    break;

                default:
                    // Logged once for each cell past index 4. A row with 7 cells logs twice.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
