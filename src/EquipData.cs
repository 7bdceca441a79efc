/*
 * Holds one row of the equipment settings table together with values derived from it.
 * InstantiateObjBySwitchCaseEnumAll splits the text into lines, reads the header into field names
 * and FieldInfo objects, and passes each data line to SetField. SetField parses cells by column
 * position into the public fields and, when the current language is not zhtw, swaps marked text
 * for its converted form. After loading, the instance methods compute the wearer level from the
 * tier, split the packed quality value into stars and quality, and gather the five property slots
 * into parallel arrays. Stars, quality and the property arrays are computed on first request and
 * cached in private fields.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Reflection;

public class EquipData
{
	 /// <summary> 道具ID </summary>
	 public int equipID;
	 /// <summary> 道具群組 </summary>
	 public int equipGroup;
	 /// <summary>
	 /// Marks the field for SetField's attribute scan, which replaces the raw cell with
	 /// LanguageModule's converted text.
	 /// </summary>
	 [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	 /// <summary> 道具名稱 </summary>
	 public string name;
	 [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	 /// <summary> 裝備描述 </summary>
	 public string descriptionText;
	 /// <summary> 裝備鎧甲位置 </summary>
	 public sbyte armorPart;
	 /// <summary> 部位百分比戰力加成 </summary>
	 public int partCPPercent;
	 /// <summary> 裝備品階 </summary>
	 public int equipTier;
	 /// <summary> 裝備品質 </summary>
	 public sbyte quality;
	 /// <summary> 攻擊屬性 </summary>
	 public EquipAttributeTypeData attributeType;
	 /// <summary> 裝備元素屬性 </summary>
	 public RoleElementData equipElement;
	 /// <summary> 強化成功下一階裝備 </summary>
	 public int nextRankID;
	 /// <summary>
	 /// This is not LanguageCheckAttribute, so it does not by itself trigger the conversion in
	 /// SetField's scan.
	 /// </summary>
	 [AssetIDCheckAttribute(AssetIDCheckAttribute.AssetIDType._assetID)]
	 /// <summary> 道具圖示資源 </summary>
	 public string iconAssetID;
	 /// <summary> 卸下之後獲得的金幣 </summary>
	 public int unloadPriceMoney;
	 /// <summary> 卸下之後獲得的鑽石 </summary>
	 public int unloadPriceECoin;
	 /// <summary> 屬性1 </summary>
	 public PropertyTypeData property1;
	 /// <summary> 屬性1基本值 </summary>
	 public int baseValue1;
	 /// <summary> 屬性1強化值 </summary>
	 public int strenValue1;
	 /// <summary> 屬性2 </summary>
	 public PropertyTypeData property2;
	 /// <summary> 屬性2基本值 </summary>
	 public int baseValue2;
	 /// <summary> 屬性2強化值 </summary>
	 public int strenValue2;
	 /// <summary> 屬性3 </summary>
	 public PropertyTypeData property3;
	 /// <summary> 屬性3基本值 </summary>
	 public int baseValue3;
	 /// <summary> 屬性3強化值 </summary>
	 public int strenValue3;
	 /// <summary> 屬性4 </summary>
	 public PropertyTypeData property4;
	 /// <summary> 屬性4基本值 </summary>
	 public int baseValue4;
	 /// <summary> 屬性4強化值 </summary>
	 public int strenValue4;
	 /// <summary> 屬性5 </summary>
	 public PropertyTypeData property5;
	 /// <summary> 屬性5基本值 </summary>
	 public int baseValue5;
	 /// <summary> 屬性5強化值 </summary>
	 public int strenValue5;
	 /// <summary> 固定戰力加成（百分比） </summary>
	 public int bonusCPPercent;
	 /// <summary> 被動技能 </summary>
	 public SkillData equipSkill;
	 /// <summary> 影響陣型ID </summary>
	 public int[] equipExtraLineup;
	 /// <summary> 影響陣型效果技能 </summary>
	 public SkillData equipExtraSkill;
	 [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
	 /// <summary> 技能描述 </summary>
	 public string equipExtraText;
	/// <summary>
	/// These are the caches for GetStars and GetQuality; -1 marks a value that has not been
	/// computed yet.
	/// </summary>
	private int m_setting_Star = -1;
	private int m_setting_Quality = -1;
	/// <summary>
	/// These arrays are built lazily from m_ary_propertyBuff, so index i in each one refers to the
	/// same property slot.
	/// </summary>
	private PropertyTypeData[] m_ary_Properties;
	private int[] m_ary_BaseValue;
	private int[] m_ary_StrenValue;
	private EquipPropertyBuff[] m_ary_propertyBuff;

	/// <summary>
	/// The header line supplies the FieldInfo list that SetField indexes by column to read
	/// attributes, so the header must list fields in the same order as the switch cases. Zero lines
	/// makes the header index throw, and a header alone yields an empty array.
	/// </summary>
	public static EquipData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<EquipData> instanceList = new List<EquipData>();
		string[] allDataRows = SettingsTextParser.ParseToLines(iAllDataText).ToArray ();

		string[] fieldNames = allDataRows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());  
		// The header is split a second time for this call, with the same separator used for
		// fieldNames.
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(EquipData), allDataRows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		for(int i = 1; i < allDataRows.Length; i++)
		{
			// Each row gets a fresh instance, so its caches start at -1 and null.
			EquipData instance = new EquipData ();
			SetField (ref instance, fieldNames, fieldInfos, allDataRows [i]);
			instanceList.Add (instance);
		}
		return instanceList.ToArray();
	}

	/// <summary>
	/// Each cell is parsed inside its own try block. A failed parse logs the table, the field and
	/// the raw text, leaves the field at its default, and moves on to the next cell.
	/// </summary>
	private static void SetField(ref EquipData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] values = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for(int j = 0; j < values.Length; j++)
		{
			switch(j)
			{
			case 0:
				try
				{
					ref_obj.equipID = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：equipID , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 1:
				try
				{
					ref_obj.equipGroup = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：equipGroup , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 2:
				try
				{
					// The raw cell is stored first, so the field keeps the source text whenever no
					// conversion happens.
					ref_obj.name = values[j];
					// This continue skips both the attribute scan and the break and goes straight
					// to the next cell, so zhtw text is kept as written.
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						continue;
					// This finds the LanguageCheckAttribute on name only if iFieldInfos[j] is the
					// FieldInfo for name, which holds when header column 2 names this field.
					foreach(var attrib in System.Attribute.GetCustomAttributes(iFieldInfos[j]))
					{
						// Cells reading NULL or -1 in any letter case are kept as written. This
						// continue only moves on to the next attribute.
						if (values[j].ToUpper().Equals("NULL") || values[j].ToUpper().Equals("-1"))
							continue;
						if(attrib.GetType() == typeof(LanguageCheckAttribute))
						{
							// Overwrites the stored raw text with the converted result from
							// LanguageModule.
							ref_obj.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(values[j]);
						}
					}
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：name , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 3:
				try
				{
					// Takes the same conversion path as name; only the field written differs.
					ref_obj.descriptionText = values[j];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						continue;
					foreach(var attrib in System.Attribute.GetCustomAttributes(iFieldInfos[j]))
					{
						if (values[j].ToUpper().Equals("NULL") || values[j].ToUpper().Equals("-1"))
							continue;
						if(attrib.GetType() == typeof(LanguageCheckAttribute))
						{
							ref_obj.descriptionText = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(values[j]);
						}
					}
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：descriptionText , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 4:
				try
				{
					// sbyte.Parse accepts -128 to 127. A cell such as 200 throws
					// OverflowException, which is logged and leaves armorPart at 0.
					ref_obj.armorPart = sbyte.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：armorPart , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 5:
				try
				{
					ref_obj.partCPPercent = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：partCPPercent , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 6:
				try
				{
					ref_obj.equipTier = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：equipTier , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 7:
				try
				{
					// quality packs two values: GetQuality takes the tens and GetStars takes the
					// units, and the whole value must fit sbyte range.
					ref_obj.quality = sbyte.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：quality , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 8:
				try
				{
					// The reference-typed columns (attributeType, equipElement, property1 to
					// property5, equipSkill and equipExtraSkill) are not resolved from their
					// cells; each of these cases assigns null.
					ref_obj.attributeType = null;
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：attributeType , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 9:
				try
				{
					ref_obj.equipElement = null;
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：equipElement , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 10:
				try
				{
					ref_obj.nextRankID = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：nextRankID , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 11:
				try
				{
					// The raw asset text is stored, and the scan below replaces it only if a
					// LanguageCheckAttribute is found on this field.
					ref_obj.iconAssetID = values[j];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						continue;
					foreach(var attrib in System.Attribute.GetCustomAttributes(iFieldInfos[j]))
					{
						if (values[j].ToUpper().Equals("NULL") || values[j].ToUpper().Equals("-1"))
							continue;
						if(attrib.GetType() == typeof(LanguageCheckAttribute))
						{
							ref_obj.iconAssetID = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(values[j]);
						}
					}
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：iconAssetID , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 12:
				try
				{
					ref_obj.unloadPriceMoney = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：unloadPriceMoney , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 13:
				try
				{
					ref_obj.unloadPriceECoin = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：unloadPriceECoin , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 14:
				try
				{
					ref_obj.property1 = null;
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：property1 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 15:
				try
				{
					ref_obj.baseValue1 = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：baseValue1 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 16:
				try
				{
					ref_obj.strenValue1 = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：strenValue1 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 17:
				try
				{
					ref_obj.property2 = null;
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：property2 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 18:
				try
				{
					ref_obj.baseValue2 = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：baseValue2 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 19:
				try
				{
					ref_obj.strenValue2 = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：strenValue2 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 20:
				try
				{
					ref_obj.property3 = null;
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：property3 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 21:
				try
				{
					ref_obj.baseValue3 = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：baseValue3 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 22:
				try
				{
					ref_obj.strenValue3 = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：strenValue3 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 23:
				try
				{
					ref_obj.property4 = null;
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：property4 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 24:
				try
				{
					ref_obj.baseValue4 = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：baseValue4 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 25:
				try
				{
					ref_obj.strenValue4 = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：strenValue4 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 26:
				try
				{
					ref_obj.property5 = null;
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：property5 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 27:
				try
				{
					ref_obj.baseValue5 = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：baseValue5 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 28:
				try
				{
					ref_obj.strenValue5 = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：strenValue5 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 29:
				try
				{
					ref_obj.bonusCPPercent = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：bonusCPPercent , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 30:
				try
				{
					ref_obj.equipSkill = null;
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：equipSkill , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 31:
				try
				{
					// Split by the array separator, a cell with two tokens gives a two-element
					// array. An empty cell throws in int.Parse and leaves equipExtraLineup null.
					string[] arrString = values[j].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
					int[] arrValue = new int[arrString.Length];
					for(int z = 0; z < arrString.Length; z++)
					{
						arrValue[z] = int.Parse(arrString[z]);
					}
					ref_obj.equipExtraLineup = arrValue;
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：equipExtraLineup , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 32:
				try
				{
					ref_obj.equipExtraSkill = null;
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：equipExtraSkill , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 33:
				try
				{
					// Takes the same conversion path as name and descriptionText.
					ref_obj.equipExtraText = values[j];
					if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						continue;
					foreach(var attrib in System.Attribute.GetCustomAttributes(iFieldInfos[j]))
					{
						if (values[j].ToUpper().Equals("NULL") || values[j].ToUpper().Equals("-1"))
							continue;
						if(attrib.GetType() == typeof(LanguageCheckAttribute))
						{
							ref_obj.equipExtraText = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(values[j]);
						}
					}
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipData , field：equipExtraText , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			// Reached once for each cell beyond the thirty-fourth.
			default:

				UnityEngine.Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}

	public string GetAttributeIcon()
    {
        // Only these two IDs have their own icon names; every other ID falls back to
        // Attributes_No.
        if (attributeType.equipAttributeTypeID == 140000001)
            return "Attributes_pAtk";
        else if (attributeType.equipAttributeTypeID == 140000002)
            return "Attributes_mAtk";
        return "Attributes_No";
    }

    /// <summary>
    /// The wearer level is ten per tier above the first, so tier 1 gives 0 and tier 4 gives 30.
    /// Tier 0 would give -10, so it is logged and clamped to 0.
    /// </summary>
    public int RequireLv()
    {
        int iLv = (equipTier - 1) * 10;
        if (iLv < 0)
        {
            UnityEngine.Debug.LogError("裝備品階換算出來的角色穿著等級限制 < 0 ！！" );
            iLv = 0;
        }
        return iLv;
    }

    private bool IsNullSetting(int iSettingValue)
    {
        // -1 is the sentinel for an unset cache. A computed result of -1 is recalculated on every
        // call but gives the same value each time.
        return iSettingValue.Equals(-1);
    }

    /// <summary>
    /// Stars are the units digit of quality plus one, so quality 23 gives 4 stars. The value is
    /// computed once and then cached.
    /// </summary>
    public int GetStars()
    {
        if (IsNullSetting(m_setting_Star))
        {
            // C# remainder keeps the sign of the dividend, so a quality of -13 gives -3 + 1 = -2
            // stars.
            m_setting_Star = (quality % 10) + 1;
        }
        return m_setting_Star;
    }

    /// <summary>
    /// Quality is the tens part of the packed value, so quality 23 gives 2. Integer division
    /// truncates toward zero.
    /// </summary>
    public int GetQuality()
    {
        if (IsNullSetting(m_setting_Quality))
        {
            m_setting_Quality = quality / 10;
        }
        return m_setting_Quality;
    }

    /// <summary> 裝備是否同群 </summary>
    public bool IsSameGroup(EquipData iEquipSetting)
    {
        return equipGroup == iEquipSetting.equipGroup;
    }

    /// <summary> 是否同品階 </summary>
    public bool IsSameQuality(EquipData iEquipSetting)
    {
        // Compares the derived tens value rather than the raw quality field, so 21 and 25 count as
        // the same quality.
        return GetQuality() == iEquipSetting.GetQuality();
    }

    /// <summary> 品階比較 </summary>
    public int CompareQuality(EquipData iEquipSetting)
    {
        // Returns the sign from CompareTo on the derived qualities: negative when this equipment's
        // quality is lower, 0 when equal, and positive when higher. For example, 32 against 25
        // compares 3 with 2 and gives a positive result.
        return GetQuality().CompareTo(iEquipSetting.GetQuality());
    }

    /// <summary>
    /// Reads the ID straight from attributeType each time, with no caching.
    /// </summary>
    public int AttributeID
    {
        get
        {
            return attributeType.equipAttributeTypeID;
        }
    }

    /// <summary>
    /// Built on the first call from the property buffs and then cached, so later changes to
    /// property1 to property5 are not reflected.
    /// </summary>
    public PropertyTypeData[] GetProperties()
    {
        if (m_ary_Properties == null)
        {
            EquipPropertyBuff[] aryBuffData = GetAry_BuffData();
            m_ary_Properties = aryBuffData.Select((iBuff) => iBuff.PropertyData).ToArray();
        }
        return m_ary_Properties;
    }

    /// <summary>
    /// Has the same order and length as GetProperties, so BaseValues[i] belongs to Properties[i].
    /// </summary>
    public int[] GetBaseValues()
    {
        if (m_ary_BaseValue == null)
        {
            EquipPropertyBuff[] aryBuffData = GetAry_BuffData();
            m_ary_BaseValue = aryBuffData.Select((iBuff) => iBuff.BaseValue).ToArray();
        }
        return m_ary_BaseValue;
    }

    /// <summary>
    /// Runs parallel to GetProperties and GetBaseValues and is built from the same cached buff
    /// list.
    /// </summary>
    public int[] GetStrenValues()
    {
        if (m_ary_StrenValue == null)
        {
            EquipPropertyBuff[] aryBuffData = GetAry_BuffData();
            m_ary_StrenValue = aryBuffData.Select((iBuff) => iBuff.StrenValue).ToArray();
        }
        return m_ary_StrenValue;
    }

    /// <summary>
    /// Shared by the three public getters, so the five slots are scanned only once per instance.
    /// </summary>
    private EquipPropertyBuff[] GetAry_BuffData()
    {
        if (m_ary_propertyBuff == null)
        {
            CreateBuffData();
        }
        return m_ary_propertyBuff;
    }

    /// <summary>
    /// Walks slots 1 to 5 in order and keeps only those with a nonzero propertyTypeId. With slots
    /// 1, 3 and 4 filled, the result has three entries in that order, so array indexes no longer
    /// match slot numbers.
    /// </summary>
    private void CreateBuffData()
    {
        List<EquipPropertyBuff> collect = new System.Collections.Generic.List<EquipPropertyBuff>(5);
        if (IsExistProperty(property1))
        {
            collect.Add(new EquipPropertyBuff { PropertyData = property1, BaseValue = baseValue1, StrenValue = strenValue1 });
        }
        if (IsExistProperty(property2))
        {
            collect.Add(new EquipPropertyBuff { PropertyData = property2, BaseValue = baseValue2, StrenValue = strenValue2 });
        }
        if (IsExistProperty(property3))
        {
            collect.Add(new EquipPropertyBuff { PropertyData = property3, BaseValue = baseValue3, StrenValue = strenValue3 });
        }
        if (IsExistProperty(property4))
        {
            collect.Add(new EquipPropertyBuff { PropertyData = property4, BaseValue = baseValue4, StrenValue = strenValue4 });
        }
        if (IsExistProperty(property5))
        {
            collect.Add(new EquipPropertyBuff { PropertyData = property5, BaseValue = baseValue5, StrenValue = strenValue5 });
        }
        m_ary_propertyBuff = collect.ToArray();
    }

    /// <summary>
    /// A propertyTypeId of 0 marks an empty slot.
    /// </summary>
    private bool IsExistProperty(PropertyTypeData iPropertData)
    {
        return (iPropertData.propertyTypeId != 0);
    }

    /// <summary>
    /// Groups one slot's property, base value and enhancement value, so the three parallel arrays
    /// stay aligned.
    /// </summary>
    private class EquipPropertyBuff
    {
        public PropertyTypeData PropertyData;

        public int BaseValue;

        public int StrenValue;
    }
}
