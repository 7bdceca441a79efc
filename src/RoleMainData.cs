// ExcelDataReader Ver.2.0

using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

#region << excel說明 >>
//  ● 欄位清單 
//    欄位                                               型態                                              註解 
//    roleMainID                                        (int)                                             N/A
//    info                                              (RoleInfoData)                                    N/A
//    tipInfo                                           (RoleInfoData)                                    N/A
//    roleAbility                                       (RoleAbilityData)                                 N/A
//    element                                           (RoleElementData)                                 N/A
//    quality                                           (sbyte)                                           N/A
//    miniLvQualityUp                                   (int)                                             N/A
//    maxiLvQualityUp                                   (int)                                             N/A
//    miniStarQualityUp                                 (int)                                             N/A
//    qualityUpRoleSubID                                (int)                                             N/A
//    givingSkin                                        (CostumesData)                                    N/A
//    roleModelID                                       (string)                                          N/A
//    roleModelID_Battle                                (string)                                          N/A
//    roleModelID_Story                                 (string)                                          N/A
//    qualityTitle                                      (string)                                          N/A
//    qualityUpMaterial                                 (RoleQualityMaterialData)                         N/A
//    radarHP                                           (int)                                             N/A
//    radarDMG_star1                                    (int)                                             N/A
//    radarDMG_star2                                    (int)                                             N/A
//    radarDMG_star3                                    (int)                                             N/A
//    radarDMG_star4                                    (int)                                             N/A
//    radarDMG_star5                                    (int)                                             N/A
//    radarDMG_star6                                    (int)                                             N/A
//    radarPATK                                         (int)                                             N/A
//    radarPDEF                                         (int)                                             N/A
//    radarMDEF                                         (int)                                             N/A
//    roleQualification                                 (RoleQualificationData)                           N/A
//    bonusCPPercent                                    (int)                                             N/A
#endregion
public class RoleMainData
{
	/// <summary>
	/// Column 0 of every data row. The header comment marks it as the key column.
	/// </summary>
	public int roleMainID; // csvkey
	/// <summary>
	/// Columns 1 to 4 (info, tipInfo, roleAbility, element) are never parsed from the row; SetField
	/// always stores null in them. The properties further down dereference info and element, so
	/// they depend on these fields being filled in before use.
	/// </summary>
	public RoleInfoData info;
	public RoleInfoData tipInfo;
	public RoleAbilityData roleAbility;
	public RoleElementData element;
	/// <summary>
	/// sbyte only holds -128 to 127. A cell such as 200 throws an OverflowException, which is
	/// caught and logged, and quality stays 0.
	/// </summary>
	public sbyte quality;
	public int miniLvQualityUp;
	public int maxiLvQualityUp;
	public int miniStarQualityUp;
	public int qualityUpRoleSubID;
	public CostumesData givingSkin;
	/// <summary>
	/// None of the three model ID fields carries LanguageCheckAttribute, so the attribute loop in
	/// SetField never converts them. They keep the raw cell text unless another attribute of that
	/// type is found on the field.
	/// </summary>
	[AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string roleModelID;
	[AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string roleModelID_Battle;
	[AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string roleModelID_Story;
	/// <summary>
	/// This is the only string field of RoleMainData with LanguageCheckAttribute, so column 14 is
	/// the only column that can be converted through LanguageModule.
	/// </summary>
	[LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	public string qualityTitle;
	/// <summary>
	/// Like the other object-typed columns, this one is set to null by SetField and its cell text
	/// is not read.
	/// </summary>
	public RoleQualityMaterialData qualityUpMaterial; //資料結構 RoleQualityMaterialData
	public int radarHP;
	public int radarDMG_star1;
	public int radarDMG_star2;
	public int radarDMG_star3;
	public int radarDMG_star4;
	public int radarDMG_star5;
	public int radarDMG_star6;
	public int radarPATK;
	public int radarPDEF;
	public int radarMDEF;
	public RoleQualificationData roleQualification;
	public int bonusCPPercent;

	/// <summary>
	/// The fields keep their language defaults (0 or null) until SetField fills them.
	/// </summary>
	public RoleMainData()
    {
	}

	/// <summary>
	/// Same flow as the other tables: row 0 supplies the header, and each later line becomes one
	/// RoleMainData through SetField. An input with no lines fails on dataLines[0].
	/// </summary>
	public static RoleMainData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<RoleMainData> tempNewList = new List<RoleMainData>();
		string[] dataLines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

		//把每行讀的資料先弄成陣列
		string[] mFieldNames = dataLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// SetField indexes this array by column position (iFieldInfos[i]) for the string columns
		// 11 to 14, so the header must list the columns in the same order as the switch cases.
		FieldInfo[] mFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleMainData), dataLines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		//每行讀出的資料字串
		string tokenStr;

		// Index 0 is the header, so the loop starts at 1. A line whose cells fail to parse is
		// still added, with those fields at their defaults.
		for (int i = 1; i < dataLines.Length; ++i)
		{
			RoleMainData NewOne = new RoleMainData(); //新的一個實體化
			tokenStr = dataLines[i]; //每行讀出來的文字            
			SetField(ref NewOne, mFieldNames, mFieldInfos, tokenStr); //設定裡面的訊息
			tempNewList.Add(NewOne); //把這個新的Data結構丟進List
		}

		return tempNewList.ToArray(); //回傳
	}

	/// <summary>
	/// Maps each cell to a field by its position alone (case 0 to 27). The parsed header names are
	/// passed in but are not used to look up a column. Every case logs its own failure and moves on
	/// to the next cell.
	/// </summary>
	private static void SetField(ref RoleMainData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] parameters = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < parameters.Length; ++i)
		{
			switch (i)
			{
				case 0: // roleMainID
                    try
                    {
                        ref_obj.roleMainID = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：roleMainID , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 1: // info
                    try
                    {
                        // The info cell is ignored; the field is always null after parsing.
                        ref_obj.info = null;
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：info , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 2: // tipInfo
                    try
                    {
                        ref_obj.tipInfo = null;
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：tipInfo , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 3: // roleAbility
                    try
                    {
                        ref_obj.roleAbility = null;
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：roleAbility , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 4: // element
                    try
                    {
                        ref_obj.element = null;
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：element , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 5: // quality
                    try
                    {
                        // For example, "3" gives quality 3, while "-129" or "abc" is logged and
                        // leaves quality at 0.
                        ref_obj.quality = sbyte.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：quality , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 6: // miniLvQualityUp
                    try
                    {
                        ref_obj.miniLvQualityUp = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：miniLvQualityUp , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 7: // maxiLvQualityUp
                    try
                    {
                        ref_obj.maxiLvQualityUp = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：maxiLvQualityUp , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 8: // miniStarQualityUp
                    try
                    {
                        ref_obj.miniStarQualityUp = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：miniStarQualityUp , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 9: // qualityUpRoleSubID
                    try
                    {
                        ref_obj.qualityUpRoleSubID = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：qualityUpRoleSubID , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 10: // givingSkin
                    try
                    {
                        ref_obj.givingSkin = null;
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：givingSkin , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 11: // roleModelID
                    try
                    {
                        ref_obj.roleModelID = parameters[i];
                        // Under zhtw this break leaves the switch and skips the reflection lookup,
                        // so the raw cell is kept as the model ID.
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            break;
                        }
                        
                        // iFieldInfos[11] must be the FieldInfo for roleModelID. A shorter array
                        // would throw here, and the catch below would log it while keeping the raw
                        // value already assigned.
                        Attribute[] attrs = System.Attribute.GetCustomAttributes(iFieldInfos[i]);

                        for (int j = 0; j < attrs.Length; j++)
                        {
                            if (parameters[i].ToUpper().Equals("NULL") || parameters[i].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            // With only AssetIDCheckAttribute on roleModelID, this test is false
                            // on every pass, so the raw cell text stays.
                            if (attrs[j].GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.roleModelID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(parameters[i]);
                            }
                        }
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：roleModelID , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 12: // roleModelID_Battle
                    try
                    {
                        ref_obj.roleModelID_Battle = parameters[i];
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            break;
                        }
                        
                        Attribute[] attrs = System.Attribute.GetCustomAttributes(iFieldInfos[i]);

                        for (int j = 0; j < attrs.Length; j++)
                        {
                            if (parameters[i].ToUpper().Equals("NULL") || parameters[i].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if (attrs[j].GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.roleModelID_Battle = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(parameters[i]);
                            }
                        }
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：roleModelID_Battle , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 13: // roleModelID_Story
                    try
                    {
                        ref_obj.roleModelID_Story = parameters[i];
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            break;
                        }
                        
                        Attribute[] attrs = System.Attribute.GetCustomAttributes(iFieldInfos[i]);

                        for (int j = 0; j < attrs.Length; j++)
                        {
                            if (parameters[i].ToUpper().Equals("NULL") || parameters[i].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if (attrs[j].GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.roleModelID_Story = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(parameters[i]);
                            }
                        }
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：roleModelID_Story , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 14: // qualityTitle
                    try
                    {
                        // The raw cell text is stored first, so the untranslated value remains if
                        // conversion is skipped or throws.
                        ref_obj.qualityTitle = parameters[i];
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            break;
                        }
                        
                        Attribute[] attrs = System.Attribute.GetCustomAttributes(iFieldInfos[i]);

                        for (int j = 0; j < attrs.Length; j++)
                        {
                            // "NULL" or "-1" in any letter case keeps the literal text; only other
                            // values reach the language conversion.
                            if (parameters[i].ToUpper().Equals("NULL") || parameters[i].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if (attrs[j].GetType() == typeof(LanguageCheckAttribute))
                            {
                                // The converted value overwrites the raw cell text assigned on the
                                // earlier line.
                                ref_obj.qualityTitle = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(parameters[i]);
                            }
                        }
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：qualityTitle , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 15: // qualityUpMaterial
                    try
                    {
                        ref_obj.qualityUpMaterial = null;
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：qualityUpMaterial , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 16: // radarHP
                    try
                    {
                        // The radar columns 16 to 25 are plain integers, each parsed separately,
                        // so a bad cell zeroes only its own field.
                        ref_obj.radarHP = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：radarHP , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 17: // radarDMG_star1
                    try
                    {
                        ref_obj.radarDMG_star1 = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：radarDMG_star1 , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 18: // radarDMG_star2
                    try
                    {
                        ref_obj.radarDMG_star2 = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：radarDMG_star2 , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 19: // radarDMG_star3
                    try
                    {
                        ref_obj.radarDMG_star3 = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：radarDMG_star3 , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 20: // radarDMG_star4
                    try
                    {
                        ref_obj.radarDMG_star4 = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：radarDMG_star4 , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 21: // radarDMG_star5
                    try
                    {
                        ref_obj.radarDMG_star5 = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：radarDMG_star5 , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 22: // radarDMG_star6
                    try
                    {
                        ref_obj.radarDMG_star6 = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：radarDMG_star6 , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 23: // radarPATK
                    try
                    {
                        ref_obj.radarPATK = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：radarPATK , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 24: // radarPDEF
                    try
                    {
                        ref_obj.radarPDEF = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：radarPDEF , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 25: // radarMDEF
                    try
                    {
                        ref_obj.radarMDEF = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：radarMDEF , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 26: // roleQualification
                    try
                    {
                        // The roleQualification cell is ignored and the field is always null.
                        ref_obj.roleQualification = null;
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：roleQualification , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				case 27: // bonusCPPercent
                    try
                    {
                        ref_obj.bonusCPPercent = int.Parse(parameters[i]);
					}
					catch (Exception ex)
					{
                        Debug.LogErrorFormat("excel：RoleMainData , field：bonusCPPercent , value = {0} , Error：{1}", parameters[i].ToString(), ex.ToString());
					}
					break;
				// Reached once for each cell past index 27, for example when a row has more cells
				// than the 28 columns handled here.
				default:
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}

	//═════════════════════

	public eAttributes RoleElement { get {
			// Only elementType values from 0 to 6 are cast to eAttributes. For example, 7 or -1
			// logs an error with info.name and returns None. Both element and info must be
			// non-null by the time this is read.
			if (element.elementType >= 7 || element.elementType < 0)
			{
				Debug.LogError("角色屬性錯誤 請檢察 " + info.name + " : " + element.elementType);
				return eAttributes.None;
			}

			return (eAttributes)element.elementType;
		}
	}

	/// <summary>
	/// Caches the result of AtkRange_Enum. Every branch in the getter sets a value other than None,
	/// so the thresholds are read only on the first get, and later changes to the settings do not
	/// affect this instance.
	/// </summary>
	private eAtkDistance mAtkRange_Enum = eAtkDistance.None;
	public eAtkDistance AtkRange_Enum { get
		{
			if(mAtkRange_Enum != eAtkDistance.None)
			{
				return mAtkRange_Enum;
			}

			// Each threshold comes from the BattleSettingsData row keyed by the matching
			// eBattleSettingsData entry, through SettingsModule.
			int tempAtkRange_1 = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<BattleSettingsData>(ExcelEnum.BattleSettingsData.battleSettingsID, eBattleSettingsData.AtkRange_1).value;
			int tempAtkRange_2 = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<BattleSettingsData>(ExcelEnum.BattleSettingsData.battleSettingsID, eBattleSettingsData.AtkRange_2).value;
			int tempAtkRange_3 = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<BattleSettingsData>(ExcelEnum.BattleSettingsData.battleSettingsID, eBattleSettingsData.AtkRange_3).value;
			int tempAtkRange_4 = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<BattleSettingsData>(ExcelEnum.BattleSettingsData.battleSettingsID, eBattleSettingsData.AtkRange_4).value;

			// The ranges are half-open on the low side. For example, with thresholds 2, 3 and 4
			// set to 100, 300 and 600, an atkRange of 100 gives Close, 250 gives Middle, 600 gives
			// Long and 601 gives VeryLong.
			if (info.atkRange <= tempAtkRange_2)
			{
				mAtkRange_Enum = eAtkDistance.Close;
			}
			else if (info.atkRange > tempAtkRange_2 && info.atkRange <= tempAtkRange_3)
			{
				mAtkRange_Enum = eAtkDistance.Middle;
			}
			else if (info.atkRange > tempAtkRange_3 && info.atkRange <= tempAtkRange_4)
			{
				mAtkRange_Enum = eAtkDistance.Long;
			}
			else if (info.atkRange > tempAtkRange_4)
			{
				mAtkRange_Enum = eAtkDistance.VeryLong;
			}
			else
			{
				mAtkRange_Enum = eAtkDistance.Close;
			}

			return mAtkRange_Enum;

		} }

	/// <summary>
	/// Each distance band maps to its game text key (1 to 4 for Close to VeryLong), and any other
	/// value falls back to the key for Close. Each comparison reads the cached AtkRange_Enum.
	/// </summary>
	public string AtkRangeText
	{
		get
		{
			if(AtkRange_Enum == eAtkDistance.Close)
			{
				return Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.atkRange_1);
            }
            else if(AtkRange_Enum == eAtkDistance.Middle)
            {
				return Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.atkRange_2);
			}
            else if (AtkRange_Enum == eAtkDistance.Long)
            {
				return Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.atkRange_3);
			}
            else if (AtkRange_Enum == eAtkDistance.VeryLong)
            {
				return Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.atkRange_4);
			}
            else
            {
				return Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.atkRange_1);
			}

        }
	}

	/// <summary>
	/// Reads straight through to info, so it throws if info was never filled in.
	/// </summary>
	public int Sex
	{
		get
		{
			return info.sex;
		}
	}

	/// <summary>
	/// Both equipment-type properties read info.roleAttributeType, so info and roleAttributeType
	/// must both be set.
	/// </summary>
	public int WearEquipType1
	{
		get
		{
			return info.roleAttributeType.equipAttributeAllow1;
		}
	}
	public int WearEquipType2
	{
		get
		{
			return info.roleAttributeType.equipAttributeAllow2;
		}
	}

	/// <summary>
	/// Null means the array has not been built yet or the last build failed. A failed build is not
	/// cached, so the check and the error log run again on every get.
	/// </summary>
	private SkillData[] mSkillData = null;
	public SkillData[] skillData
	{
		get
        {

			if(mSkillData != null)
            {
				return mSkillData;
			}

			// Both info and skillGroup must be present; otherwise the getter logs an error and
			// returns null.
			if (info != null && info.skillGroup != null)
			{
				// The order fixes each slot's index: 0 normal attack, 1 crit, 2 active, 3 loop, 4
				// and 5 passives, 6 phase2, 7 awakening, 8 awakening sub. Null entries inside the
				// group are copied as null.
				mSkillData = new SkillData[9] { info.skillGroup.normalAtk, info.skillGroup.critAtk, info.skillGroup.activeSkill,
					  info.skillGroup.loopSkill, info.skillGroup.passive1Skill, info.skillGroup.passive2Skill, info.skillGroup.phase2,
					  info.skillGroup.awakeningSkill, info.skillGroup.awakeningSubSkill };
			}
			else
			{
				Debug.LogError(roleMainID + "的INFO 關聯是NULL 或者是 info.skillGroup 是NULL~!~! 請小明檢察~!!");
			}			

			return mSkillData;
		}
	}

	/// <summary>
	/// The awakened counterpart of mSkillData. It is built from p2skillGroup with the same
	/// nine-slot order and the same retry-on-null behavior.
	/// </summary>
	private SkillData[] mAwakeSkillData = null;
	public SkillData[] skillData_Awake
	{
		get
		{
			if (mAwakeSkillData != null)
			{
				return mAwakeSkillData;
			}

			// When info is non-null but p2skillGroup is null, the else-if below warns only if
			// phase2Trigger is not -1. A role with phase2Trigger -1 gets null back with no log.
			if (info != null && info.p2skillGroup != null)
			{
				mAwakeSkillData = new SkillData[9] { info.p2skillGroup.normalAtk, info.p2skillGroup.critAtk, info.p2skillGroup.activeSkill,
					  info.p2skillGroup.loopSkill, info.p2skillGroup.passive1Skill, info.p2skillGroup.passive2Skill, info.p2skillGroup.phase2,
					  info.p2skillGroup.awakeningSkill, info.p2skillGroup.awakeningSubSkill};
			}
			else if (info == null || info.phase2Trigger != -1)
			{
				// A warning rather than an error. When info is null, the || short-circuits before
				// info.phase2Trigger, so that case reaches this line without a null dereference.
				Debug.LogWarning(roleMainID + "的INFO 關聯是NULL或者是 info.p2skillGroup 是NULL~! 請小華檢察~!!");
			}

			return mAwakeSkillData;
		}
	}

	/// <summary>
	/// Caches the effect array that parallels skillData. Slot i here belongs with skill slot i,
	/// because both use the same nine-entry order.
	/// </summary>
	private SkillVFXData[] mSkill_Vfx = null;
	public SkillVFXData[] skill_Vfx
	{
		get
		{
			if (mSkill_Vfx != null)
			{
				return mSkill_Vfx;
			}

			if (info != null && info.skillVfxGroup != null)
			{
				mSkill_Vfx = new SkillVFXData[9] { info.skillVfxGroup.normalAtk_Vfx, info.skillVfxGroup.critAtk_Vfx, info.skillVfxGroup.active_Vfx,
					  info.skillVfxGroup.loop_Vfx, info.skillVfxGroup.passive1_Vfx, info.skillVfxGroup.passive2_Vfx, info.skillVfxGroup.phase2_Vfx,
					  info.skillVfxGroup.awakening_Vfx, info.skillVfxGroup.awakeningSub_Vfx};
			}
			else
			{
				// Unlike the awakened variants, a missing skillVfxGroup is always logged as an
				// error, and null is returned without being cached.
				Debug.LogError(roleMainID + "的INFO 關聯是NULL或者是 info.skillVfxGroup 是NULL~! 請小華檢察~!!");
			}

			return mSkill_Vfx;
		}
	}

	/// <summary>
	/// Built from p2skillVfxGroup with the same slot order. A null group is silent when
	/// phase2Trigger is -1, just as in skillData_Awake.
	/// </summary>
	private SkillVFXData[] mSkill_Awake_Vfx = null;
	public SkillVFXData[] skill_Awake_Vfx
	{
		get
		{
			if (mSkill_Awake_Vfx != null)
			{
				return mSkill_Awake_Vfx;
			}

			if (info != null && info.p2skillVfxGroup != null)
			{
				mSkill_Awake_Vfx = new SkillVFXData[9] { info.p2skillVfxGroup.normalAtk_Vfx, info.p2skillVfxGroup.critAtk_Vfx, info.p2skillVfxGroup.active_Vfx,
					  info.p2skillVfxGroup.loop_Vfx, info.p2skillVfxGroup.passive1_Vfx, info.p2skillVfxGroup.passive2_Vfx, info.p2skillVfxGroup.phase2_Vfx,
					  info.p2skillVfxGroup.awakening_Vfx, info.p2skillVfxGroup.awakeningSub_Vfx };
			}
			else if (info == null || info.phase2Trigger != -1)
			{
				Debug.LogWarning(roleMainID + "的INFO 關聯是NULL~或者是 info.p2skillVfxGroup 為空 ! 請小華檢察~!!");
			}
			return mSkill_Awake_Vfx;
		}
	}
}
