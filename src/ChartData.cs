/*
 * Builds arrays of record objects from delimited settings text for five tables: items, item
 * conversion values, jobs, and two login reward lists. Each class has a static
 * InstantiateObjBySwitchCaseEnumAll that splits the text into lines and treats the first line as a
 * header. It gets FieldInfos for those header names from Utility, then makes one object per later
 * line and hands it to a private SetField. SetField splits that line with the same splitter and
 * fills fields by column position through a switch, so data columns must follow the case order. A
 * bad number logs an error and leaves the field's default. Outside zhtw, text fields whose
 * FieldInfo carries LanguageCheckAttribute are run through LanguageModule.
 */
using UnityEngine;
using RPSUtility;
using JsonFx;
using System.Collections.Generic;
using System;

/// <summary>
/// One row of the item table, filled by column position in the order itemID, name, itemDescription,
/// useType, quality, iconAssetID, uiAssetID, soldPrice. GetStars and GetQuality derive their values
/// from quality and cache them in the two private sbyte fields, whose -1 start value means not yet
/// computed.
/// </summary>
public class ItemData
{
	/// <summary>
	///			ID
	/// </summary>
	public int itemID = 0;

	/// <summary>
	///			名稱
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string name;

	/// <summary>
	///			道具描述
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string itemDescription;

	/// <summary>
	///			Use type.
	/// </summary>
	public sbyte useType = 0;

	/// <summary>
	///			品質 100表示1顆星 21 表示B級
	/// </summary>
	public sbyte quality;

	/// <summary>
	///			道具顯示的圖
	/// </summary>
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string iconAssetID;

	/// <summary>
	///			道具UI圖
	/// </summary>
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string uiAssetID;

	/// <summary>
	///		售出價格
	/// </summary>
	public int soldPrice = 0;

	/// <summary>
	///		cach	１~５
	/// </summary>
	private sbyte m_cach_star = -1;

	/// <summary>
	/// cach iQuality mod 10 = 星級 , iQuality / 10 = 等級　
	/// </summary>
	private sbyte m_cach_quality = -1;
	
	/// <summary>
	/// Needs at least one line, the header, because the first line is read unconditionally. A text
	/// holding only the header returns an empty array. The result has one entry per data line, kept
	/// in file order.
	/// </summary>
	public static ItemData[] InstantiateObjBySwitchCaseEnumAll (string iAllDataText)
	{
		List<ItemData> m_List = new List<ItemData>();
		// The header splits into column names by the same splitter characters that SetField uses
		// on each data line, so header and data columns stay aligned.
		string[] m_Y = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] m_FieldNames = m_Y[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// SetField reads this array by column index, so entry i is expected to describe column i;
		// its attributes decide whether that column's text is translated.
		System.Reflection.FieldInfo[] m_FieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings (typeof( ItemData ), m_Y[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		// Starts at 1 to skip the header. A line still yields an object when all of its columns
		// fail to parse, and that object keeps only its field initializers.
		for (int i = 1; i < m_Y.Length; ++i) {
			ItemData m_Obj = new ItemData();
			SetField (ref m_Obj, m_FieldNames, m_FieldInfos, m_Y [i]);
			m_List.Add (m_Obj);
		}

		return m_List.ToArray();
	}
	
	#region Set Key-Value

	/// <summary>
	/// Walks the tokens of one data line and assigns each by its index, not by header name. With
	/// fewer tokens than cases, the missing fields keep their initial values. Each token past the
	/// last case logs the mismatch message once, so a line with 10 tokens logs it twice. Every case
	/// has its own try/catch, so one bad column never stops the rest of the line.
	/// </summary>
	private static void SetField(ref ItemData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		// Every character in settingsSplitterOfFieldSymbol acts as a separator. Two separators in
		// a row give an empty token, and int.Parse or sbyte.Parse throw on that token, which the
		// case's catch then logs.
		string[] m_Sa = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < m_Sa.Length; ++i) {
			switch (i) {
							case 0:
									try {
											// On a parse failure the catch logs the table, field
											// and raw value, and itemID stays 0.
											ref_obj.itemID = int.Parse (m_Sa [i]);
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：ItemData , field：itemID , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 1:
									try {
											// The raw text is stored before any translation. So
											// when translation is skipped, or throws and is
											// caught, the field still holds the sheet value.
											ref_obj.name = m_Sa [i];
											// For zhtw the sheet text is used as it is, with no
											// lookup.
											if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
							// 不轉換直接回傳
							} else {
												// Translation happens only when this column's
												// FieldInfo carries LanguageCheckAttribute. If
												// iFieldInfos has no entry at this index, the
												// indexer throws; the catch logs it and the raw text
												// stays.
												foreach (System.Attribute _attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i])) {
														// The text "NULL" in any casing, or "-1", is left
														// untranslated. The check sits inside the loop, so
														// it runs once per attribute with the same result
														// each time.
														if (m_Sa [i].ToUpper ().Equals ("NULL") || m_Sa [i].ToUpper ().Equals ("-1")) {
																continue;
														}
							
														if (_attribute.GetType () == typeof(LanguageCheckAttribute)) {
																ref_obj.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage (m_Sa [i]);
														}
												}
										}
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：ItemData , field：name , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 2:
									try {
											// Same path as name: raw text first, then a
											// translation only outside zhtw, for a LanguageCheck
											// column, and only when the text is not a null marker.
											ref_obj.itemDescription = m_Sa [i];
											if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
							// 不轉換直接回傳
							} else {
												foreach (System.Attribute _attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i])) {
														if (m_Sa [i].ToUpper ().Equals ("NULL") || m_Sa [i].ToUpper ().Equals ("-1")) {
																continue;
														}
							
														if (_attribute.GetType () == typeof(LanguageCheckAttribute)) {
																ref_obj.itemDescription = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage (m_Sa [i]);
														}
												}
										}
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：ItemData , field：itemDescription , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 3:
									try {
											// sbyte covers only -128 to 127, so a value such as
											// "200" throws OverflowException. That is logged, and
											// useType stays 0.
											ref_obj.useType = sbyte.Parse (m_Sa [i]);
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：ItemData , field：useType , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
		                            break;
							case 4:
							try {
									// quality has no initializer, so a failed parse leaves it 0.
									// GetStars then gives 1 and GetQuality gives 0 for a
									// non-role-piece item.
									ref_obj.quality = sbyte.Parse (m_Sa [i]);
							} catch (Exception _e) {
									Debug.LogErrorFormat ("excel：ItemData , field：quality , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
							}
									break;
							case 5:
									try {
											// As declared, iconAssetID carries AssetIDCheck, not
											// LanguageCheck. When iFieldInfos[5] is its FieldInfo,
											// the loop finds no match and the raw asset text
											// stays.
											ref_obj.iconAssetID = m_Sa [i];
											if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
							// 不轉換直接回傳
							} else {
												foreach (System.Attribute _attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i])) {
														if (m_Sa [i].ToUpper ().Equals ("NULL") || m_Sa [i].ToUpper ().Equals ("-1")) {
																continue;
														}
							
														if (_attribute.GetType () == typeof(LanguageCheckAttribute)) {
																ref_obj.iconAssetID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage (m_Sa [i]);
														}
												}
										}
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：ItemData , field：iconAssetID , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 6:
									try {
											// Like iconAssetID, uiAssetID is declared only with
											// AssetIDCheck, so it normally keeps the raw sheet
											// text.
											ref_obj.uiAssetID = m_Sa [i];
											if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
							// 不轉換直接回傳
							} else {
												foreach (System.Attribute _attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i])) {
														if (m_Sa [i].ToUpper ().Equals ("NULL") || m_Sa [i].ToUpper ().Equals ("-1")) {
																continue;
														}
							
														if (_attribute.GetType () == typeof(LanguageCheckAttribute)) {
																ref_obj.uiAssetID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage (m_Sa [i]);
														}
												}
										}
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：ItemData , field：uiAssetID , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 7:
									try {
											// A failed parse logs the error, and soldPrice keeps
											// its initializer 0.
											ref_obj.soldPrice = int.Parse(m_Sa [i]);
										} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：ItemData , field：soldPrice , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
				// Reached for each token beyond the eighth column.
				default:
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}

	#endregion Set Key-Value

	/// <summary>
	/// Gets the stars.
	/// </summary>
	/// <returns>The stars.</returns>
	public sbyte GetStars ()
	{
		// Computed once and cached. Example: quality 21 gives 21 % 10 + 1 = 2 and quality 100
		// gives 0 + 1 = 1. The cache is never reset, so changing quality after the first call does
		// not change the result. A negative result is not treated as cached and is recomputed on
		// each call.
		if (m_cach_star < 0) {
			m_cach_star = (sbyte)(quality % 10 + 1);
		}
		
		return m_cach_star;
	}

	/// <summary>
	/// Gets the quality.
	/// </summary>
	/// <returns>The quality.</returns>
	public sbyte GetQuality ()
	{
		if (m_cach_quality < 0) {
			// Role pieces get their grade from RPSUtility.Convert, which is given this item. Every
			// other item takes it from the digits of quality.
			if (IsRolePieces ()) {
				m_cach_quality = (sbyte)(int)RPSUtility.Convert.GeteQualityTypeBy (RPSUtility.Convert.ToQualification(this));
			} else {
				// Drops the last decimal digit but keeps at least one character. Example: 21 gives
				// "2", so 2; 100 gives "10", so 10; a single digit such as 5 is kept whole as 5.
				string _s = quality.ToString();
				m_cach_quality = sbyte.Parse( _s.Substring(0, Mathf.Max(_s.Length - 1, 1)));
			}
		}
			
		return m_cach_quality;
	}

	/// <summary>
	/// Determines whether this instance is diamond.
	/// </summary>
	/// <returns><c>true</c> if this instance is diamond; otherwise, <c>false</c>.</returns>
	public bool IsDiamond ()
	{
		// The diamond is known only by its item ID, RPS_Const.DIAMOND_ID.
		return itemID == RPS_Const.DIAMOND_ID;
	}

	/// <summary>
	/// Determines whether this instance is coin.
	/// </summary>
	/// <returns><c>true</c> if this instance is coin; otherwise, <c>false</c>.</returns>
	public bool IsCoin ()
	{
		// The coin is known only by its item ID, RPS_Const.COINS_ID.
		return itemID == RPS_Const.COINS_ID;
	}

	/// <summary>
	/// Determines whether this instance is selected self type.
	/// </summary>
	/// <returns><c>true</c> if this instance is selected self type; otherwise, <c>false</c>.</returns>
	public bool IsSelectedSelfType ()
	{
		// Compares against a raw useType code; IsCanOpen relies on this check.
		return useType == 10;
	}

	/// <summary>
	/// Determines whether this instance is role pieces.
	/// </summary>
	/// <returns><c>true</c> if this instance is role pieces; otherwise, <c>false</c>.</returns>
	public bool IsRolePieces ()
	{
		return useType == 6;
	}
	/// <summary>
	/// Determines whether this instance is equip pieces.
	/// </summary>
	/// <returns><c>true</c> if this instance is equip pieces; otherwise, <c>false</c>.</returns>
	public bool IsEquipPieces ()
	{
		return useType == 5;
	}

	/// <summary>
	/// 背包顯示是否能開啟
	/// </summary>
	/// <returns><c>true</c> if this instance is can open; otherwise, <c>false</c>.</returns>
	public bool IsCanOpen ()
	{
		// True for useType 2 or 10; the second code is checked through IsSelectedSelfType.
		return useType == 2 || IsSelectedSelfType ();
	}

	/// <summary>
	/// Determines whether this instance is bouns item the specified iItemSetting.
	/// </summary>
	/// <returns><c>true</c> if this instance is bouns item the specified iItemSetting; otherwise, <c>false</c>.</returns>
	/// <param name="iItemSetting">I item setting.</param>
	public bool IsBounsItem (ItemData iItemSetting)
	{
		// A null argument gives false rather than an exception.
		if (iItemSetting == null) {
			return false;
		}
		
		// Matching is by itemID alone, so two distinct ItemData objects with the same ID count as
		// the same bonus item.
		return itemID == iItemSetting.itemID;
	}

	/// <summary>
	///		屬性
	/// </summary>
	public eQualityTypeData eQuality { get { return (eQualityTypeData)GetQuality (); } }
}
/// <summary>
/// One row mapping an item ID to a value, with a third column reserved for toItemID. It loads
/// through the same header-then-rows path as the other tables.
/// </summary>
public class ItemEffectValueData
{
	/// <summary>
	///			ID
	/// </summary>
	public int itemID = 0;

	/// <summary>
	///			X道具能獲得多少Y道具
	/// </summary>
	public int value = 0;
    /// <summary>
    /// Holds an ItemData reference rather than a numeric ID, and loading always leaves it null.
    /// </summary>
    public ItemData toItemID = null;

    /// <summary>
    /// Needs at least the header line. Each data line becomes one object, in order, even when its
    /// parses fail.
    /// </summary>
    public static ItemEffectValueData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<ItemEffectValueData> m_List = new List<ItemEffectValueData>();
        string[] m_Y = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] m_FieldNames = m_Y[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        // The FieldInfos are passed on to SetField for this class as well, but no column in this
        // class is translated.
        System.Reflection.FieldInfo[] m_FieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(ItemEffectValueData), m_Y[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        // Index 0 is the header, so the rows start at 1.
        for (int i = 1; i < m_Y.Length; ++i)
        {
            ItemEffectValueData m_Obj = new ItemEffectValueData();
            SetField(ref m_Obj, m_FieldNames, m_FieldInfos, m_Y[i]);
            m_List.Add(m_Obj);
        }

        return m_List.ToArray();
    }

    #region Set Key-Value

    /// <summary>
    /// Three cases cover columns 0 to 2. Each extra token logs the mismatch message, and missing
    /// tokens leave the 0 or null initializers.
    /// </summary>
    private static void SetField(ref ItemEffectValueData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] m_Sa = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (int i = 0; i < m_Sa.Length; ++i)
        {
            switch (i)
            {
                case 0:
                    try {
                    // A failed int.Parse logs the error and leaves itemID at 0.
                    ref_obj.itemID = int.Parse(m_Sa[i]);
            } catch (Exception _e) {
                Debug.LogErrorFormat ("excel：ItemEffectValueData , field：itemID , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
            }
                    break;
                case 1:
                    try {
                    // The same parse-or-log rule applies, so a bad cell leaves value at 0.
                    ref_obj.value = int.Parse(m_Sa[i]);
            } catch (Exception _e) {
                Debug.LogErrorFormat ("excel：ItemEffectValueData , field：value , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
            }
                    break;
                case 2:
                try {
                    // The third column's text is not read here; toItemID is set to null whatever
                    // the cell holds.
                    ref_obj.toItemID = null;
            } catch (Exception _e) {
                Debug.LogErrorFormat ("excel：ItemEffectValueData , field：toItemID , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
            }
                    break;
                // Logged once per token after the third.
                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }

    #endregion Set Key-Value
}
/// <summary>
/// One job row with ten columns in the order jobID, enumNum, jobName, jobicon, five feature texts
/// and jobFeatureColor. The two integers are parsed, and the strings may be translated depending on
/// their attributes.
/// </summary>
public class JobData
{
	/// <summary>
	///			ID
	/// </summary>
	public int jobID = 0;

	/// <summary>
	///			對應到程式的Enum
	/// </summary>
	public int enumNum = 0;

	/// <summary>
	///			職業名稱Ｅｎｕｍ庫
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string jobName;

	/// <summary>
	///			職業圖示
	/// </summary>
	public string jobicon;

	/// <summary>
	/// The five feature texts sit in columns 4 to 8. Each carries LanguageCheck, so outside zhtw
	/// they are translated unless the cell is "NULL" or "-1".
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string jobFeatureProperty1;

	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string jobFeatureProperty2;

	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string jobFeatureProperty3;

	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string jobFeatureProperty4;

	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string jobFeatureProperty5;

	/// <summary>
	/// Declared without LanguageCheck, so it keeps its raw sheet text when its FieldInfo is the one
	/// at index 9.
	/// </summary>
	public string jobFeatureColor;
	
	/// <summary>
	/// Needs at least the header line. Each data line becomes one JobData, in file order.
	/// </summary>
	public static JobData[] InstantiateObjBySwitchCaseEnumAll (string iAllDataText)
	{
		List<JobData> m_List = new List<JobData>();
		string[] m_Y = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] m_FieldNames = m_Y[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// The returned FieldInfos are indexed by column in SetField, so their attributes decide
		// which columns get translated.
		System.Reflection.FieldInfo[] m_FieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings (typeof( JobData ), m_Y[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		// Skips the header at index 0.
		for (int i = 1; i < m_Y.Length; ++i) {
			JobData m_Obj = new JobData();
			SetField (ref m_Obj, m_FieldNames, m_FieldInfos, m_Y [i]);
			m_List.Add (m_Obj);
		}

		return m_List.ToArray();
	}
	
	#region Set Key-Value

	/// <summary>
	/// Maps columns 0 to 9 by position. Fewer tokens leave the later fields at their defaults, and
	/// each token past the tenth logs the mismatch message.
	/// </summary>
	private static void SetField(ref JobData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		// The line is split with the same splitter characters as the header.
		string[] m_Sa = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < m_Sa.Length; ++i) {
			switch (i) {
							case 0:
									try {
											// A bad number is logged and jobID stays 0.
											ref_obj.jobID = int.Parse (m_Sa [i]);
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：JobData , field：jobID , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 1:
									try {
											// A failed parse logs the error and leaves enumNum at
											// 0.
											ref_obj.enumNum = int.Parse (m_Sa [i]);
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：JobData , field：enumNum , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 2:
									try {
											// Raw text is stored first, then replaced by the
											// translated text only when outside zhtw, the column
											// is LanguageCheck and the cell is not a null marker.
											ref_obj.jobName = m_Sa [i];
											if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
							// 不轉換直接回傳
							} else {
												foreach (System.Attribute _attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i])) {
														if (m_Sa [i].ToUpper ().Equals ("NULL") || m_Sa [i].ToUpper ().Equals ("-1")) {
																continue;
														}
							
														if (_attribute.GetType () == typeof(LanguageCheckAttribute)) {
																ref_obj.jobName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage (m_Sa [i]);
														}
												}
										}
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：JobData , field：jobName , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 3:
									try {
											// jobicon is declared without LanguageCheck, so the
											// attribute loop normally leaves the raw text in
											// place.
											ref_obj.jobicon = m_Sa [i];
											if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
							// 不轉換直接回傳
							} else {
												foreach (System.Attribute _attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i])) {
														if (m_Sa [i].ToUpper ().Equals ("NULL") || m_Sa [i].ToUpper ().Equals ("-1")) {
																continue;
														}
							
														if (_attribute.GetType () == typeof(LanguageCheckAttribute)) {
																ref_obj.jobicon = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage (m_Sa [i]);
														}
												}
										}
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：JobData , field：jobicon , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 4:
									try {
											// Columns 4 to 8 all follow this same
											// store-then-translate path. A translation exception
											// is caught per column and leaves the raw text.
											ref_obj.jobFeatureProperty1 = m_Sa [i];
											if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
							// 不轉換直接回傳
							} else {
												foreach (System.Attribute _attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i])) {
														if (m_Sa [i].ToUpper ().Equals ("NULL") || m_Sa [i].ToUpper ().Equals ("-1")) {
																continue;
														}
							
														if (_attribute.GetType () == typeof(LanguageCheckAttribute)) {
																ref_obj.jobFeatureProperty1 = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage (m_Sa [i]);
														}
												}
										}
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：JobData , field：jobFeatureProperty1 , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 5:
									try {
											ref_obj.jobFeatureProperty2 = m_Sa [i];
											if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
							// 不轉換直接回傳
							} else {
												foreach (System.Attribute _attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i])) {
														if (m_Sa [i].ToUpper ().Equals ("NULL") || m_Sa [i].ToUpper ().Equals ("-1")) {
																continue;
														}
							
														if (_attribute.GetType () == typeof(LanguageCheckAttribute)) {
																ref_obj.jobFeatureProperty2 = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage (m_Sa [i]);
														}
												}
										}
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：JobData , field：jobFeatureProperty2 , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 6:
									try {
											ref_obj.jobFeatureProperty3 = m_Sa [i];
											if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
							// 不轉換直接回傳
							} else {
												foreach (System.Attribute _attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i])) {
														if (m_Sa [i].ToUpper ().Equals ("NULL") || m_Sa [i].ToUpper ().Equals ("-1")) {
																continue;
														}
							
														if (_attribute.GetType () == typeof(LanguageCheckAttribute)) {
																ref_obj.jobFeatureProperty3 = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage (m_Sa [i]);
														}
												}
										}
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：JobData , field：jobFeatureProperty3 , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 7:
									try {
											ref_obj.jobFeatureProperty4 = m_Sa [i];
											if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
							// 不轉換直接回傳
							} else {
												foreach (System.Attribute _attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i])) {
														if (m_Sa [i].ToUpper ().Equals ("NULL") || m_Sa [i].ToUpper ().Equals ("-1")) {
																continue;
														}
							
														if (_attribute.GetType () == typeof(LanguageCheckAttribute)) {
																ref_obj.jobFeatureProperty4 = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage (m_Sa [i]);
														}
												}
										}
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：JobData , field：jobFeatureProperty4 , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 8:
									try {
											ref_obj.jobFeatureProperty5 = m_Sa [i];
											if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
							// 不轉換直接回傳
							} else {
												foreach (System.Attribute _attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i])) {
														if (m_Sa [i].ToUpper ().Equals ("NULL") || m_Sa [i].ToUpper ().Equals ("-1")) {
																continue;
														}
							
														if (_attribute.GetType () == typeof(LanguageCheckAttribute)) {
																ref_obj.jobFeatureProperty5 = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage (m_Sa [i]);
														}
												}
										}
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：JobData , field：jobFeatureProperty5 , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 9:
									try {
											// Runs the same path as the feature texts, but the
											// declared field has no LanguageCheck, so the raw text
											// normally stays.
											ref_obj.jobFeatureColor = m_Sa [i];
											if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
							// 不轉換直接回傳
							} else {
												foreach (System.Attribute _attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i])) {
														if (m_Sa [i].ToUpper ().Equals ("NULL") || m_Sa [i].ToUpper ().Equals ("-1")) {
																continue;
														}
							
														if (_attribute.GetType () == typeof(LanguageCheckAttribute)) {
																ref_obj.jobFeatureColor = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage (m_Sa [i]);
														}
												}
										}
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：JobData , field：jobFeatureColor , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
				// Reached for each token after the tenth column.
				default:
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}

	#endregion Set Key-Value
}
/// <summary>
/// One row of the repeating login reward table: day key, reward item ID and amount, all parsed as
/// integers.
/// </summary>
public class LoginReWardLoopData
{
	/// <summary>
	///			key
	/// </summary>
	public int dayID = 0;

	/// <summary>
	///			itemID
	/// </summary>
	public int reward = 0;

	/// <summary>
	///			itemNumber
	/// </summary>
	public int amount = 0;
	
	/// <summary>
	/// Needs at least the header line. Each later line becomes one object, and failed cells keep 0.
	/// </summary>
	public static LoginReWardLoopData[] InstantiateObjBySwitchCaseEnumAll (string iAllDataText)
	{
		List<LoginReWardLoopData> m_List = new List<LoginReWardLoopData>();
		string[] m_Y = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] m_FieldNames = m_Y[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		System.Reflection.FieldInfo[] m_FieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings (typeof( LoginReWardLoopData ), m_Y[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		for (int i = 1; i < m_Y.Length; ++i) {
			LoginReWardLoopData m_Obj = new LoginReWardLoopData();
			SetField (ref m_Obj, m_FieldNames, m_FieldInfos, m_Y [i]);
			m_List.Add (m_Obj);
		}

		return m_List.ToArray();
	}
	
	#region Set Key-Value

	/// <summary>
	/// Three integer columns by position. Each extra token logs the mismatch message, and missing
	/// tokens keep 0.
	/// </summary>
	private static void SetField(ref LoginReWardLoopData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] m_Sa = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < m_Sa.Length; ++i) {
			switch (i) {
							case 0:
									try {
											// A failed parse of the day key logs the error and
											// leaves dayID at 0.
											ref_obj.dayID = int.Parse (m_Sa [i]);
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：LoginReWardLoopData , field：dayID , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 1:
									try {
											ref_obj.reward = int.Parse (m_Sa [i]);
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：LoginReWardLoopData , field：reward , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 2:
									try {
											ref_obj.amount = int.Parse (m_Sa [i]);
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：LoginReWardLoopData , field：amount , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
				// Logged once per token after the third.
				default:
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}

	#endregion Set Key-Value
}
/// <summary>
/// One row of the new-player login reward table: four integer columns followed by two text columns,
/// description and dayStr. Both text columns carry LanguageCheck.
/// </summary>
public class LoginReWardNewPlayerData
{
	/// <summary>
	///			key
	/// </summary>
	public int dayID = 0;

	/// <summary>
	///			itemID
	/// </summary>
	public int reward = 0;

	/// <summary>
	///			itemNumber
	/// </summary>
	public int amount = 0;

	/// <summary>
	///			show ItemID
	/// </summary>
	public int showItemID = 0;

	/// <summary>
	///			描述
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string description;

	/// <summary>
	///			dayStr
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string dayStr;
	
	/// <summary>
	/// Needs at least the header line. Each data line becomes one object, in file order.
	/// </summary>
	public static LoginReWardNewPlayerData[] InstantiateObjBySwitchCaseEnumAll (string iAllDataText)
	{
		List<LoginReWardNewPlayerData> m_List = new List<LoginReWardNewPlayerData>();
		string[] m_Y = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] m_FieldNames = m_Y[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		System.Reflection.FieldInfo[] m_FieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings (typeof( LoginReWardNewPlayerData ), m_Y[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		for (int i = 1; i < m_Y.Length; ++i) {
			LoginReWardNewPlayerData m_Obj = new LoginReWardNewPlayerData();
			SetField (ref m_Obj, m_FieldNames, m_FieldInfos, m_Y [i]);
			m_List.Add (m_Obj);
		}

		return m_List.ToArray();
	}
	
	#region Set Key-Value

	/// <summary>
	/// Columns 0 to 3 are parsed as int, and a failure logs and keeps 0. Columns 4 and 5 are text
	/// that may be translated, and each token past the sixth logs the mismatch message.
	/// </summary>
	private static void SetField(ref LoginReWardNewPlayerData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] m_Sa = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < m_Sa.Length; ++i) {
			switch (i) {
							case 0:
									try {
											ref_obj.dayID = int.Parse (m_Sa [i]);
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：LoginReWardNewPlayerData , field：dayID , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 1:
									try {
											ref_obj.reward = int.Parse (m_Sa [i]);
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：LoginReWardNewPlayerData , field：reward , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 2:
									try {
											ref_obj.amount = int.Parse (m_Sa [i]);
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：LoginReWardNewPlayerData , field：amount , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 3:
									try {
											// showItemID is a separate column from reward, and a
											// bad cell leaves it at 0.
											ref_obj.showItemID = int.Parse (m_Sa [i]);
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：LoginReWardNewPlayerData , field：showItemID , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 4:
									try {
											// The raw description is kept for zhtw, for "NULL" or
											// "-1" cells, or when translation throws. Otherwise
											// the LanguageModule result replaces it.
											ref_obj.description = m_Sa [i];
											if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
							// 不轉換直接回傳
							} else {
												foreach (System.Attribute _attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i])) {
														if (m_Sa [i].ToUpper ().Equals ("NULL") || m_Sa [i].ToUpper ().Equals ("-1")) {
																continue;
														}
							
														if (_attribute.GetType () == typeof(LanguageCheckAttribute)) {
																ref_obj.description = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage (m_Sa [i]);
														}
												}
										}
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：LoginReWardNewPlayerData , field：description , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
							case 5:
									try {
											// dayStr follows the same rule as description; its
											// FieldInfo must be the one at index 5 for its
											// LanguageCheck to take effect.
											ref_obj.dayStr = m_Sa [i];
											if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) {
							// 不轉換直接回傳
							} else {
												foreach (System.Attribute _attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i])) {
														if (m_Sa [i].ToUpper ().Equals ("NULL") || m_Sa [i].ToUpper ().Equals ("-1")) {
																continue;
														}
							
														if (_attribute.GetType () == typeof(LanguageCheckAttribute)) {
																ref_obj.dayStr = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage (m_Sa [i]);
														}
												}
										}
									} catch (Exception _e) {
											Debug.LogErrorFormat ("excel：LoginReWardNewPlayerData , field：dayStr , value = {0} , Error：{1}", m_Sa [i].ToString (), _e.ToString ());
									}
									break;
				// Reached for each token after the sixth column.
				default:
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}

	#endregion Set Key-Value
}
