/*
 * Builds GiftPackageTypeData objects from a delimited settings table whose first parsed line is a
 * header of column names and whose later lines each become one object.
 * InstantiateObjBySwitchCaseEnumAll reads the header and gets a FieldInfo array for it, then
 * passes every data line to SetField, which fills fields by column position and logs instead of
 * throwing when a cell is bad.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using ExcelEnum;

///<summary>
///禮包類型
///<summary>
public class GiftPackageTypeData
{
    /// <summary>
    /// 類型ID，對應從GM後台輸入之值
    /// </summary>
    public int typeID;

    /// <summary>
    /// 類型名稱
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string name;

    /// <summary>
    /// Element 0 of the parsed lines is treated as the header, so a parse result with no lines
    /// throws here, and a header-only table returns an empty array.
    /// </summary>
    public static GiftPackageTypeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<GiftPackageTypeData> info_list = new List<GiftPackageTypeData>();
        string[] lineTextArray = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        string[] fieldNameArrayFull = lineTextArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        FieldInfo[] fieldInfoArrayGiven = Utility.GetFieldInfos_AndCheckFieldNames_Settings((typeof(GiftPackageTypeData)), lineTextArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (int i = 1; i < lineTextArray.Length; i++)
        {
            GiftPackageTypeData info = new GiftPackageTypeData();
            SetField(ref info, fieldNameArrayFull, fieldInfoArrayGiven, lineTextArray[i]);
            info_list.Add(info);
        }

        return info_list.ToArray();
    }

    /// <summary>
    /// Column position alone decides the target: token 0 is parsed into typeID and token 1 is
    /// stored as name, whatever the header says.
    /// </summary>
    private static void SetField(ref GiftPackageTypeData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] info_value_tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        for (int j = 0; j < info_value_tokens.Length; j++)
        {

            switch (j)
            {
                case 0:
                    try
                    {
		                ref_obj.typeID = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GiftPackageTypeData , field：typeID , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 1:
                    try
                    {
		                ref_obj.name = info_value_tokens[j];

                        // This continue applies to the enclosing for loop and skips the break, so
                        // under zhtw the raw cell text stays as the name.
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] attributeArray = Attribute.GetCustomAttributes(iFieldInfos[j]);

                        foreach (Attribute attri in attributeArray)
                        {
                            // A cell reading NULL in any letter case, or -1, is never converted
                            // and keeps its raw text.
                            if(info_value_tokens[j].ToUpper().Equals("NULL") || info_value_tokens[j].ToUpper().Equals("-1"))
                                continue;

                            Type attriType = attri.GetType();

                            if (attriType != typeof(LanguageCheckAttribute))
                                continue;

                            ref_obj.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(info_value_tokens[j]);
	                    }

                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GiftPackageTypeData , field：name , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                default:
                    // Logged once for each token past column 1, so a row with two extra cells logs
                    // twice while the earlier columns stay set.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }

    }
}
