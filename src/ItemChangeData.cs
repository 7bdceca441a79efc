////     Generate From(不要更動到此註解otherwise can't re-generate by *.exe) :ItemChange.xlsx
////     BUILDTIME：2019/08/05 10:10:19
//-------------------------------------------------------------

using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


/// <summary>
/// Row model for the item change table: four int columns, with one instance built per data line and
/// each column read with int.Parse by its position.
/// </summary>
public class ItemChangeData
{ 
    public Int32 fromItemID = default(Int32);//(int)
    public Int32 chgToObjID = default(Int32);//(int)
    public Int32 minAmount = default(Int32);//(int)
    public Int32 maxAmount = default(Int32);//(int)
	
    // Default ctor.
    public ItemChangeData()
    {
    }

    // This initializes this instance by excel data.
    public static ItemChangeData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    { 
        List<ItemChangeData> _list = new List<ItemChangeData>();
        // The first line must be the header, so the text has to yield at least one line, or the
        // index read throws.
        string[] _lineTexts = (SettingsTextParser.ParseToLines(iAllDataText)).ToArray();
        string[] _fieldNames = (_lineTexts[0]).Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray());
        // The FieldInfo array is passed to SetField but not read there, because no column in this
        // table is a string.
        FieldInfo[] _settingFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(ItemChangeData),(_lineTexts[0]).Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray()));
        // Starting at 1 skips the header, so text with only a header returns an empty array.
        for (int i = 1; i < _lineTexts.Length; i++)
        { 
            ItemChangeData _tmp_setting = new ItemChangeData();
            SetField(ref _tmp_setting, _fieldNames, _settingFieldInfos, _lineTexts[i]);
            _list.Add(_tmp_setting);
        }
        return _list.ToArray();
    }
	
    // This method sets up a field dependant upon the field name.
    private static void SetField(ref ItemChangeData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        // Each character of the splitter string separates tokens; an empty token between two
        // separators fails int.Parse and is logged.
        string[] _fieldTokenStrs = iTokenStrOneLine.Split((RPS_ProjectSettings.settingsSplitterOfFieldSymbol).ToCharArray());
        for (int i = 0; i < _fieldTokenStrs.Length; i++)
        {
            // Columns map by position: 0 fromItemID, 1 chgToObjID, 2 minAmount, 3 maxAmount.
            switch (i)
            {
                // Set field 原物品ID
                case 0:
                    try
                    {
                        ref_obj.fromItemID = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：ItemChangeData , field：fromItemID , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 欲轉換目標ID
                case 1:
                    try
                    {
                        ref_obj.chgToObjID = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：ItemChangeData , field：chgToObjID , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 最低數量
                case 2:
                    try
                    {
                        // minAmount and maxAmount are read independently, and nothing here checks
                        // that the minimum is at most the maximum, so a row with 5 and 2 is stored
                        // as is.
                        ref_obj.minAmount = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：ItemChangeData , field：minAmount , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // Set field 最高數量
                case 3:
                    try
                    {
                        ref_obj.maxAmount = int.Parse(_fieldTokenStrs[i]);//required(dafault value)
                       }
                    catch (Exception ex)
                    {
                        Debug.LogErrorFormat("excel：ItemChangeData , field：maxAmount , value = {0} , Error：{1}", (_fieldTokenStrs[i]).ToString(), (ex).ToString());
                    }
                break;
                // A row with six tokens logs this error twice, for indexes 4 and 5; a row with
                // three leaves maxAmount at 0.
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}
