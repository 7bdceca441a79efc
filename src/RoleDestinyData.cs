/*
 * Describes one bond entry read from a settings table, along with derived views over its slots. An
 * entry holds the roles or equipment it involves, up to three property bonuses, a skill slot and
 * costume CP bonuses. InstantiateObjBySwitchCaseEnumAll splits the text into a header and data
 * lines, and SetField fills each object by column position. SetField parses the numeric and text
 * cells and sets every role, equipment, property and skill reference to null. Roles, Equips,
 * CanComposeFateRoleInfoID and CanComposeFateEquipGroupID compute their result once on first read
 * and cache it, while FatePropertys builds a new list on every call. Because of that caching, slot
 * fields must be assigned before any of those four properties is first read.
 */
using JsonFx.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;


/// <summary>
/// Role and equipment slots are numbered 1 to 5, and property slots 1 to 3. Every derived property
/// skips null slots, so empty slots may appear anywhere in the sequence.
/// </summary>
public class RoleDestinyData
{
    public int roleDestinyID;
    [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
    public string name;
    /// <summary>
    /// Stored as the raw table number and read as an eDestinyType through DestinyType.
    /// </summary>
    public sbyte destinyType;
    /// <summary>
    /// Role, equipment, property and skill references are never filled from the table text.
    /// SetField sets each to null, and it only becomes non-null if other code assigns it.
    /// </summary>
    public RoleInfoData roleID1;   
    public RoleInfoData roleID2;
    public RoleInfoData roleID3;
    public RoleInfoData roleID4;
    public RoleInfoData roleID5;
    public EquipData equipID1;
    public EquipData equipID2;
    public EquipData equipID3;
    public EquipData equipID4;
    public EquipData equipID5;
    /// <summary>
    /// Each propertyTypeN goes with propertyPercentValueN and propertyValueN. FatePropertys bundles
    /// the three into a FateProperty only when the type is non-null.
    /// </summary>
    public PropertyTypeData propertyType1;
    public int propertyPercentValue1;
    public int propertyValue1;
    public PropertyTypeData propertyType2;
    public int propertyPercentValue2;
    public int propertyValue2;
    public PropertyTypeData propertyType3;
    public int propertyPercentValue3;
    public int propertyValue3;
    public int skillPart;
    public SkillData skillID;
    [LanguageCheckAttribute(LanguageCheckAttribute.LanguageType._language)]
    public string skillDesc;
    /// <summary>
    /// The two costume CP columns are the last ones the parser accepts, at indices 25 and 26.
    /// </summary>
    public int costumesCPBonusPercent;
    public int costumesCPBonus;

    /// <summary>
    /// Requires at least a header line, since lines[0] is read without a check. Each later line
    /// produces one object in file order, including lines whose cells partly failed to parse.
    /// </summary>
    public static RoleDestinyData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<RoleDestinyData> result = new List<RoleDestinyData>();

        string[] lines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        string[] fieldNames = lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        FieldInfo[] rowFieldInfo = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleDestinyData), lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
        for(int rowIndex = 1; rowIndex < lines.Length; ++rowIndex)
        {
            RoleDestinyData newObj = new RoleDestinyData();

            SetField(ref newObj, fieldNames, rowFieldInfo, lines[rowIndex]);

            result.Add(newObj);
        }
        return result.ToArray();
    }

    /// <summary>
    /// Assigns the cells of one row by index, from 0 to 26. Each cell has its own try/catch. A
    /// parse failure logs the field name and raw value, that field keeps its default, and later
    /// cells continue. Cells past index 26 each log a count-mismatch error, and a short row leaves
    /// its trailing fields at defaults without a log.
    /// </summary>
    private static void SetField(ref RoleDestinyData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] cells = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for(int cellIndex = 0; cellIndex < cells.Length; ++cellIndex)
        {
            switch(cellIndex)
            {
                case 0: //*編號
                    try
                    {
                        ref_obj.roleDestinyID = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：roleDestinyID , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 1: //*羈絆名稱
                    try
                    {
                        ref_obj.name = cells[cellIndex];
                        // For zhtw the raw text is kept, and continue jumps to the next cell,
                        // bypassing the attribute loop.
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            continue;
                        }

                        // Conversion depends on the entry of iFieldInfos at this cell's index
                        // carrying LanguageCheckAttribute, so the header's column order must line
                        // up with SetField's indices. A failing lookup throws, is caught and
                        // logged, and leaves the raw name.
                        foreach(Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[cellIndex]))
                        {
                            // NULL in any letter case, or -1, is left unconverted.
                            if(cells[cellIndex].ToUpper().Equals("NULL") || cells[cellIndex].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if(attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(cells[cellIndex]);
                            }
                        }
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：name , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 2: //*羈絆類型
                    try
                    {
                        // sbyte.Parse accepts -128 to 127. A cell such as 200 throws
                        // OverflowException, is logged, and destinyType stays 0.
                        ref_obj.destinyType = sbyte.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：destinyType , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 3: //*角色1
                    try
                    {
                        // The cell text is not used here. The slot is set to null, and so is every
                        // other role, equipment, property-type and skill column below.
                        ref_obj.roleID1 = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：roleID1 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 4: //角色2
                    try
                    {
                        ref_obj.roleID2 = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：roleID2 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 5: //角色3
                    try
                    {
                        ref_obj.roleID3 = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：roleID3 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 6: //角色4
                    try
                    {
                        ref_obj.roleID4 = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：roleID4 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 7: //角色5
                    try
                    {
                        ref_obj.roleID5 = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：roleID5 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 8: //配裝1
                    try
                    {
                        ref_obj.equipID1 = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：equipID1 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 9: //配裝2
                    try
                    {
                        ref_obj.equipID2 = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：equipID2 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 10: //配裝3
                    try
                    {
                        ref_obj.equipID3 = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：equipID3 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 11: //配裝4
                    try
                    {
                        ref_obj.equipID4 = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：equipID4 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 12: //配裝5
                    try
                    {
                        ref_obj.equipID5 = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：equipID5 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 13: //屬性ID1
                    try
                    {
                        ref_obj.propertyType1 = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：propertyType1 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 14: //百分比加成
                    try
                    {
                        // Percent and flat values are parsed independently; FateProperty later
                        // chooses which one to report.
                        ref_obj.propertyPercentValue1 = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：propertyPercentValue1 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 15: //固定值加成
                    try
                    {
                        ref_obj.propertyValue1 = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：propertyValue1 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 16: //屬性ID2
                    try
                    {
                        ref_obj.propertyType2 = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：propertyType2 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 17: //百分比加成2
                    try
                    {
                        ref_obj.propertyPercentValue2 = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：propertyPercentValue2 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 18: //固定值加成2
                    try
                    {
                        ref_obj.propertyValue2 = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：propertyValue2 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 19: //屬性ID3
                    try
                    {
                        ref_obj.propertyType3 = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：propertyType3 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 20: //百分比加成3
                    try
                    {
                        ref_obj.propertyPercentValue3 = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：propertyPercentValue3 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 21: //固定值加成3
                    try
                    {
                        ref_obj.propertyValue3 = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：propertyValue3 , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 22: //技能部位
                    try
                    {
                        ref_obj.skillPart = int.Parse(cells[cellIndex]);
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：skillPart , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 23: //技能ID
                    try
                    {
                        ref_obj.skillID = null;
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：skillID , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 24: //技能描述自動帶入可以換行
                    try
                    {
                        // Follows the same localization path as name. The raw text is kept for
                        // zhtw. Otherwise it is replaced through LanguageModule when the FieldInfo
                        // at this index has LanguageCheckAttribute and the cell is not NULL or -1.
                        ref_obj.skillDesc = cells[cellIndex];
                        if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
                        {
                            continue;
                        }

                        foreach(Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[cellIndex]))
                        {
                            if(cells[cellIndex].ToUpper().Equals("NULL") || cells[cellIndex].ToUpper().Equals("-1"))
                            {
                                continue;
                            }

                            if(attr.GetType() == typeof(LanguageCheckAttribute))
                            {
                                ref_obj.skillDesc = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(cells[cellIndex]);
                            }
                        }
                    }
                    catch(Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：skillDesc , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 25: // 裝扮百分比CP值
                    try
                    {
                        ref_obj.costumesCPBonusPercent = int.Parse(cells[cellIndex]);
                    }
                    catch (Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：costumesCPBonusPercent , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                case 26: // 裝扮固定CP值 
                    try
                    {
                        ref_obj.costumesCPBonus = int.Parse(cells[cellIndex]);
                    }
                    catch (Exception error)
                    {
                        Debug.LogErrorFormat("excel：RoleDestinyData , field：costumesCPBonus , value = {0} , Error：{1}", cells[cellIndex].ToString(), error.ToString());
                    }
                    break;

                default:
                    Debug.LogError("資料數量與欄位數量不符");
                    break;
            }
        }
    }

    /// <summary>
    /// Both type checks compare DestinyType, the enum cast of the raw destinyType number. A value
    /// matching neither member makes both checks return false.
    /// </summary>
    public bool IsFateType_Role()
    {
        return DestinyType == eDestinyType.Role;
    }

    public bool IsFateType_Equip()
    {
        return DestinyType == eDestinyType.Equip;
    }



    /// <summary>
    /// Returns -1 when the first role slot is empty, otherwise that role's initialRoleMainID. Only
    /// slot 1 is consulted, even when later slots are filled.
    /// </summary>
    public int Destiny1RoleMainID
    {
        get
        {
            if (roleID1 == null) return -1;
            return roleID1.initialRoleMainID;
        }
    }

    /// <summary>
    /// Null means the ID array has not been built yet.
    /// </summary>
    private int[] m_ary_CanComposeFateRoleInfoID = null;
    /// <summary>
    /// On first read, collects roleID from each non-null role slot in slot order 1 to 5 and caches
    /// the array, keeping duplicate IDs. For example, slots 1 and 3 holding IDs 10 and 30 give [10,
    /// 30]. Later reads return the same array, so role fields changed after the first read are not
    /// reflected.
    /// </summary>
    public int[] CanComposeFateRoleInfoID
    {
        get
        {
            if(m_ary_CanComposeFateRoleInfoID == null)
            {
                List<int> l_roleInfoID = new List<int>();
                if (roleID1 != null) l_roleInfoID.Add(roleID1.roleID);
                if (roleID2 != null) l_roleInfoID.Add(roleID2.roleID);
                if (roleID3 != null) l_roleInfoID.Add(roleID3.roleID);
                if (roleID4 != null) l_roleInfoID.Add(roleID4.roleID);
                if (roleID5 != null) l_roleInfoID.Add(roleID5.roleID);
                m_ary_CanComposeFateRoleInfoID = l_roleInfoID.ToArray();
            }
            return m_ary_CanComposeFateRoleInfoID;
        }
    }

    private List<int> m_lzt_CanComposeFateEquipGroupID = null;
    /// <summary>
    /// On first read, adds the equipGroup of each non-null equipment slot to a HashSet, which drops
    /// duplicates, then copies the set to a list sorted ascending. For example, groups 7, 3, 7 give
    /// [3, 7]. IsFateEq's binary search relies on that sorted order. The cached list itself is
    /// returned, so a caller that adds to it or reorders it changes what later reads and IsFateEq
    /// see.
    /// </summary>
    public List<int> CanComposeFateEquipGroupID
    {
        get
        {
            if(m_lzt_CanComposeFateEquipGroupID == null)
            {
                HashSet<int> l_hashSet = new HashSet<int>();
                if (equipID1 != null) l_hashSet.Add(equipID1.equipGroup);
                if (equipID2 != null) l_hashSet.Add(equipID2.equipGroup);
                if (equipID3 != null) l_hashSet.Add(equipID3.equipGroup);
                if (equipID4 != null) l_hashSet.Add(equipID4.equipGroup);
                if (equipID5 != null) l_hashSet.Add(equipID5.equipGroup);
                m_lzt_CanComposeFateEquipGroupID = new List<int>(l_hashSet);
                m_lzt_CanComposeFateEquipGroupID.Sort();
            }
            return m_lzt_CanComposeFateEquipGroupID;
        }
    }

    /// <summary>
    /// Binary-searches the cached sorted group list. BinarySearch returns the index when the group
    /// is found and a negative value otherwise, so &gt; -1 means the equipment's group belongs to
    /// this entry. DestinyType is not consulted here. A null argument throws NullReferenceException
    /// when equipGroup is read.
    /// </summary>
    public bool IsFateEq(EquipData iEquipData)
    {
        return CanComposeFateEquipGroupID.BinarySearch(iEquipData.equipGroup) > -1;
    }

    private RoleInfoData[] m_ary_destinyRole = null;
    /// <summary>
    /// Cached array of the non-null role slots in slot order, built on first read. An entry with no
    /// roles yields an empty array, not null.
    /// </summary>
    public RoleInfoData[] Roles
    {
        get 
        {
            if(m_ary_destinyRole == null)
            {
                List<RoleInfoData> l_roles = new List<RoleInfoData>();
                if (roleID1 != null)
                {
                    l_roles.Add(roleID1);
                }
                if (roleID2 != null)
                {
                    l_roles.Add(roleID2);
                }
                if (roleID3 != null)
                {
                    l_roles.Add(roleID3);
                }
                if (roleID4 != null)
                {
                    l_roles.Add(roleID4);
                }
                if (roleID5 != null)
                {
                    l_roles.Add(roleID5);
                }
                m_ary_destinyRole = l_roles.ToArray();
            }
            return m_ary_destinyRole;
        }
    }

    private EquipData[] m_ary_destinyEquip = null;
    /// <summary>
    /// Cached array of the non-null equipment slots in slot order, built on first read and reused
    /// afterwards. It is empty when all five slots are null.
    /// </summary>
    public EquipData[] Equips
    {
        get
        {
            if (m_ary_destinyEquip == null)
            {
                List<EquipData> l_euqips = new List<EquipData>();
                if (equipID1 != null)
                {
                    l_euqips.Add(equipID1);
                }
                if (equipID2 != null)
                {
                    l_euqips.Add(equipID2);
                }
                if (equipID3 != null)
                {
                    l_euqips.Add(equipID3);
                }
                if (equipID4 != null)
                {
                    l_euqips.Add(equipID4);
                }
                if (equipID5 != null)
                {
                    l_euqips.Add(equipID5);
                }
                m_ary_destinyEquip = l_euqips.ToArray();
            }
            return m_ary_destinyEquip;
        }
    }

    /// <summary>
    /// Returns false at once for any entry whose type is not Equip. Otherwise it checks each
    /// equipment slot with IsSameGroup and stops at the first match. Unlike IsFateEq, it goes
    /// through the Equips array rather than the cached group-ID list.
    /// </summary>
    public bool IsOneOfFateEqGroup(EquipData iEquipData)
    {
        if(IsFateType_Equip())
        {
            EquipData[] l_equips = Equips;
            for (int i = 0; i < l_equips.Length; ++i)
            {
                if (l_equips[i].IsSameGroup(iEquipData))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A plain cast of the stored sbyte, so a number with no named eDestinyType member still
    /// converts without error.
    /// </summary>
    public eDestinyType DestinyType
    {
        get
        {
            return (eDestinyType)destinyType;
        }
    }

    /// <summary>
    /// Read-only view of one property bonus, as built by FatePropertys: the property type together
    /// with its percent and flat values.
    /// </summary>
    public class FateProperty
    {
        private PropertyTypeData m_propertyType;
        private int m_propertyPercentValue;
        private int m_propertyValue;

        public FateProperty(PropertyTypeData iPropertyTypeint, int iPropertyPercentValue, int iPropertyValue)
        {
            m_propertyType = iPropertyTypeint;
            m_propertyPercentValue = iPropertyPercentValue;
            m_propertyValue = iPropertyValue;
        }

        /// <summary>
        /// Name and IsSameProperty both read the wrapped type, which FatePropertys only passes in
        /// when it is non-null.
        /// </summary>
        public string Name
        {
            get { return m_propertyType.name; }
        }

        /// <summary>
        /// Any non-zero percent value, positive or negative, marks the bonus as percentage-based.
        /// </summary>
        public bool IsPercentage()
        {
            return m_propertyPercentValue != 0;
        }

        /// <summary>
        /// Picks the percent value when it is non-zero, otherwise the flat value. For example,
        /// percent 0 and flat 50 give 50, while percent 10 and flat 50 give 10 and the flat amount
        /// is not returned.
        /// </summary>
        public int Value
        {
            get { return IsPercentage() ? m_propertyPercentValue : m_propertyValue; }
        }

        /// <summary>
        /// Compares the type's propertyTypeId with the enum's integer value, so the enum numbers
        /// must match the table IDs.
        /// </summary>
        public bool IsSameProperty(ePropertyTypeData iePropertyTypeData)
        {
            return m_propertyType.propertyTypeId.Equals((int)iePropertyTypeData);
        }
    }

    /// <summary>
    /// Unlike the slot properties above, this is rebuilt on every read and not cached, so each call
    /// returns a new list of new FateProperty objects. A slot whose type is null is skipped even if
    /// its percent or flat value is non-zero. The list therefore holds 0 to 3 entries in slot
    /// order.
    /// </summary>
    public List<FateProperty> FatePropertys
    {
        get
        {
            List<FateProperty> l_list = new List<FateProperty>(3);
            if (propertyType1 != null)
                l_list.Add(new FateProperty(propertyType1, propertyPercentValue1, propertyValue1));
            if (propertyType2 != null)
                l_list.Add(new FateProperty(propertyType2, propertyPercentValue2, propertyValue2));
            if (propertyType3 != null)
                l_list.Add(new FateProperty(propertyType3, propertyPercentValue3, propertyValue3));

            return l_list;
        }
    }
}
