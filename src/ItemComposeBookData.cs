////     Generate From(不要更動到此註解otherwise can't re-generate by *.exe) :ItemComposeBook.xlsx
////     BUILDTIME：2019/08/05 10:10:19
//-------------------------------------------------------------

using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


/// <summary>
/// Row model for an item composing recipe. SetField fills itemID and the two amounts by column
/// position. The helper methods below report which material slots are set and, for a recipe that
/// uses only one material, return that material and its amount, caching both after the first
/// successful lookup.
/// </summary>
public class ItemComposeBookData
{ 
    /// <summary>
    /// itemID is parsed with int.Parse; a bad token is logged and leaves 0.
    /// </summary>
    public Int32 itemID = default(Int32);//(int)
    /// <summary>
    /// materialID1, materialID2 and outputTargetItem are ItemData references. IsExistComposeItem1
    /// and IsExistComposeItem2 treat a null reference as an unused slot.
    /// </summary>
    public ItemData materialID1 = default(ItemData);//(ItemData)
    public Int32 materialAmount1 = default(Int32);//(int)
    public ItemData materialID2 = default(ItemData);//(ItemData)
    public Int32 materialAmount2 = default(Int32);//(int)
    public ItemData outputTargetItem = default(ItemData);//(ItemData)
	
    // Default ctor.
    public ItemComposeBookData()
    {
    }

    // This initializes this instance by excel data.
    public static ItemComposeBookData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    { 
        List<ItemComposeBookData> _list = new List<ItemComposeBookData>();
        string[] _lineTexts = (SettingsTextParser.ParseToLines(iAllDataText)).ToArray();
        string[] _fieldNames = (_lineTexts[0]).Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray());
        FieldInfo[] _settingFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(ItemComposeBookData),(_lineTexts[0]).Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray()));
        // Index 1 skips the header; one instance is made per remaining line.
        for (int i = 1; i < _lineTexts.Length; i++)
        { 
            ItemComposeBookData _tmp_setting = new ItemComposeBookData();
            SetField(ref _tmp_setting, _fieldNames, _settingFieldInfos, _lineTexts[i]);
            _list.Add(_tmp_setting);
        }
        return _list.ToArray();
    }
	
    // This method sets up a field dependant upon the field name.
    private static void SetField(ref ItemComposeBookData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Each character of the splitter string is a separator, so adjacent separators give empty
        // tokens that fail int.Parse.
        string[] _fieldTokenStrs = iTokenStrOneLine.Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray());
        for (int i = 0; i < _fieldTokenStrs.Length; i++)
        {
            // Columns map by position: 0 itemID, 1 materialID1, 2 materialAmount1, 3 materialID2,
            // 4 materialAmount2, 5 outputTargetItem.
            switch (i)
            {
                // Set field 目標產出物品ID
                case 0:
                    try
                    {
                        ref_obj.itemID = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：ItemComposeBookData , field：itemID , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 所需物品1
                case 1:
                    // C#和Excel的自訂型別[{0}]要對應
                    try
                    {
                        ref_obj.materialID1 = null;
                   }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：ItemComposeBookData , field：materialID1 , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 所需物品1數量
                case 2:
                    try
                    {
                        // For example, "3" stores 3, and "x" is logged and leaves 0, which the
                        // single-item helpers would then return as a valid cached amount.
                        ref_obj.materialAmount1 = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：ItemComposeBookData , field：materialAmount1 , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 所需物品2
                case 3:
                    // C#和Excel的自訂型別[{0}]要對應
                    try
                    {
                        ref_obj.materialID2 = null;
                   }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：ItemComposeBookData , field：materialID2 , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 所需物品2數量
                case 4:
                    try
                    {
                        ref_obj.materialAmount2 = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：ItemComposeBookData , field：materialAmount2 , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 目標產出物品
                case 5:
                    // C#和Excel的自訂型別[{0}]要對應
                    try
                    {
                        ref_obj.outputTargetItem = null;
                   }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：ItemComposeBookData , field：outputTargetItem , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Tokens past index 5 each log this error once.
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }

    // property是非純數據欄位,以下為客製化內容...
    public bool IsExistComposeItem1()
    {
        return materialID1 != null;
    }
	   
    public bool IsExistComposeItem2()
    {
        return materialID2 != null;
    }
	   
    // 是否兩種道具都需要
    public bool IsCoupleComposeItem()
    {
        // Returns true only when both slots are non-null, and false when either or both are null.
        return this.IsExistComposeItem1() && this.IsExistComposeItem2();
    }
    
    // 暫存單一道具的ItemData
    private ItemData m_cache_ItemDataSetting;
    // 暫存單一道具的RequireAmount
    private int m_cache_RequireAmount = -1;

    // GetItemSetting  只有A道具需求, 無B道具需求就回傳 A, 反之亦同
    public ItemData GetSingleItemSetting()
    {
        // A null cache means the value is not yet computed. When both slots are null the chosen
        // value is null as well, so the lookup repeats on each call and keeps returning null.
        if (m_cache_ItemDataSetting == null)
        {
            // For a two-material recipe nothing is cached; the error is logged on each call and
            // null is returned.
            if (!this.IsCoupleComposeItem())
            {
                // Slot 1 wins when present, so with materialID1 null and materialID2 set the
                // result is materialID2. Once cached, later changes to the material fields are not
                // picked up.
                m_cache_ItemDataSetting = this.IsExistComposeItem1() ? this.materialID1 : this.materialID2;
            }
            else
            {
                Debug.LogError("此ItemComposeBookData不是單一道具設定～");
            }
        }
        return m_cache_ItemDataSetting;
    }

    // 需求數量 只有A道具需求, 無B道具需求就回傳 A, 反之亦同
    public int GetSingleItemRequireAmount()
    {
        // -1 marks the value as not yet computed. Any amount of 0 or more stays cached, so an
        // amount of 0 is computed only once.
        if (m_cache_RequireAmount < 0)
        {
            if (!this.IsCoupleComposeItem())
            {
                // This uses the same slot choice as GetSingleItemSetting. With materialID1 null,
                // materialID2 set, and amounts 4 and 3, the result is 3; with neither slot set,
                // materialAmount2 is picked.
                m_cache_RequireAmount = this.IsExistComposeItem1() ? this.materialAmount1 : this.materialAmount2;
            }
            else
            {
                // For a two-material recipe the sentinel -1 is returned, and the error repeats on
                // each call.
                Debug.LogError("此ItemComposeBookData不是單一道具設定～");
            }
        }
        return m_cache_RequireAmount;
    }
}
