/*
 * Holds one row of the role quality material table, made up of an ID and up to three item/count
 * pairs. Parsing uses the same header-then-rows scheme: cells map to fields by position, and
 * errors are logged per cell. GetAry_MaterialItem turns the pairs into a compact array of
 * MaterialItem entries. It builds that array on its first call and returns the cached array on
 * every later call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Reflection;

/// <summary>
/// 角色資格突破素材資訊
/// </summary>
public class RoleQualityMaterialData
{
    #region 資料欄位
    /// <summary>
    /// ID
    /// </summary>
    public int ID;

    /// <summary>
    /// 素材ID1
    /// </summary>
    public ItemData item1;

    /// <summary>
    /// 素材數量1
    /// </summary>
    public int count1;

    /// <summary>
    /// 素材ID2
    /// </summary>
    public ItemData item2;

    /// <summary>
    /// 素材數量2
    /// </summary>
    public int count2;

    /// <summary>
    /// 素材ID3
    /// </summary>
    public ItemData item3;

    /// <summary>
    /// 素材數量3
    /// </summary>
    public int count3;
    #endregion

    #region 實作

    /// <summary>
    /// Pairs a material with its required amount; CreateMaterialItem is what builds these.
    /// </summary>
    public class MaterialItem
    {
        public ItemData Material;
        public int ReqAmount;
    }

    /// <summary>
    /// Null until GetAry_MaterialItem first runs. After that it holds one array instance, which
    /// every caller shares.
    /// </summary>
    private MaterialItem[] m_cache_AryMaterialItem;


    #region 解析程式

    /// <summary>
    /// Needs at least a header line, because rows[0] is read unconditionally. Each later line
    /// becomes one object, in text order, even if some of its cells fail.
    /// </summary>
    public static RoleQualityMaterialData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<RoleQualityMaterialData> temp_List = new List<RoleQualityMaterialData>();
        string[] rows = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = rows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        // 欄位名稱檢查
        FieldInfo[] iAryFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleQualityMaterialData), rows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));


        //從第二行開始是資料，第一行是資料名稱
        for (int i = 1; i < rows.Length; i++)
        {
            RoleQualityMaterialData temp_Obj = new RoleQualityMaterialData();
            SetField(ref temp_Obj, fieldNames, iAryFieldInfo, rows[i]);
            temp_List.Add(temp_Obj);
        }
        return temp_List.ToArray();
    }

    /// <summary>
    /// Cells map to fields by position: 0 is ID, 1 and 2 are the first pair, 3 and 4 the second,
    /// and 5 and 6 the third. A bad integer logs an error and leaves that count at 0. A row with
    /// more than seven cells logs one mismatch per extra cell.
    /// </summary>
    private static void SetField(ref RoleQualityMaterialData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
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
                        ref_obj.ID = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualityMaterialData , field：ID , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 1:                   
                    try
                    {
                        ref_obj.item1 = null;
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualityMaterialData , field：item1 , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 2:
                    try
                    {
                        ref_obj.count1 = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualityMaterialData , field：count1 , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 3:
                    try
                    {
                        ref_obj.item2 = null;
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualityMaterialData , field：item2 , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 4:
                    try
                    {
                        ref_obj.count2 = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualityMaterialData , field：count2 , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 5:
                    try
                    {
                        ref_obj.item3 = null;
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualityMaterialData , field：item3 , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                case 6:
                    try
                    {
                        ref_obj.count3 = int.Parse(temp_ValueInfos[fieldCounter]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：RoleQualityMaterialData , field：count3 , value = {0} , Error：{1}", temp_ValueInfos[fieldCounter], ex.ToString());
                    }
                    break;
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Keeps the pairs in order 1, 2, 3 and includes a pair only when its item is non-null and its
    /// count is positive. For example, item1 set with count1 5, item2 null, and item3 set with
    /// count3 0 gives a single entry. With no qualifying pair the result is an empty array, not
    /// null. Once the array is cached, later edits to the fields are not reflected.
    /// </summary>
    public MaterialItem[] GetAry_MaterialItem()
    {
        if (m_cache_AryMaterialItem == null)
        {
            var tmp_list = new List<MaterialItem>();

            if (IsNotNullSetting(item1) && count1 > 0)
            {
                tmp_list.Add(CreateMaterialItem(item1, count1));
            }

            if (IsNotNullSetting(item2) && count2 > 0)
            {
                tmp_list.Add(CreateMaterialItem(item2, count2));
            }

            if (IsNotNullSetting(item3) && count3 > 0)
            {
                tmp_list.Add(CreateMaterialItem(item3, count3));
            }

            // The array is sized to exactly the number of qualifying entries, so its length equals
            // the count of usable pairs.
            m_cache_AryMaterialItem = new RoleQualityMaterialData.MaterialItem[tmp_list.Count];
            tmp_list.CopyTo(m_cache_AryMaterialItem);
        }
        return m_cache_AryMaterialItem;
    }

    bool IsNotNullSetting(object iObject)
    {
        return !(iObject == null);
    }

    MaterialItem CreateMaterialItem(ItemData iItemData, int iReqAmount)
    {
        var tmp_obj = new MaterialItem();
        tmp_obj.Material = iItemData;
        tmp_obj.ReqAmount = iReqAmount;
        return tmp_obj;
    }
    #endregion
}
