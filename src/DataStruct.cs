/*
 * Loads text exported from spreadsheets into arrays of typed records, and adds a small keyed
 * object cache. ParseToLines cuts the text into rows, and row 0 is always a header of field names.
 * Parse looks for a public static InstantiateObjBySwitchCaseEnumAll on the target type and calls
 * it; if there is none, it falls back to assigning fields by reflection in header order. The
 * hand-written loaders pick the field for each cell by its column position, log each bad cell and
 * keep going. String fields marked with LanguageCheckAttribute are passed through LanguageModule
 * conversion, except when the current language is zhtw or the cell reads null or -1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Reflection;
using JsonFx.Json;



/// <summary>
/// One row of the table. Cells 0 to 22 of a row map by position onto the fields below, in
/// declaration order. Rows are built by InstantiateObjBySwitchCaseEnumAll, called directly or found
/// by name through SettingsTextParser.Parse.
/// </summary>
public class YimoPartData
{
    public int partID;                                                          // 異魔關卡難度ID
    public int partGroup;                                                       // 異魔關卡難度群組ID
    /// <summary>
    /// SetField converts this cell through LanguageModule only because of this mark, and only when
    /// the header column at this position resolves to this field.
    /// </summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string partName;                                                     // 關卡名稱
    public RoleMainData boss_ID;                                                // Boss的角色職業
    public int boss_Lv;                                                         // Boss的等級
    public int boss_StarRank;                                                   // Boss的星等
    public EnemyTypeData boss_EnemyType;                                        // Boss的類型
    public int lvPlus;                                                          // Lv等級路數
    public int basePartHp;                                                      // 關卡hp基值
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string partDescription;                                              // 關卡介紹
    public int partUIPosition;                                                  // 關卡UI出現位置
    /// <summary>
    /// The AssetIDCheck mark does not trigger language conversion in SetField, so the raw asset
    /// name from the cell is kept.
    /// </summary>
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string partUIIcon;                                                   // 關卡UI物件進場圖示
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string battleOpenDesc_1;                                             // 戰鬥開場描述_1
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string battleOpenDesc_2;                                             // 戰鬥開場描述_2
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string battleStage;                                                  // 戰鬥場景名稱
    public int battlePath;                                                      // 關卡戰鬥房間進入方式
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string fadeInUIName;                                                 // 關卡戰鬥房間入場顯示圖示
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string battleRoomInCamera;                                           // 關卡戰鬥房間入場攝影機
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string battleCamera;                                                 // 關卡戰鬥房間戰鬥用攝影機
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string bgm;                                                          // BGM名稱
    public string[] partModelName;                                              // 部位抽換模型名稱
    public string[] breakPartModelName;                                         // 破裝部件名稱
    /// <summary>
    /// Stays null on a new object when any listed item fails int.Parse, because the array is
    /// assigned only after every item has parsed.
    /// </summary>
    public int[] needNPCID;                                                     // 需求的NPCID

    /// <summary>
    /// 初始化整個物件
    /// </summary>
    /// <param name="iAllDataText">excel轉換過後的純文字</param>
    /// <returns>整個物件陣列</returns>
    public static YimoPartData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<YimoPartData> l_objList = new List<YimoPartData>();
        // Row 0 must be the header. Empty text gives an empty list, so reading row 0 below throws
        // an IndexOutOfRangeException.
        string[] l_rowDatas = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] l_fieldNames = l_rowDatas[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // The helper returns one FieldInfo per header column. SetField indexes that array by
        // column position when it looks for the LanguageCheck mark, so the header order matters
        // even though the values are assigned by the switch.
        FieldInfo[] l_fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(YimoPartData), l_rowDatas[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        // Starts at 1 to skip the header. A blank row between data rows still becomes an object:
        // its single empty token fails int.Parse for partID, which logs an error and leaves every
        // field at its default.
        for (int i = 1; i < l_rowDatas.Length; i++)
        {
            YimoPartData l_data = new YimoPartData();

            // The row is filled in place on the new object, which is then added even if some cells
            // failed.
            SetField(ref l_data, l_fieldNames, l_fieldInfos, l_rowDatas[i]);

            l_objList.Add(l_data);
        }

        return l_objList.ToArray();
    }

    /// <summary>
    /// Token i always goes to case i, whatever the header says, so the column order in the sheet
    /// must match these cases. A bad token logs the field name and the value and leaves that field
    /// at its default, and the remaining columns are still read. A row with fewer than 23 tokens
    /// leaves the later fields at their defaults without any log.
    /// </summary>
    static void SetField(ref YimoPartData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] l_tokenArray_Data = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (int i = 0; i < l_tokenArray_Data.Length; i++)
        {
            switch (i)
            {
                case 0:
                    // int.Parse rejects blanks and text such as NULL, so such a cell logs an error
                    // and partID stays 0.
                    try{ ref_obj.partID = int.Parse(l_tokenArray_Data[i]); }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：partID , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 1:
                    try{ ref_obj.partGroup = int.Parse(l_tokenArray_Data[i]); }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：partGroup , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 2:
                    try 
                    { 
                        // The raw text is stored first, so the field keeps it when conversion is
                        // skipped or throws.
                        ref_obj.partName = l_tokenArray_Data[i];
                        // zhtw 不需要額外檢查，一律採用你原始的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) { break; }
                        
                        FieldInfo l_info = iFieldInfos[i];
                        // Conversion needs an attribute whose exact type is
                        // LanguageCheckAttribute. A subclass would not match.
                        foreach (Attribute attr in Attribute.GetCustomAttributes(l_info))
                        {
                            // 若為 "null"，就永遠不做轉換
                            if (l_tokenArray_Data[i].ToUpper().Equals("NULL") || l_tokenArray_Data[i].ToUpper().Equals("-1")) { continue; }
  
                            if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.partName = LanguageModule.Ins.ConvertToTargetLanguage(l_tokenArray_Data[i]);
                            }
                        }
                    }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：partName , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 3:
                    try
                    {
                        ref_obj.boss_ID = null;
                    }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：boss_ID , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 4:
                    try{ ref_obj.boss_Lv = int.Parse(l_tokenArray_Data[i]); }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：boss_Lv , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 5:
                    try{ ref_obj.boss_StarRank = int.Parse(l_tokenArray_Data[i]); }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：boss_StarRank , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 6:
                    try
                    {
                        ref_obj.boss_EnemyType = null;
                    }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：boss_EnemyType , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 7:
                    try{ ref_obj.lvPlus = int.Parse(l_tokenArray_Data[i]); }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：lvPlus , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 8:
                    try{ ref_obj.basePartHp = int.Parse(l_tokenArray_Data[i]); }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：basePartHp , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 9:
                    try 
                    { 
                        // Same pattern as partName: the raw text is kept for zhtw, null or -1, and
                        // replaced by LanguageModule's result otherwise.
                        ref_obj.partDescription = l_tokenArray_Data[i];
                        // zhtw 不需要額外檢查，一律採用你原始的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) { break; }
                        
                        FieldInfo l_info = iFieldInfos[i];
                        foreach (Attribute attr in Attribute.GetCustomAttributes(l_info))
                        {
                            // 若為 "null"，就永遠不做轉換
                            if (l_tokenArray_Data[i].ToUpper().Equals("NULL") || l_tokenArray_Data[i].ToUpper().Equals("-1")) { continue; }
  
                            if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.partDescription = LanguageModule.Ins.ConvertToTargetLanguage(l_tokenArray_Data[i]);
                            }
                        }
                    }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：partDescription , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 10:
                    try{ ref_obj.partUIPosition = int.Parse(l_tokenArray_Data[i]); }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：partUIPosition , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 11:
                    try 
                    { 
                        // partUIIcon carries AssetIDCheck rather than LanguageCheck. When header
                        // column 11 resolves to it, the loop finds nothing to convert and the raw
                        // name stays. The same holds for battleStage, fadeInUIName, both cameras
                        // and bgm below.
                        ref_obj.partUIIcon = l_tokenArray_Data[i];
                        // zhtw 不需要額外檢查，一律採用你原始的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) { break; }
                        
                        FieldInfo l_info = iFieldInfos[i];
                        foreach (Attribute attr in Attribute.GetCustomAttributes(l_info))
                        {
                            // 若為 "null"，就永遠不做轉換
                            if (l_tokenArray_Data[i].ToUpper().Equals("NULL") || l_tokenArray_Data[i].ToUpper().Equals("-1")) { continue; }
  
                            if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.partUIIcon = LanguageModule.Ins.ConvertToTargetLanguage(l_tokenArray_Data[i]);
                            }
                        }
                    }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：partUIIcon , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 12:
                    try 
                    { 
                        // battleOpenDesc_1 carries LanguageCheck, so outside zhtw the cell text is
                        // converted like partName.
                        ref_obj.battleOpenDesc_1 = l_tokenArray_Data[i];
                        // zhtw 不需要額外檢查，一律採用你原始的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) { break; }
                        
                        FieldInfo l_info = iFieldInfos[i];
                        foreach (Attribute attr in Attribute.GetCustomAttributes(l_info))
                        {
                            // 若為 "null"，就永遠不做轉換
                            if (l_tokenArray_Data[i].ToUpper().Equals("NULL") || l_tokenArray_Data[i].ToUpper().Equals("-1")) { continue; }
  
                            if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.battleOpenDesc_1 = LanguageModule.Ins.ConvertToTargetLanguage(l_tokenArray_Data[i]);
                            }
                        }
                    }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：battleOpenDesc_1 , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 13:
                    try 
                    { 
                        ref_obj.battleOpenDesc_2 = l_tokenArray_Data[i];
                        // zhtw 不需要額外檢查，一律採用你原始的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) { break; }
                        
                        FieldInfo l_info = iFieldInfos[i];
                        foreach (Attribute attr in Attribute.GetCustomAttributes(l_info))
                        {
                            // 若為 "null"，就永遠不做轉換
                            if (l_tokenArray_Data[i].ToUpper().Equals("NULL") || l_tokenArray_Data[i].ToUpper().Equals("-1")) { continue; }
  
                            if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.battleOpenDesc_2 = LanguageModule.Ins.ConvertToTargetLanguage(l_tokenArray_Data[i]);
                            }
                        }
                    }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：battleOpenDesc_2 , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 14:
                    try 
                    { 
                        ref_obj.battleStage = l_tokenArray_Data[i];
                        // zhtw 不需要額外檢查，一律採用你原始的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) { break; }
                        
                        FieldInfo l_info = iFieldInfos[i];
                        foreach (Attribute attr in Attribute.GetCustomAttributes(l_info))
                        {
                            // 若為 "null"，就永遠不做轉換
                            if (l_tokenArray_Data[i].ToUpper().Equals("NULL") || l_tokenArray_Data[i].ToUpper().Equals("-1")) { continue; }
  
                            if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.battleStage = LanguageModule.Ins.ConvertToTargetLanguage(l_tokenArray_Data[i]);
                            }
                        }
                    }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：battleStage , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 15:
                    try{ ref_obj.battlePath = int.Parse(l_tokenArray_Data[i]); }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：battlePath , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 16:
                    try 
                    { 
                        ref_obj.fadeInUIName = l_tokenArray_Data[i];
                        // zhtw 不需要額外檢查，一律採用你原始的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) { break; }
                        
                        FieldInfo l_info = iFieldInfos[i];
                        foreach (Attribute attr in Attribute.GetCustomAttributes(l_info))
                        {
                            // 若為 "null"，就永遠不做轉換
                            if (l_tokenArray_Data[i].ToUpper().Equals("NULL") || l_tokenArray_Data[i].ToUpper().Equals("-1")) { continue; }
  
                            if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.fadeInUIName = LanguageModule.Ins.ConvertToTargetLanguage(l_tokenArray_Data[i]);
                            }
                        }
                    }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：fadeInUIName , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 17:
                    try 
                    { 
                        ref_obj.battleRoomInCamera = l_tokenArray_Data[i];
                        // zhtw 不需要額外檢查，一律採用你原始的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) { break; }
                        
                        FieldInfo l_info = iFieldInfos[i];
                        foreach (Attribute attr in Attribute.GetCustomAttributes(l_info))
                        {
                            // 若為 "null"，就永遠不做轉換
                            if (l_tokenArray_Data[i].ToUpper().Equals("NULL") || l_tokenArray_Data[i].ToUpper().Equals("-1")) { continue; }
  
                            if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.battleRoomInCamera = LanguageModule.Ins.ConvertToTargetLanguage(l_tokenArray_Data[i]);
                            }
                        }
                    }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：battleRoomInCamera , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 18:
                    try 
                    { 
                        ref_obj.battleCamera = l_tokenArray_Data[i];
                        // zhtw 不需要額外檢查，一律採用你原始的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) { break; }
                        
                        FieldInfo l_info = iFieldInfos[i];
                        foreach (Attribute attr in Attribute.GetCustomAttributes(l_info))
                        {
                            // 若為 "null"，就永遠不做轉換
                            if (l_tokenArray_Data[i].ToUpper().Equals("NULL") || l_tokenArray_Data[i].ToUpper().Equals("-1")) { continue; }
  
                            if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.battleCamera = LanguageModule.Ins.ConvertToTargetLanguage(l_tokenArray_Data[i]);
                            }
                        }
                    }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：battleCamera , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 19:
                    try 
                    { 
                        ref_obj.bgm = l_tokenArray_Data[i];
                        // zhtw 不需要額外檢查，一律採用你原始的字串
                        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) { break; }
                        
                        FieldInfo l_info = iFieldInfos[i];
                        foreach (Attribute attr in Attribute.GetCustomAttributes(l_info))
                        {
                            // 若為 "null"，就永遠不做轉換
                            if (l_tokenArray_Data[i].ToUpper().Equals("NULL") || l_tokenArray_Data[i].ToUpper().Equals("-1")) { continue; }
  
                            if (attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.bgm = LanguageModule.Ins.ConvertToTargetLanguage(l_tokenArray_Data[i]);
                            }
                        }
                    }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：bgm , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 20:
                    // The cell is split again, this time on the array splitter rather than the
                    // field splitter. Three items joined by that splitter give a three-element
                    // array, and an empty cell gives one empty string.
                    try{ string[] l_tokenArray_data = l_tokenArray_Data[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
						string[] l_tmpArray = new string[l_tokenArray_data.Length];
						for (int l_tokenArrayIndex = 0; l_tokenArrayIndex < l_tokenArray_data.Length; l_tokenArrayIndex++){ l_tmpArray[l_tokenArrayIndex] = l_tokenArray_data[l_tokenArrayIndex]; }
						// The copy lands in a new array, so the field never shares storage with
						// the split result.
						ref_obj.partModelName = l_tmpArray; }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：partModelName , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 21:
                    try{ string[] l_tokenArray_data = l_tokenArray_Data[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
						string[] l_tmpArray = new string[l_tokenArray_data.Length];
						for (int l_tokenArrayIndex = 0; l_tokenArrayIndex < l_tokenArray_data.Length; l_tokenArrayIndex++){ l_tmpArray[l_tokenArrayIndex] = l_tokenArray_data[l_tokenArrayIndex]; }
						ref_obj.breakPartModelName = l_tmpArray; }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：breakPartModelName , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                case 22:
                    try{ string[] l_tokenArray_data = l_tokenArray_Data[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
						int[] l_tmpArray = new int[l_tokenArray_data.Length];
						// The first item that fails int.Parse leaves the loop through the catch,
						// which logs the whole cell. needNPCID then keeps its previous value, null
						// for a new object.
						for (int l_tokenArrayIndex = 0; l_tokenArrayIndex < l_tokenArray_data.Length; l_tokenArrayIndex++){ l_tmpArray[l_tokenArrayIndex] = int.Parse(l_tokenArray_data[l_tokenArrayIndex]); }
						ref_obj.needNPCID = l_tmpArray; }
                    catch (Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoPartData , field：needNPCID , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
                    break;
                // Reached once for each token past index 22. For example, a row with 25 tokens
                // logs this message twice.
                default:
                    UnityEngine.Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }
}




/// <summary>
/// Loaded the same way as YimoPartData, with five positional columns and the same logging rules.
/// </summary>
public class YimoRankRewardData
{
	public int yimoRankRewardID;		//主鍵
	public int rewardType;		//獎勵型態
	public int startRanking;		//開始排名
	public int endRanking;		//結束排名
	public OtherRewardData attachReward;		//獎勵道具及數量

	/// <summary>
	/// 初始化整個物件
	/// </summary>
	/// <param name="iAllDataText">excel轉換過後的純文字</param>
	/// <returns>整個物件陣列</returns>
	public static YimoRankRewardData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<YimoRankRewardData> l_objList = new List<YimoRankRewardData>();
		string[] l_rowDatas = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] l_fieldNames = l_rowDatas[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		FieldInfo[] l_fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(YimoRankRewardData), l_rowDatas[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		for (int i = 1; i < l_rowDatas.Length; i++)
		{
			YimoRankRewardData l_data = new YimoRankRewardData();

			SetField(ref l_data, l_fieldNames, l_fieldInfos, l_rowDatas[i]);

			l_objList.Add(l_data);
		}

		return l_objList.ToArray();
	}

	static void SetField(ref YimoRankRewardData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		// Cells map by index: 0 to the ID, 1 to the reward type, 2 to the start rank and 3 to the
		// end rank. A malformed number logs an error and leaves that field at 0.
		string[] l_tokenArray_Data = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < l_tokenArray_Data.Length; i++)
		{
			switch(i)
			{
				case 0:
					try{ ref_obj.yimoRankRewardID = int.Parse(l_tokenArray_Data[i]); }
					catch(Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoRankRewardData , field：yimoRankRewardID , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
					break;
				case 1:
					try{ ref_obj.rewardType = int.Parse(l_tokenArray_Data[i]); }
					catch(Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoRankRewardData , field：rewardType , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
					break;
				case 2:
					try{ ref_obj.startRanking = int.Parse(l_tokenArray_Data[i]); }
					catch(Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoRankRewardData , field：startRanking , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
					break;
				case 3:
					try{ ref_obj.endRanking = int.Parse(l_tokenArray_Data[i]); }
					catch(Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoRankRewardData , field：endRanking , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
					break;
				case 4:
					try
					{
						ref_obj.attachReward = null;
					}
					catch(Exception error){ UnityEngine.Debug.LogErrorFormat("excel：YimoRankRewardData , field：attachReward , value = {0} , Error：{1}", l_tokenArray_Data[i].ToString(), error.ToString()); }
					break;
					// Each token past index 4 logs the mismatch once. A short row logs nothing and
					// leaves the later fields at their defaults.
					default:
					UnityEngine.Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}
}


public class ComposeProgram
{
    public object Setting;
    public int Count;
}


/// <summary>
/// 使用多語系管理，請於屬性前記得加 [LanguageCheck(LanguageCheckAttribute.LanguageType._language)] 
/// 例如  [LanguageCheck(LanguageCheckAttribute.LanguageType._language)] string attack2 ="112233" ;
/// </summary>
public class LanguageCheckAttribute : Attribute
{
    public enum LanguageType
    {
        _language,
    }

    /// <summary>
    /// Stored when the attribute is applied. The loaders here test only the attribute's type, never
    /// this value.
    /// </summary>
    public LanguageType language;

    public LanguageCheckAttribute(LanguageType language)
    {
        this.language = language;
    }
}





/// <summary>
/// String-keyed store over a non-generic Hashtable. Values come back as object and callers cast
/// them. Each key can be added only once, so replacing a value takes Remove followed by Cache.
/// </summary>
public class ObjectCache
{
    private Hashtable cacheContainer = new Hashtable();
    
    public ObjectCache()
    {
    }

    /// <summary>
    /// Throws when the key already exists, even if the stored value is null. A null key makes the
    /// Hashtable lookup throw ArgumentNullException.
    /// </summary>
    public void Cache(string iKey, object iObject)
    {
        if (isExist(iKey))
        {
            throw new Exception(string.Format("the key '{0}' is Exist", iKey));
        }

        cacheContainer.Add(iKey, iObject);
    }

    /// <summary>
    /// The Hashtable indexer returns null for a missing key, so this gives the same result as Get
    /// without the extra ContainsKey lookup.
    /// </summary>
    public object GetDirectly(string iKey)
    {
        return cacheContainer[iKey];
    }    
    
    /// <summary>
    /// Returns null both for a missing key and for a key cached with a null value. isExist tells
    /// the two apart.
    /// </summary>
    public object Get(string iKey)
    {
        if (isExist(iKey) == true)
        {
            return cacheContainer[iKey];
        }

        return null;
    }

    public bool isExist(string iKey)
    {
        return cacheContainer.ContainsKey(iKey);
    }

    /// <summary>
    /// Reports whether an entry was removed. A missing key returns false without throwing.
    /// </summary>
    public bool Remove(string iKey)
    {
        if(isExist(iKey))
        {
            cacheContainer.Remove(iKey);
            return true;
        }

        return false;
    }

    public void Clear()
    {
        cacheContainer.Clear();
    }
}



public class RelativeData
{
    /// <summary>
    /// Each instance starts with its own empty table, which callers fill and read directly.
    /// </summary>
    public Hashtable relativeData = new Hashtable();

}



public static class SettingsTextParser
{
    /// <summary>
    /// 將字串解讀為目標物件的陣列方式(會呼叫InstantiateObjBySwitchCaseEnumAll，若無則使用反射呼叫)
    /// </summary>
    /// <typeparam name="T">要轉換的目標物件</typeparam>
    /// <param name="text">Excel轉換後的純文字</param>
    /// <returns></returns>
    public static T[] Parse<T>(string text) where T : class, new()
    {
        // Each element is cast to T while ToArray runs, so a loader that returns objects of
        // another type throws InvalidCastException there.
        return Parse(typeof(T), text)
            .Select(x => (T)x)
            .ToArray();
    }

    /// <summary>
    /// 解析為行物件
    /// </summary>
    /// <param name="iAllDataText"></param>
    /// <returns></returns>
    public static List<string> ParseToLines(this string iAllDataText)
    {
        // The text is split on every character of the end-of-line symbol. Then any CR or LF left
        // inside a row is stripped, so it cannot end up in the last field's token.
        string[] l_rowDatas = iAllDataText.Split(RPS_ProjectSettings.settingsEndOfLineSymbol.ToCharArray());
        for (int rowDataIndex = 0; rowDataIndex < l_rowDatas.Length; rowDataIndex++)
        {
            l_rowDatas[rowDataIndex] = l_rowDatas[rowDataIndex].Replace("\n", string.Empty);
            l_rowDatas[rowDataIndex] = l_rowDatas[rowDataIndex].Replace("\r", string.Empty);
            l_rowDatas[rowDataIndex] = l_rowDatas[rowDataIndex].Replace("\n\r", string.Empty);
        }
        List<string> resultLines = new List<string>(l_rowDatas);
        // Split always returns at least one element, so Count - 1 is a valid index. Only one
        // trailing blank line is dropped, such as the one left when the text ends with the
        // end-of-line symbol. Blank lines elsewhere stay and become rows.
        if (resultLines[resultLines.Count - 1].Trim() == string.Empty)
        {
            resultLines.RemoveAt(resultLines.Count - 1);
        }

        return resultLines;
    }

    /// <summary>
    /// [required]
    /// For the user can use "string.Parse(type, iAllDataText)"
    /// and then you can just don't care about the exception form ChangeType
    /// </summary>
    /// <param name="iClassType"></param>
    /// <param name="iAllDataText"></param>
    /// <returns></returns>
    public static object[] Parse(Type iClassType, string iAllDataText)
    {
        object[] l_result = null;
        // Matches a public static method by this exact name, including public static ones
        // inherited from base types. An overloaded name makes GetMethod throw
        // AmbiguousMatchException.
        MethodInfo instantiateInfo = iClassType
            .GetMethod("InstantiateObjBySwitchCaseEnumAll", BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Static);

        if (instantiateInfo != null)
        {
            object[] param = new object[] { iAllDataText };
            // The method must take a single string. Arrays of a reference type, such as
            // YimoPartData[], convert to object[] through array covariance and come back
            // unchanged, while any other return type becomes null. Exceptions thrown inside the
            // loader arrive wrapped in TargetInvocationException.
            l_result = instantiateInfo.Invoke(null, param) as object[];
        }
        else
        {
            // Reflection Process
            l_result = ParseByReflection(iClassType, iAllDataText);
        }

        return l_result;
    }

    static void CheckAssetIsExist(Type iClassType, string iAllDataText, object[] iObjectArray)
    {
    }

    /// <summary>
    /// Each row gets a new instance from Activator.CreateInstance, so the type needs a public
    /// parameterless constructor. Values are then assigned by column position, using the FieldInfo
    /// the helper matched to that header column.
    /// </summary>
    private static object[] ParseByReflection(Type iClassType, string iAllDataText)
    {
        string[] l_rowDatas = ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = l_rowDatas[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        var fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(iClassType, fieldNames);

        ArrayList objList = new ArrayList();
        for (int rowIndex = 1; rowIndex < l_rowDatas.Length; rowIndex++)
        {
            object l_instance = Activator.CreateInstance(iClassType);

            // Data values here are split on the literal '|' character, while the header above uses
            // the configured field splitter.
            var fieldValues = l_rowDatas[rowIndex].Split('|');
            for (int fieldCount = 0; fieldCount < fieldValues.Length; fieldCount++)
            {
                string value = fieldValues[fieldCount];
                
                // 若為 "null"，就永遠不做轉換
                if (value.ToUpper().Equals("NULL"))                    { continue; }
                
                // Language conversion runs only when the LanguageModule singleton already exists.
                // Otherwise the raw text goes straight to type conversion.
                if (!Singleton<LanguageModule>.isSingletonExist()) {  }
                else
                {
                    FieldInfo l_info = fieldInfos[fieldCount];
                    foreach (Attribute attr in Attribute.GetCustomAttributes(l_info))
                    {
                        // 若為 "null"，就永遠不做轉換
                        if (value.ToUpper().Equals("NULL") || value.ToUpper().Equals("-1")) { continue; }
  
                        if (attr.GetType() == typeof(LanguageCheckAttribute))
                        {
                            // value is reassigned, so the converted text is what gets turned into
                            // the field's type.
                            value = LanguageModule.Ins.ConvertToTargetLanguage(value);
                        }
                    }
                }
                
                // A scalar conversion failure rethrows from the helper and ends the whole parse,
                // so no partial array is returned.
                fieldInfos[fieldCount].SetValue(l_instance, ChangeStringToObjTypeByFieldInfo(iClassType, value, fieldInfos[fieldCount]));
            }

            objList.Add(l_instance);
        }

        return objList.ToArray();
    }

    /// <summary>
    /// For an array field, the cell is split on the array splitter and each piece is converted to
    /// the element type. A bad piece is logged and left at the element default, so int items 1, x,
    /// 3 give {1, 0, 3}. A scalar field is converted once, and a failure is logged and then
    /// rethrown.
    /// </summary>
    private static object ChangeStringToObjTypeByFieldInfo(Type iClassType, string iStringValue, FieldInfo iFieldInfo)
    {
        object result = null;

        if (iFieldInfo.FieldType.IsArray)
        {
            string[] valueArrayStr = iStringValue.Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());

            Type valueArrayType = iFieldInfo.FieldType.GetElementType();

            Array valueArrayObj = Array.CreateInstance(valueArrayType, valueArrayStr.Length);

            for (int arrayIndex = 0; arrayIndex < valueArrayStr.Length; arrayIndex++)
            {
                try
                {
                    // Convert.ChangeType handles primitives and string, and reads numbers with the
                    // current culture. Element types such as enums or other classes throw here and
                    // are logged item by item.
                    valueArrayObj.SetValue(Convert.ChangeType(valueArrayStr[arrayIndex], valueArrayType), arrayIndex);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    Debug.LogError(String.Format("Excel：「{0}」的欄位「{1}」，有一筆資料欄位填寫為「{2}」,而發生錯誤", iClassType.ToString(), iFieldInfo.Name, iStringValue));
                }
            }

            result = valueArrayObj;
        }
        else
        {
            try
            {
                // An empty cell for a numeric field throws FormatException here, which is logged
                // and then rethrown.
                result = System.Convert.ChangeType(iStringValue, iFieldInfo.FieldType);
            }
            catch (Exception e)
            {
                Debug.LogError(String.Format("Excel：「{0}」的欄位「{1}」，有一筆資料欄位填寫為「{2}」,而發生錯誤", iClassType.ToString(), iFieldInfo.Name, iStringValue));
                Debug.LogError(e.ToString());
                // The bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }

        }

        return result;
    }
}
