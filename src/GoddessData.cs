/*
 * Builds GoddessData objects from a delimited settings table, one per line after the header, with
 * SetField assigning twelve columns by position. The four numeric columns go through int.Parse,
 * and the three text columns are stored as the raw cell and may be language-converted. The stage
 * column and the four buff reference columns are set to null without reading the cell.
 * GetGoddessBuff gathers whichever of the four buff references are non-null into a list that each
 * instance keeps and reuses between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ExcelEnum;
using System.Reflection;

///<summary>
///女神表
///<summary>
public class GoddessData
{
    /// <summary>
    /// One list per GoddessData, cleared and refilled by every GetGoddessBuff call; a list returned
    /// earlier is this same object, so a later call changes what the earlier caller holds.
    /// </summary>
    List<GoddessBufferData> _tmp = new List<GoddessBufferData>();
    /// <summary>
    /// 女神ID
    /// </summary>
    public int goddessID;

    /// <summary>
    /// 名稱資訊
    /// </summary>
    public string goddessName;

    /// <summary>
    /// icon
    /// </summary>
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string goddessIcon;

    /// <summary>
    /// pic
    /// </summary>
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string goddesssPic;

    /// <summary>
    /// 需求女神等級
    /// </summary>
    public int unlockgoddessLv;

    /// <summary>
    /// 需求玩家等級
    /// </summary>
    public int unlockPlayerLv;

    /// <summary>
    /// 需求主線關卡解鎖
    /// </summary>
    public StageSectionData unlockStage;

    /// <summary>
    /// 需求擁有角色數解鎖
    /// </summary>
    public int unlockOwnRoles;

    /// <summary>
    /// 強化1
    /// </summary>
    public GoddessBufferData goddessBuff1ID;

    /// <summary>
    /// 強化2
    /// </summary>
    public GoddessBufferData goddessBuff2ID;

    /// <summary>
    /// 強化3
    /// </summary>
    public GoddessBufferData goddessBuff3ID;

    /// <summary>
    /// 強化4
    /// </summary>
    public GoddessBufferData goddessBuff4ID;

    public static GoddessData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<GoddessData> info_list = new List<GoddessData>();
        string[] lineTextArray = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

        string[] fieldNameArrayFull = lineTextArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // Must run before the loop, because the returned FieldInfos are what each SetField call
        // inspects for LanguageCheckAttribute on the text columns.
        FieldInfo[] fieldInfoArrayGiven = Utility.GetFieldInfos_AndCheckFieldNames_Settings((typeof(GoddessData)), lineTextArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (int i = 1; i < lineTextArray.Length; i++)
        {
            GoddessData info = new GoddessData();
            // Rows are kept even when cells fail; a short row leaves its trailing fields at 0 or
            // null.
            SetField(ref info, fieldNameArrayFull, fieldInfoArrayGiven, lineTextArray[i]);
            info_list.Add(info);
        }

        return info_list.ToArray();
    }

    private static void SetField(ref GoddessData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Tokens are positional: index 11 is the last one with a case, and empty cells still
        // occupy an index.
        string[] info_value_tokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        for (int j = 0; j < info_value_tokens.Length; j++)
        {

            switch (j)
            {
                case 0:
                    try
                    {
		                // A non-numeric or out-of-range ID such as 3000000000 makes int.Parse
		                // throw; the error is logged, goddessID stays 0 and the row is still kept.
		                ref_obj.goddessID = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessData , field：goddessID , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 1:
                    try
                    {
		                ref_obj.goddessName = info_value_tokens[j];

                        // This continue jumps to the next column of the for loop and skips the
                        // break, so under zhtw the name stays exactly as written in the cell.
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        // Attributes are read from the FieldInfo at this column index, so whether
                        // conversion happens depends on what sits at index 1 of that array, not on
                        // the field this case assigns.
                        Attribute[] attributeArray = Attribute.GetCustomAttributes(iFieldInfos[j]);

                        foreach (Attribute attri in attributeArray)
                        {
                            // A cell of NULL in any letter case, or -1, is left unconverted; the
                            // check runs again on every attribute pass.
                            if(info_value_tokens[j].ToUpper().Equals("NULL") || info_value_tokens[j].ToUpper().Equals("-1"))
                                continue;

                            Type attriType = attri.GetType();

                            // Only LanguageCheckAttribute triggers conversion; any other attribute
                            // on the field is passed over.
                            if (attriType != typeof(LanguageCheckAttribute))
                                continue;

                            ref_obj.goddessName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(info_value_tokens[j]);
	                    }

                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessData , field：goddessName , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 2:
                    try
                    {
		                // The icon column follows the same flow as the name: an
		                // AssetIDCheckAttribute alone fails the type check below, so only a
		                // LanguageCheckAttribute would change the stored text.
		                ref_obj.goddessIcon = info_value_tokens[j];

                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] attributeArray = Attribute.GetCustomAttributes(iFieldInfos[j]);

                        foreach (Attribute attri in attributeArray)
                        {
                            if(info_value_tokens[j].ToUpper().Equals("NULL") || info_value_tokens[j].ToUpper().Equals("-1"))
                                continue;

                            Type attriType = attri.GetType();

                            if (attriType != typeof(LanguageCheckAttribute))
                                continue;

                            ref_obj.goddessIcon = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(info_value_tokens[j]);
	                    }

                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessData , field：goddessIcon , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 3:
                    try
                    {
		                // Same flow as the icon column: the raw text is kept unless a
		                // LanguageCheckAttribute is found.
		                ref_obj.goddesssPic = info_value_tokens[j];

                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                            continue;

                        Attribute[] attributeArray = Attribute.GetCustomAttributes(iFieldInfos[j]);

                        foreach (Attribute attri in attributeArray)
                        {
                            if(info_value_tokens[j].ToUpper().Equals("NULL") || info_value_tokens[j].ToUpper().Equals("-1"))
                                continue;

                            Type attriType = attri.GetType();

                            if (attriType != typeof(LanguageCheckAttribute))
                                continue;

                            ref_obj.goddesssPic = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(info_value_tokens[j]);
	                    }

                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessData , field：goddesssPic , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 4:
                    try
                    {
		                ref_obj.unlockgoddessLv = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessData , field：unlockgoddessLv , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 5:
                    try
                    {
		                ref_obj.unlockPlayerLv = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessData , field：unlockPlayerLv , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 6:
                    try
                    {
						// The stage cell is ignored, and unlockStage stays null after loading.
						ref_obj.unlockStage = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessData , field：unlockStage , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 7:
                    try
                    {
		                // This column still reads index 7 even though index 6 stores nothing from
		                // its cell, so the column order in the table must stay fixed.
		                ref_obj.unlockOwnRoles = int.Parse(info_value_tokens[j]);
                    }
                    catch(Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessData , field：unlockOwnRoles , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 8:
                    try
                    {
						// Columns 8 to 11 each set their buff reference to null without reading
						// the cell, so GetGoddessBuff finds no buffs from loaded data alone.
						ref_obj.goddessBuff1ID = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessData , field：goddessBuff1ID , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 9:
                    try
                    {
						ref_obj.goddessBuff2ID = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessData , field：goddessBuff2ID , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 10:
                    try
                    {
						ref_obj.goddessBuff3ID = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessData , field：goddessBuff3ID , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                case 11:
                    try
                    {
						ref_obj.goddessBuff4ID = null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("excel：GoddessData , field：goddessBuff4ID , value = {0} , Error：{1}", info_value_tokens[j].ToString(), e.ToString());
                    }
                    break;
                default:
                    // Logged once for each token beyond index 11.
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }

    }

    /// <summary>
    /// Returns the non-null buff references in slot order 1 to 4 and skips gaps: with buff 1 and
    /// buff 3 set, the list holds those two in that order. The result is the shared _tmp list
    /// rather than a copy, so a caller that keeps it should copy it before calling again.
    /// </summary>
    public List<GoddessBufferData> GetGoddessBuff()
    {
        _tmp.Clear();
        if (goddessBuff1ID != null)
        {
            _tmp.Add(goddessBuff1ID);
        }
        if (goddessBuff2ID != null)
        {
            _tmp.Add(goddessBuff2ID);
        }
        if (goddessBuff3ID != null)
        {
            _tmp.Add(goddessBuff3ID);
        }
        if (goddessBuff4ID != null)
        {
            _tmp.Add(goddessBuff4ID);
        }

        return _tmp;
    }
}
