/*
 * Builds crafting recipe records from a delimited text table and exposes each recipe's inputs and
 * output as ComposeProgram entries. InstantiateObjBySwitchCaseEnumAll takes the first line as the
 * header and gives each later line to SetField. SetField fills the fields by column position, not
 * by header name. GetLzt_ResourceObj and ResultSetting wrap the material and output references
 * together with their amounts. Each builds its result once and keeps it in a private field, so
 * every later call returns that same instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// One recipe row: three input slots, each holding an item or an equipment reference plus an
/// amount, and one output whose kind (item or equipment) depends on type.
/// </summary>
public class ComposeData
{
    public int composeID;
    //type
    public int type;
    //materialID1
    public ItemData materialID1;
    //equipID1
    public EquipData equipID1;
    //materialAmount1
    public int materialAmount1;
    //materialID2
    public ItemData materialID2;
    //equipID2
    public EquipData equipID2;
    //materialAmount2
    public int materialAmount2;
    //materialID3
    public ItemData materialID3;
    //equipID3
    public EquipData equipID3;
    //materialAmount3
    public int materialAmount3;
    //outputTargetItem
    public ItemData outputTargetItem;
    //outputTargetEquip
    public EquipData outputTargetEquip;
    //outputTargetAmount
    public int outputTargetAmount;
    
    /// <summary>
    /// Stays null until GetLzt_ResourceObj first runs. After that it holds one entry for each input
    /// slot that had a reference, in slot order.
    /// </summary>
    private List<ComposeProgram> m_lzt_ResourceObj;
    /// <summary>這必須轉成ComposeProgram，為了讓UI那邊更好處理</summary>
    private ComposeProgram m_result;

    #region 特殊實作
    /// <summary>特殊造型的方式，解析和建立資料</summary>
    public static ComposeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<ComposeData> list = new List<ComposeData>();
        // The first entry is the header. If the text yields no lines, indexing it throws before
        // any row is built.
        string[] strAry_line = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        // Split with a char array treats every character of the configured splitter as a separator
        // and keeps empty tokens, so column counts follow the raw separators exactly.
        string[] fieldNames = strAry_line[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // The header is split a second time for the field lookup. The resulting FieldInfo array is
        // passed on to SetField unchanged.
        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(ComposeData), strAry_line[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        // Starting at 1 skips the header. A text that holds only a header returns an empty array.
        for (int i=1; i<strAry_line.Length; i++)
        {
            // Each line gets a new object, so a column that is missing or fails to parse leaves
            // that field at its default (0 or null).
            ComposeData tempObj = new ComposeData();
            SetField(ref tempObj, fieldNames, fieldInfos, strAry_line[i]);
            list.Add(tempObj);
        }
        return list.ToArray();
    }

    /// <summary>給一行字串做解析後，設置成此類別的單一物件</summary>
    private static void SetField(ref ComposeData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Tokens map to fields by position: token 0 is composeID, token 1 is type, and so on up to
        // token 13, outputTargetAmount.
        string[] tempAry = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // The loop runs only over the tokens present. A row with fewer than 14 tokens leaves the
        // remaining fields untouched and logs nothing.
        for (int i = 0; i < tempAry.Length; i++)
        {
            switch (i)
            {
                case 0: //composeID
                    {
                        // An empty, non-numeric or out-of-range token makes int.Parse throw. The
                        // catch logs it and leaves composeID at 0, and the later columns still
                        // parse.
                        try { ref_obj.composeID = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：ComposeData , field：composeID , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 1: //type
                    {
                        try { ref_obj.type = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：ComposeData , field：type , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 2: //materialID1
                    {
                        try { ref_obj.materialID1 = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：ComposeData , field：materialID1 , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 3: //equipID1
                    {
                        try { ref_obj.equipID1 = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：ComposeData , field：equipID1 , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 4: //materialAmount1
                    {
                        // The three amount columns sit at indices 4, 7 and 10, right after each
                        // slot's item and equipment columns.
                        try { ref_obj.materialAmount1 = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：ComposeData , field：materialAmount1 , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 5: //materialID2
                    {
                        try { ref_obj.materialID2 = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：ComposeData , field：materialID2 , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 6: //equipID2
                    {
                        try { ref_obj.equipID2 = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：ComposeData , field：equipID2 , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 7: //materialAmount2
                    {
                        try { ref_obj.materialAmount2 = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：ComposeData , field：materialAmount2 , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 8: //materialID3
                    {
                        try { ref_obj.materialID3 = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：ComposeData , field：materialID3 , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 9: //equipID3
                    {
                        try { ref_obj.equipID3 = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：ComposeData , field：equipID3 , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 10: //materialAmount3
                    {
                        try { ref_obj.materialAmount3 = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：ComposeData , field：materialAmount3 , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 11: //outputTargetItem
                    {
                        try { ref_obj.outputTargetItem = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：ComposeData , field：outputTargetItem , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 12: //outputTargetEquip
                    {
                        try { ref_obj.outputTargetEquip = null; }
                        catch (Exception error) { Debug.LogErrorFormat("excel：ComposeData , field：outputTargetEquip , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                case 13: //outputTargetAmount
                    {
                        try { ref_obj.outputTargetAmount = int.Parse(tempAry[i]); }//一般欄位參考賦值
                        catch (Exception error) { Debug.LogErrorFormat("excel：ComposeData , field：outputTargetAmount , value = {0} , Error：{1}", tempAry[i].ToString(), error.ToString()); }
                    }
                    break;
                default:
                    {
                        // Each token past index 13 logs one mismatch. For example, a trailing
                        // separator on a 14-column row makes a 15th empty token and one log line.
                        Debug.LogError("資料數量與欄位數量不符");
                        // continue moves straight to the next token. Nothing follows the switch,
                        // so this acts the same as break.
                        continue;
                    }
            }
        }
    }
    #endregion 特殊實作

    /// <summary>回傳這個合成需要的所有物件</summary>
    public List<ComposeProgram> GetLzt_ResourceObj()
    {
        // The list is built only on the first call. Later changes to the material fields are not
        // seen, and all callers share the returned list, so any change they make to it changes the
        // cached copy.
        if (m_lzt_ResourceObj == null)
        {
            //不用每次都重detail
            m_lzt_ResourceObj = new List<ComposeProgram>(6);

            // Each slot adds at most one entry, and the item reference takes priority over the
            // equipment one. A slot with neither is skipped, so the list holds zero to three
            // entries in slot order. Example: materialID1 null, equipID1 set, materialID2 set
            // gives [equipID1 × materialAmount1, materialID2 × materialAmount2].
            if (IsExistTargetRef(materialID1))
            {
                m_lzt_ResourceObj.Add(Create(materialID1, materialAmount1));
            }
            else if (IsExistTargetRef(equipID1))
            {
                m_lzt_ResourceObj.Add(Create(equipID1, materialAmount1));
            }

            if (IsExistTargetRef(materialID2))
            {
                m_lzt_ResourceObj.Add(Create(materialID2, materialAmount2));
            }
            else if (IsExistTargetRef(equipID2))
            {
                m_lzt_ResourceObj.Add(Create(equipID2, materialAmount2));
            }

            // The third slot follows the same rule: item first, then equipment, otherwise nothing.
            if (IsExistTargetRef(materialID3))
            {
                m_lzt_ResourceObj.Add(Create(materialID3, materialAmount3));
            }
            else if (IsExistTargetRef(equipID3))
            {
                m_lzt_ResourceObj.Add(Create(equipID3, materialAmount3));
            }
        }
        return m_lzt_ResourceObj;
    }

    /// <summary>
    /// This is only a null check. A reference whose amount is 0 still counts as present and is
    /// added.
    /// </summary>
    private bool IsExistTargetRef(object iSetting)
    {
        return iSetting != null;
    }

    /// <summary>
    /// Setting is typed as object, so one wrapper type can carry either ItemData or EquipData. The
    /// count is stored as given, with no range check.
    /// </summary>
    private ComposeProgram Create(object iSetting, int iRequestCount)
    {
        ComposeProgram tempOne = new ComposeProgram();
        tempOne.Setting = iSetting;
        tempOne.Count = iRequestCount;
        return tempOne;
    }

    public bool IsComposeEquip()
    {
        // eComposeType.Equip (3) marks a recipe whose output is equipment; every other value is
        // treated as an item output.
        return type == (int)eComposeType.Equip;
    }

    /// <summary>
    /// The recipe output, computed on the first read and cached. The type and output fields must
    /// hold their final values before this is first read.
    /// </summary>
    public ComposeProgram ResultSetting
    {
        get
        {
            if (m_result == null)
            {
                // Example: when IsComposeEquip is true and outputTargetAmount is 2, the result is
                // outputTargetEquip × 2; otherwise it is outputTargetItem × 2. The chosen
                // reference is wrapped even when it is null.
                if (IsComposeEquip())
                {
                    m_result = Create(outputTargetEquip, outputTargetAmount);
                }
                else
                {
                    m_result = Create(outputTargetItem, outputTargetAmount);
                }
            }
            return m_result;
        }
    }
}
