/*
 * Represents one gemstone in the bag: an ID whose settings row is loaded lazily, a level,
 * accumulated experience and a serial number. PromoteExp spends experience in whole nextLvExp
 * chunks and raises Lv up to the module's max level. It then rebuilds the property array that
 * Get_CacheProperties serves. GetPromoteLevel runs the same level-up arithmetic as a preview
 * without changing the gem, and the SetExpBarRate overloads turn that preview into fill amounts
 * for a current bar and a preview bar. Implicit conversions map to and from the protobuf gem
 * messages, with the shared Empty instance returned for any message whose gemID is not positive.
 */
using System.Collections.Generic;
using com.teldatia.game.protobuf;

public class Gemstone : BagGoods
{
    /// <summary>
    /// Shared sentinel with ID 0; both message conversions return this same instance for a
    /// non-positive gemID, and IsExistGemstone compares against it.
    /// </summary>
    public static Gemstone Empty = new Gemstone(0, 0, 0, 0);   //  0 表沒寶石在上面
    public static string Str_Max = "Max";
    GemstoneData m_GemstoneData;
    int m_exp;
    PropertyTypeWithValue[] m_cache_GemProperties;
    /// <summary>
    /// Fill ratio saved by the single-bar SetExpBarRate; the preview overloads reuse it as the
    /// current bar when no level is gained, so it is 0 until that overload has run.
    /// </summary>
    float m_rate;

    public Gemstone(int iID, byte iLv, int iExp, int iSerialID)
    {
        ID = iID;
        Lv = iLv;
        m_exp = iExp;
        SerialID = iSerialID;

        // Reading Setting here performs the settings lookup during construction, so every gem
        // holds its row from the start.
        Star = (byte)Setting.star;      // Note ,這隻 Star 非常不合理，會拉長 database 形象
    }

    public Gemstone(int iID, byte iLv)
        : this(iID, iLv, 0, -1)
    { }


    public GemstoneData Setting
    {
        get
        {
            // Loaded once and kept, so later Lv changes never reload it; ID 0 gets a default
            // GemstoneData instead of a lookup.
            if (m_GemstoneData == null)
                m_GemstoneData = ID > 0 ? Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<GemstoneData>(ExcelEnum.GemstoneData.stoneID, ID) : new GemstoneData();
            return m_GemstoneData;
        }
    }

    public int ID { get; private set; }  //  "ID=0 : 是重設定寶石的ID : used for 寶石發行請求"
    public byte Lv { get; private set; }
    public byte Star { get; private set; }
    /// <summary>
    /// 唯一ID
    /// </summary>
    public int SerialID { get; private set; }


    public void PromoteExp(int iExp)
    {
        PromoteLv(iExp);
    }

    private void PromoteLv(int iExp)
    {
        m_exp += iExp;
        byte promoteCount = 0;

        // Example with nextLvExp 100: m_exp 80 plus 150 is 230, and the loop subtracts 100 twice,
        // leaving 30 and promoteCount 2, unless the max level is reached first, which stops the
        // loop with the rest left in m_exp.
        while (IsLevelUp)
        {
            m_exp = m_exp - Setting.nextLvExp;

            if (IsPromoteToMaxLv(++promoteCount))
                break;
        }

        // Lv is raised only after the loop because IsPromoteToMaxLv adds the pending count to the
        // unchanged Lv; the cache refresh keeps Get_CacheProperties in step with the new level.
        Lv += promoteCount;
        Update_CacheProperties();
    }

    bool IsPromoteToMaxLv(int iLv)
    {
        // True when Lv plus the pending promotion count reaches the module's max level; passing 0
        // tests the current level.
        return (iLv + Lv) >= Singleton<GemstoneModule>.Ins.GetGemMaxLv();
    }

    public bool IsLevelUp { get { return m_exp >= Setting.nextLvExp; } }
    public bool IsMaxLv { get { return IsPromoteToMaxLv(0); } }
    public bool IsExistGemstone { get { return this != Empty; } }

    public int GetMainPropertyValue()
    {
        // Level 1 yields the base value; for example base 10, 3 per level and Lv 4 give 10 + 3 * 3
        // = 19.
        return Setting.mainPropertyBaseValue + ((Lv - 1) * Setting.mainExtraValuePerLv);
    }


    public int GetSecondPropertyValue()
    {
        return Setting.propertyBaseValue2 + ((Lv - 1) * Setting.extraValue2PerLv);
    }

    public int GetThirdPropertyValue()
    {
        return Setting.propertyBaseValue3 + ((Lv - 1) * Setting.extraValue3PerLv);
    }

    public PropertyTypeWithValue[] GetPropertyTypeData()
    {
        List<PropertyTypeWithValue> lzt_GemProperties = new List<PropertyTypeWithValue>();

        // Each slot is added only when its property ID is positive, so the array holds zero to
        // three entries in main, second, third order.
        if (Setting.MainPropertyID > 0)
            lzt_GemProperties.Add(new PropertyTypeWithValue
            {
                id = Setting.MainPropertyID,
                name = Setting.MainPropertyName,
                value = GetMainPropertyValue(),
            });

        if (Setting.SecondPropertyID > 0)
            lzt_GemProperties.Add(new PropertyTypeWithValue
            {
                id = Setting.SecondPropertyID,
                name = Setting.SecondPropertyName,
                value = GetSecondPropertyValue(),
            });

        if (Setting.ThirdPropertyID > 0)
            lzt_GemProperties.Add(new PropertyTypeWithValue
            {
                id = Setting.ThirdPropertyID,
                name = Setting.ThirdPropertyName,
                value = GetThirdPropertyValue(),
            });

        return lzt_GemProperties.ToArray();
    }


    public PropertyTypeWithValue[] Get_CacheProperties()
    {
        // Built on first request and rebuilt after each PromoteLv.
        if (m_cache_GemProperties == null)
            Update_CacheProperties();
        return m_cache_GemProperties;
    }

    void Update_CacheProperties()
    {
        m_cache_GemProperties = GetPropertyTypeData();
    }

    /// <summary>
    /// for server side processing
    /// </summary>
    /// <param name="iGem"></param>
    public static implicit operator GemClass(Gemstone iGem)
    {
        return new GemClass
        {
            serialID = iGem.SerialID,
            gemID = iGem.ID,
            gemLV = iGem.Lv,
            gemExp = iGem.m_exp,
        };
    }

    public static implicit operator Gemstone(GemClass iGemClz)
    {
        // A non-positive gemID maps to Empty rather than to a new object, so callers can test
        // IsExistGemstone.
        return iGemClz.gemID > 0 ?
            new Gemstone(iGemClz.gemID, (byte)iGemClz.gemLV, iGemClz.gemExp, iGemClz.serialID)
            : Empty;
    }

    public static implicit operator Gemstone(GemOrderClass iGemOrderClz)
    {
        // Order messages carry no serial, so the gem gets serial 0.
        return iGemOrderClz.gemID > 0 ?
            new Gemstone(iGemOrderClz.gemID, (byte)iGemOrderClz.gemLV, iGemOrderClz.gemExp, 0)
            : Empty;
    }

    public static List<GemClass> GetLzt_TranslateOf(List<Gemstone> iLztOfGems)
    {
        return GetLzt_TranslateOf(iLztOfGems.ToArray());
    }

    public static List<GemClass> GetLzt_TranslateOf(Gemstone[] iLztOfGems)
    {
        List<GemClass> lzt_GemsClz = new List<GemClass>();

        // Each element goes through the implicit GemClass conversion above.
        foreach (Gemstone gem in iLztOfGems)
            lzt_GemsClz.Add(gem);
        return lzt_GemsClz;
    }

    public static List<Gemstone> GetLzt_TranslateOf(List<GemOrderClass> iLztOfGems)
    {
        List<Gemstone> lzt_GemsClz = new List<Gemstone>();

        foreach (GemOrderClass iGemOrder in iLztOfGems)
            lzt_GemsClz.Add(iGemOrder);

        return lzt_GemsClz;
    }

    /// <summary>
    /// Level promote support? 
    /// </summary>
    byte GetPromoteLevel(ref int iGainExp, out bool iIsMax)
    {
        iIsMax = false;
        // Works on local copies of m_exp and the level count, so the gem is not changed; only
        // iGainExp is rewritten to the experience left after the last counted level.
        if (iGainExp <= 0) return 0;

        int iExpSetting = Setting.nextLvExp;
        int iExpHasUsed = m_exp;

        byte promoteLevel = 0;

        while (true)
        {
            // 經驗值還不夠升級
            if (iGainExp + iExpHasUsed < iExpSetting)
                break;

            //  尚未升第一級
            if (iExpHasUsed > 0)
            {
                // The first level only needs the part of nextLvExp that m_exp does not already
                // cover, and later levels cost the full amount. Example: m_exp 30, need 100, gain
                // 150: the first pass leaves 80 and level 1, then 80 < 100 stops.
                iGainExp = iGainExp - (iExpSetting - iExpHasUsed);
                iExpHasUsed = 0;
            }
            else
                iGainExp = iGainExp - iExpSetting;

            // Reaching the max level ends the loop with iIsMax set, leaving any surplus in
            // iGainExp.
            if (IsPromoteToMaxLv(++promoteLevel))
            {
                iIsMax = true;
                break;
            }
        }
        return promoteLevel;
    }



    float GetRateforExpBar(int iExp)
    {
        return (float)iExp / (float)Setting.nextLvExp;
    }



    public bool Mark { get; set; }


    //  與 myGem 有關的
    public void SetExpBarRate(UnityEngine.UI.Image iTrulyBar)
    {
        // At max level the bar is drawn full and m_rate is reset to 0.
        if (IsMaxLv)
        {
            m_rate = 0;
            iTrulyBar.fillAmount = 1f;
        }
        else
        {
            m_rate = GetRateforExpBar(m_exp);
            iTrulyBar.fillAmount = m_rate;
        }
    }


    // 與 myGemBag 有關的
    public int SetExpBarRate(int iGainExp, out byte iPromoteLv, out bool iIsMaxLv, UnityEngine.UI.Image iRevealBar, UnityEngine.UI.Image iTrulyBar)
    {
        iPromoteLv = GetPromoteLevel(ref iGainExp, out iIsMaxLv);

        if (iIsMaxLv)
        {
            // gem (ex  Older) 達到 max >>> gain exp : 49 needed 150 >>> preview gem : Max level
            iRevealBar.fillAmount = 1f;
            // At max the surplus experience from GetPromoteLevel is returned; otherwise the method
            // returns 0.
            return iGainExp;
        }

        // After a promotion the current bar restarts empty; the preview bar adds the remaining
        // experience as a fraction of nextLvExp, e.g. m_rate 0.3 with 50 of 100 left gives 0.8.
        float barTruly = iPromoteLv > 0 ? 0f : m_rate;
        iTrulyBar.fillAmount = barTruly;
        iRevealBar.fillAmount = barTruly + GetRateforExpBar(iGainExp);

        return 0;
    }


    //  再延展 強迫改掉 .GetPromoteLevel 的疊加 expr 法
    public bool IsOverflowExp(int iGainExp, out byte iPromoteLv, out int iRemainExp)
    {
        bool iIsMaxLv;
        iPromoteLv = GetPromoteLevel(ref iGainExp, out iIsMaxLv);
        // Hands back the level count and leftover so the four-argument SetExpBarRate can draw the
        // bars later.
        iRemainExp = iGainExp;
        return iIsMaxLv;
    }

    public void SetExpBarRate(byte iPromoteLv, int iRemainExp, UnityEngine.UI.Image iRevealBar, UnityEngine.UI.Image iTrulyBar)
    {
        // Uses Lv plus the level count from IsOverflowExp for the max test, then fills the bars
        // the same way as the overload above.
        if (!IsPromoteToMaxLv(iPromoteLv))
        {
            float barTruly = iPromoteLv > 0 ? 0f : m_rate;
            iTrulyBar.fillAmount = barTruly;
            iRevealBar.fillAmount = barTruly + GetRateforExpBar(iRemainExp);
        }
        else
            iRevealBar.fillAmount = 1f;
    }


    public Gemstone PromoteStar()
    {
        // The promoted gem takes the target stone ID, restarts at level 1 with 0 experience and
        // keeps this gem's serial.
        if (Setting.IsCanPromote)
            return new Gemstone(Setting.promoteStarTarget.stoneID, (byte)1, 0, SerialID);
        else
        {
            UnityEngine.Debug.LogWarning("Cant promote star for this GemID : " + ID);
            return Gemstone.Empty;
        }

    }

    /// <summary>
    /// for view response
    /// </summary>
    /// <param name="iStuffGem"></param>
    /// <returns></returns>
    public Gemstone Toned(Gemstone iStuffGem)
    {
        return Singleton<GemstoneModule>.Ins.GetReviewTonedGem(this, iStuffGem);
    }

    public int GetProvideExp()
    {
        return Setting.expOfProvide;
    }

    public int GetSellPrice()
    {
        return Setting.sellingPrice;
    }

    public bool IsCanPromote { get { return Setting.IsCanPromote; } }


    public Gemstone GetReviewPromoteGem()
    {
        // Preview only: same target as PromoteStar but with serial 0 and no IsCanPromote check.
        return new Gemstone(Setting.promoteStarTarget.stoneID, 1, 0, 0);
    }

    public string GetStr_NameOfEmbellish()
    {
        return Setting.name + GetStr_GemstoneLv_withPlus();
    }

    public string GetStr_GemstoneLv(byte iProtomoteLv = 0)
    {
        // Example with max 10: Lv 3 and iProtomoteLv 2 give "5", while Lv 8 and 2 give Str_Max.
        return IsPromoteToMaxLv(iProtomoteLv) ? Str_Max : (Lv + iProtomoteLv).ToString();
    }

    public string GetStr_GemstoneLv_withPlus()
    {
        var str_lv = GetStr_GemstoneLv();
        // At max the text is only Str_Max; otherwise it gets a plus prefix, such as "+3".
        return IsMaxLv
            ? str_lv
            : string.Format("+{0}", str_lv);
    }

    public bool IsSameColorOf(Gemstone iGem)
    {
        // Compares the ColorID of both gems' settings rows.
        return Setting.ColorID == iGem.Setting.ColorID;
    }

}
