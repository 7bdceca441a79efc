/*
 * Models one astrolabe: a level, a row of gem slots and per-level property entries, with settings
 * pulled from SettingsModule by ID and by the astrolabe's color group. Assigning the gem array
 * recomputes how many slots, counted from slot 1, hold a gem whose color matches that slot's
 * required color, and that run decides which single unlocked level is launching. OnEquipGemEvent
 * and OnAstrolabeUpgrage change gems or level and then refresh the per-level flags. Gem changes
 * also rebuild the launching property list and the summed gem property list. Astrolabe.Null
 * sidesteps this with preset empty lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>星盤</summary>
public class Astrolabe : IComparable<Astrolabe>
{
    /// <summary>空的星盤，預設為這個值</summary>
    public static readonly Astrolabe Null = new Astrolabe();

    /// <summary>
    /// Used only for Null; the preset empty arrays let Properties_AstrLaunching and
    /// Properties_EquipGem return without calling their update methods, which need the settings
    /// array and gems this instance never gets.
    /// </summary>
    private Astrolabe()
    {
        m_aryOfLaunchingAstrProperties = PropertyTypeWithValue.ZeroArry();
        m_aryOfEquipGemProperties = PropertyTypeWithValue.ZeroArry();
    }

    /// <param name="iAryOfGemstone">長度為6的陣列，代表六個槽，若該槽沒有寶石，传入 Gemstone.Empty</param>
    public Astrolabe(int iID, byte iLv, int iRoleID, int iRole_SerialID, bool iIsEquip, Gemstone[] iAryOfGemstone)
    {
        // ID and m_Lv must be set before EquipGemstone, because its setter reads Setting (found by
        // ID) and the slots unlocked at m_Lv.
        ID = iID;
        m_Lv = iLv;
        RoleMainID = iRoleID;
        RoleSerailID = iRole_SerialID;
        EquipGemstone = iAryOfGemstone;
        IsEquip = iIsEquip;

        //== 把解锁属性存起来
        m_AstrPropertySettings = new AstrPropertyDataWithLevel[RPS_Const.MaxAstrolableLv];
        // Level 1 gets no unlock data because there is no step to reach it; levels 2 to 5 get the
        // data for reaching that level. IsLaunching uses the matched run the EquipGemstone setter
        // has just computed.
        SetAstrPropertyDataWithLevel(1, Setting.astrPropertyIDLV1, null);
        SetAstrPropertyDataWithLevel(2, Setting.astrPropertyIDLV2, Setting.unlockToLV2);
        SetAstrPropertyDataWithLevel(3, Setting.astrPropertyIDLV3, Setting.unlockToLV3);
        SetAstrPropertyDataWithLevel(4, Setting.astrPropertyIDLV4, Setting.unlockToLV4);
        SetAstrPropertyDataWithLevel(5, Setting.astrPropertyIDLV5, Setting.unlockToLV5);
    }

    #region IComparable
    /// <summary>
    /// Sorts by role serial ID, then by astrolabe ID: (serial 2, ID 9) comes before (serial 3, ID
    /// 1). Being explicit, it is reached only through IComparable&lt;Astrolabe&gt;, as in
    /// List.Sort.
    /// </summary>
    int IComparable<Astrolabe>.CompareTo(Astrolabe iNextAstrolable)
    {
        int diff = this.RoleSerailID.CompareTo(iNextAstrolable.RoleSerailID);
        if (diff == 0)
            return this.ID.CompareTo(iNextAstrolable.ID);
        else
            return diff;
    }
    #endregion

    public static implicit operator Astrolabe(com.teldatia.game.protobuf.GemPlateClass iGemPlateClass)
    {
        // A state of 1 in the message means equipped; the level is narrowed to a byte and the gem
        // order is translated into the gem array.
        return new Astrolabe(iGemPlateClass.gemPlateID, (byte)iGemPlateClass.gemPlateLV, iGemPlateClass.partnerID, iGemPlateClass.serialID,
            iGemPlateClass.state == 1, Gemstone.GetLzt_TranslateOf(iGemPlateClass.gemOrder).ToArray());
    }

    public AstrolabeData Setting
    {
        get
        {
            // Finds the AstrolabeData row whose astrolabeID equals ID; First throws
            // InvalidOperationException when none matches.
            if (m_AstrolabeSetting == null)
            {
                return Singleton<SettingsModule>.Ins.GetSettingsData<AstrolabeData>()
                    .Where((_AstrolabeData) => { return _AstrolabeData.astrolabeID == this.ID; }).First();
            }
            return m_AstrolabeSetting;
        }
    }
    private AstrolabeData m_AstrolabeSetting;

    public int ID { get; private set; }

    /// <summary>Astrolabe綁定的 RoleMain 唯一識別ID</summary>
    public int RoleMainID { get; private set; }

    /// <summary>對應到 Role 的序號</summary>
    public int RoleSerailID { get; private set; }

    /// <summary>NOTE: Awake清單中的星盤，基本上是裝備狀態</summary>
    public bool IsEquip { get; private set; }

    /// <summary>傳入長度為6的陣列，其中若沒有寶石則放 Gemstone.Empty</summary>
    public Gemstone[] EquipGemstone
    {
        get
        {
            return m_AryOfEquipGemstone;
        }
        private set
        {
            m_AryOfEquipGemstone = value;
            // Every gem change must pass through this setter so the matched run is recomputed; it
            // reads m_Lv, so that must already hold the level the run is measured against.
            m_LaunchingAstrLv = GetLaunchingAstrLevel();
        }
    }
    private Gemstone[] m_AryOfEquipGemstone;

    /// <summary>星盤各等級對應的 星盤屬性 ( <see cref="AstrPropertyDataWithLevel"/> )</summary>
    public AstrPropertyDataWithLevel[] AstrPropertySettings
    {
        get
        {
            return m_AstrPropertySettings;
        }
    }
    private AstrPropertyDataWithLevel[] m_AstrPropertySettings;

    /// <summary>此星盤等級</summary>
    public int GetLevel()
    {
        return m_Lv;
    }
    private byte m_Lv;

    /// <summary>發動狀態中，星盤的等級。最小值為 0，若為 0 代表未發動</summary>
    private byte m_LaunchingAstrLv;

    /// <summary>取得亮起的星盤等級</summary>
    private byte GetLaunchingAstrLevel()
    {
        // Takes the color entries of every slot unlocked at the current level, each naming a
        // 1-based slot number and the color it wants.
        var aryEnabled_AstrColorData = GetAry_AstrColor_byLevelOf(m_Lv).ToArray();
        int count_Enabled_AstrColor = aryEnabled_AstrColorData.Length;
        // Indexed by slot position rather than entry order, so the unlocked slot numbers must run
        // from 1 to the entry count.
        bool[] chkIfCorrect = new bool[count_Enabled_AstrColor];
        for (int i = 0; i < count_Enabled_AstrColor; i++)
        {
            AstrColorListData indexdata = aryEnabled_AstrColorData[i];
            int position = indexdata.slotSeriesNumber - 1;
            bool correct = false;
            // An empty slot counts as a mismatch.
            if (EquipGemstone[position].IsExistGemstone)
                correct = (EquipGemstone[position].Setting.ColorID == indexdata.colorOfSlot);
            chkIfCorrect[position] = correct;
        }
        // Counts the leading run of matches from slot 1 and stops at the first miss: matches
        // T,T,F,T,T give 2, even though four slots match.
        byte serialCorrectLength = 0;
        foreach (bool correct in chkIfCorrect)
        {
            if (correct)
                serialCorrectLength++;
            else break;
        }
        // The result is a slot count, which IsLaunching compares with each level's cumulative slot
        // count.
        return serialCorrectLength;
    }

    /// <summary>取得此星盤所有的 AstrPropertyDataWithLevel </summary>
    private void SetAstrPropertyDataWithLevel(byte iLevel, AstrPropertyData iPropertyData, AstrUnlockData iUnlockData)
    {
        int aryIdx = iLevel - 1;
        // IsUnlock and IsLaunching are snapshots; UpdataAstrPropertyDataWithLevel must recompute
        // them after a level or gem change.
        m_AstrPropertySettings[aryIdx] = new AstrPropertyDataWithLevel()
        {
            Level = iLevel,
            PropertyData = iPropertyData,
            UnlockItemData = iUnlockData,
            IsUnlock = (iLevel <= m_Lv),
            IsLaunching = IsLaunching(iLevel),
            AstrolabeName = this.Setting.name,
        };
    }

    /// <summary>
    /// At most one level passes: cumulative slot counts never fall as level rises, so every higher
    /// level fails the slot test and every lower one fails the next-level test. With no matching
    /// gems, only a level with zero unlocked slots can pass.
    /// </summary>
    private bool IsLaunching(byte iLv)
    {
        // The launching level is the highest unlocked level whose cumulative slots all lie in the
        // matched run. Example: if levels up to 2 unlock 3 slots, levels up to 3 unlock 5 and 4
        // gems match, level 2 launches.
        return iLv <= m_Lv && GetAry_AstrColor_byLevelOf(iLv).Count() <= m_LaunchingAstrLv
            && (iLv == m_Lv || GetAry_AstrColor_byLevelOf((byte)(iLv + 1)).Count() > m_LaunchingAstrLv);
    }

    private IEnumerable<AstrColorListData> GetAry_AstrColor_byLevelOf(byte iLv)
    {
        // Cumulative: entries whose unlock level is at or below iLv, so counts grow with level.
        // The query is deferred and is filtered again each time it is counted or enumerated.
        return AstrSlotColorList.Where((AstrColorListData idata) => { return idata.astrolabeLV <= iLv; });
    }

    private AstrColorListData[] AstrSlotColorList
    {
        get
        {
            // Filtered once by the astrolabe's color group, then cached for the object's life.
            if (m_aryOfColorList == null)
            {
                var settingAstrColorList = Singleton<SettingsModule>.Ins.GetSettingsData<AstrColorListData>();
                m_aryOfColorList = settingAstrColorList
                    .Where((AstrColorListData data) => { return data.colorGroup == this.Setting.colorSetOfAstrolabe; })
                    .ToArray();
            }
            return m_aryOfColorList;
        }
    }
    private AstrColorListData[] m_aryOfColorList;

    /// <summary>輸入星盤等級，可以取得其對應的屬性</summary>
    public PropertyTypeWithValue[] GetPropertyTypeDataBy(int iAstrolabeLv)
    {
        var properies = new List<PropertyTypeWithValue>();
        // Level is 1-based; iAstrolabeLv - 1 must be a valid index into the settings array.
        AstrPropertyData astrPropertyData = m_AstrPropertySettings[iAstrolabeLv - 1].PropertyData;

        // A type id of 0 marks an unused slot and is skipped, so the result holds zero to six
        // entries in slot order.
        if (astrPropertyData.propertyType1.propertyTypeId != 0)
            properies.Add(new PropertyTypeWithValue() { id = astrPropertyData.propertyType1.propertyTypeId, name = astrPropertyData.propertyType1.name, value = astrPropertyData.propertyValue1 });

        if (astrPropertyData.propertyType2.propertyTypeId != 0)
            properies.Add(new PropertyTypeWithValue() { id = astrPropertyData.propertyType2.propertyTypeId, name = astrPropertyData.propertyType2.name, value = astrPropertyData.propertyValue2 });

        if (astrPropertyData.propertyType3.propertyTypeId != 0)
            properies.Add(new PropertyTypeWithValue() { id = astrPropertyData.propertyType3.propertyTypeId, name = astrPropertyData.propertyType3.name, value = astrPropertyData.propertyValue3 });

        if (astrPropertyData.propertyType4.propertyTypeId != 0)
            properies.Add(new PropertyTypeWithValue() { id = astrPropertyData.propertyType4.propertyTypeId, name = astrPropertyData.propertyType4.name, value = astrPropertyData.propertyValue4 });

        if (astrPropertyData.propertyType5.propertyTypeId != 0)
            properies.Add(new PropertyTypeWithValue() { id = astrPropertyData.propertyType5.propertyTypeId, name = astrPropertyData.propertyType5.name, value = astrPropertyData.propertyValue5 });

        if (astrPropertyData.propertyType6.propertyTypeId != 0)
            properies.Add(new PropertyTypeWithValue() { id = astrPropertyData.propertyType6.propertyTypeId, name = astrPropertyData.propertyType6.name, value = astrPropertyData.propertyValue6 });
        return properies.ToArray();
    }

    /// <summary>取得當前等級解鎖的星坑數量，從最下面排序數上去</summary>
    public int UnlockSlotCount
    {
        get
        {
            // Counts the slots whose unlock level is at or below the current level.
            return GetAry_AstrColor_byLevelOf(m_Lv).Count();
        }
    }

    /// <summary>更換寶石</summary>
    /// <param name="iIdx_Position">單位是位置的Idx， 0 ~ 5</param>
    /// <param name="iEquipGem">空的為 Gemstone.Empty</param>
    public void OnEquipGemEvent(int iIdx_Position, Gemstone iEquipGem)
    {
        // The array is changed in place and then assigned back to itself only to trigger the
        // setter's recompute of the matched run.
        var gemstoneList = this.EquipGemstone;
        gemstoneList[iIdx_Position] = iEquipGem;
        this.EquipGemstone = gemstoneList;
        // Order matters: the flags need the fresh run, and UpdateLaunchingAstrProperties then
        // picks the entry whose IsLaunching flag is set.
        UpdataAstrPropertyDataWithLevel();
        UpdateLaunchingAstrProperties();
        // Gem property totals are rebuilt from every slot.
        UpdateEquipGemProperties();
    }

    /// <summary>星盤升級事件的處理</summary>
    public void OnAstrolabeUpgrage()
    {
        // Copies the gems into an array one longer, with Gemstone.Empty at the end, so each
        // existing position keeps its gem.
        int lastCount = this.EquipGemstone.Length;
        var equipGemstone = new Gemstone[lastCount + 1];
        System.Array.Copy(this.EquipGemstone, equipGemstone, lastCount);
        equipGemstone[lastCount] = Gemstone.Empty;
        this.EquipGemstone = equipGemstone;
        // The setter measured the run before this increment, against the slots of the old level.
        m_Lv++;
        // Refreshes IsUnlock so the new level counts as unlocked.
        UpdataAstrPropertyDataWithLevel();
    }

    private void UpdataAstrPropertyDataWithLevel()
    {
        // Both flags come from m_Lv and m_LaunchingAstrLv, so those must be current before this
        // runs.
        foreach (var _settingData in m_AstrPropertySettings)
        {
            _settingData.IsLaunching = IsLaunching(_settingData.Level);
            _settingData.IsUnlock = (_settingData.Level <= m_Lv);
        }
    }
    #region 星盤資源轉譯
    /// <summary>輸入編號，取得其對應的星坑資源名稱</summary>
    public string GetSlotResourceDataBy(byte iPositionID)
    {
        // iPositionID is the 1-based slot number; First throws if the color group has no such
        // slot.
        var data = AstrSlotColorList.Where((_data) => { return _data.slotSeriesNumber == iPositionID; }).First();
        return data.GetSlotResourceName();
    }

    /// <summary>星盤要求的等級</summary>
    public sbyte GetSlotRequestAstrLvBy(byte iPositionID)
    {
        var data = AstrSlotColorList.Where((_data) => { return _data.slotSeriesNumber == iPositionID; }).First();
        // The slot's unlock level, the same value GetAry_AstrColor_byLevelOf compares against.
        return data.astrolabeLV;
    }
    #endregion

    /// <summary>取得該星盤當前等級下一階所需的升級花費</summary>
    public AstrUnlockData GetUnlockSetting_AstrUpgrade()
    {
        int currentLv = m_Lv;
        // The index equals the current level, which selects the next level's entry: at level 2,
        // index 2 holds level 3 and its unlock data. When m_Lv equals the array length, the index
        // is out of range.
        return m_AstrPropertySettings[currentLv].UnlockItemData;
    }

    /// <summary>判斷某個星盤等級是否可以升級</summary>
    public bool IsRequestAstrLevelCanUpgrade(int iLevel)
    {
        // Reads the entry one level below iLevel: iLevel 3 reads index 1, level 2's IsUnlock.
        // iLevel must be at least 2.
        int _nextLvDataIndex = iLevel - 1 - 1;
        return m_AstrPropertySettings[_nextLvDataIndex].IsUnlock;
    }

    /// <summary>當前發動的星盤屬性狀態 (可能為空)，iter item = 屬性類別id & 數值</summary>
    public PropertyTypeWithValue[] Properties_AstrLaunching
    {
        get
        {
            // Null only on instances from the public constructor before their first update;
            // OnEquipGemEvent also refreshes this list.
            if (m_aryOfLaunchingAstrProperties == null)
                UpdateLaunchingAstrProperties();

            return m_aryOfLaunchingAstrProperties;
        }
    }
    /// <summary>當前發動的星盤屬性</summary>
    private AstrPropertyDataWithLevel LaunchingAstrProperty()
    {
        var data = AstrPropertySettings.Where((iProperty) => { return iProperty.IsLaunching; }).ToArray();
        // More than one launching entry logs a warning and falls through to null, the same result
        // as none.
        if (data.Length > 1)
        {
            UnityEngine.Debug.LogWarning("Error Lauchy AstrProperty amount : " + data.Length);
        }
        else if (data.Length == 1)
        {
            return data[0];
        }
        return null;
    }

    /// <summary>內部使用，透過檢查有效的星盤等級並查詢資料庫，轉換出對應的AstrProperty，並做過資料處理。</summary>
    private void UpdateLaunchingAstrProperties()
    {
        var launchingAstrData = LaunchingAstrProperty();
        if (launchingAstrData != null)
        {
            // Rebuilt only when the launching level changes; m_cacheLv 0 means none, since levels
            // start at 1.
            if (launchingAstrData.Level != m_cacheLv)
            {
                m_cacheLv = launchingAstrData.Level;
                m_aryOfLaunchingAstrProperties = GetPropertyTypeDataBy(launchingAstrData.Level);
            }
        }
        else
        {
            m_cacheLv = 0;
            m_aryOfLaunchingAstrProperties = PropertyTypeWithValue.ZeroArry();
        }
    }
    private byte m_cacheLv;
    private PropertyTypeWithValue[] m_aryOfLaunchingAstrProperties;

    /// <summary>所有裝備的寶石屬性總和 (可能為空)，iter item = 屬性類別id & 數值</summary>
    public PropertyTypeWithValue[] Properties_EquipGem
    {
        get
        {
            if (m_aryOfEquipGemProperties == null)
                UpdateEquipGemProperties();

            return m_aryOfEquipGemProperties;
        }
    }
    private void UpdateEquipGemProperties()
    {
        // Example: gems giving {id 1: 10} and {id 1: 5, id 4: 3} total [id 1: 15, id 4: 3], with
        // each name taken from the first gem carrying that id.
        var temp_AryProperties = new List<PropertyTypeWithValue>();
        // 刷新所有 Gem
        foreach (Gemstone gem in EquipGemstone)
        {
            foreach (var pro in gem.Get_CacheProperties())
            {
                // BinarySearch compares by id only, which keeps the list sorted by id; a miss
                // returns the complement of the insertion point.
                int findIdx = temp_AryProperties.BinarySearch(pro);
                if (findIdx >= 0)
                {
                    // Adds into the stored entry, a copy, so the gems' own cached values stay.
                    temp_AryProperties[findIdx].value += pro.value;
                }
                else
                {
                    // ~findIdx turns the negative result back into the insertion point that keeps
                    // id order.
                    temp_AryProperties.Insert(~findIdx, new PropertyTypeWithValue() { id = pro.id, name = pro.name, value = pro.value });
                }
            }
        }
        m_aryOfEquipGemProperties = temp_AryProperties.ToArray();
    }
    private PropertyTypeWithValue[] m_aryOfEquipGemProperties;
}
