/*
 * Holds one costume's ID, serial ID and state, and loads its CostumesData row by primary key on
 * first use. Property lists, sale price and currency, owning role and unlock quality all read from
 * that row or pass this costume to other modules.
 */
using System.Collections.Generic;

/// <summary>
/// 時裝資料項
/// </summary>
public class Costume
{
    /// <summary>
    /// Filled by the first CostumesDataSetting read that finds a row.
    /// </summary>
    private CostumesData m_CostumeSettings;

    public Costume(int icostumeid, int icostumeSid, eCostumeState iState)
    {
        this.costumeID = icostumeid;
        this.costumeSID = icostumeSid;
        this.costumeState = iState;
    }

    public CostumesData CostumesDataSetting
    {
        get
        {
            if (m_CostumeSettings == null)
            {
                // When no row has this costumesID, an error is logged and null is returned. The
                // field stays null, so the next read tries again, and callers such as
                // GetCostumeProperty then throw on the null.
                m_CostumeSettings = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<CostumesData>(
                ExcelEnum.CostumesData.costumesID, this.costumeID);
                if (m_CostumeSettings == null)
                {
                    UnityEngine.Debug.LogError("CostumesData物件的欄位CostumeSetting是null,  CostumeID = " + this.costumeID);
                }
            }
            return m_CostumeSettings;
        }
       
    }

    public List<PropertyTypeWithValue> GetCostumeProperty()
    {
        // Up to four properties are taken in slot order; a slot with a null type is skipped, and
        // each value is that slot's base value.
        CostumesPropertyData data = CostumesDataSetting.propertyID;
        List<PropertyTypeWithValue> properies = new List<PropertyTypeWithValue>();
        if (data.property1Type != null)
        {
            properies.Add(new PropertyTypeWithValue()
            {
                name = data.property1Type.name,
                id = data.property1Type.propertyTypeId,
                value = data.property1Base,
            });
        }

        if (data.property2Type != null)
        {
            properies.Add(new PropertyTypeWithValue()
            {
                name = data.property2Type.name,
                id = data.property2Type.propertyTypeId,
                value = data.property2Base,
            });
        }

        if (data.property3Type != null)
        {
            properies.Add(new PropertyTypeWithValue()
            {
                name = data.property3Type.name,
                id = data.property3Type.propertyTypeId,
                value = data.property3Base,
            });
        }

        if (data.property4Type != null)
        {
            properies.Add(new PropertyTypeWithValue()
            {
                name = data.property4Type.name,
                id = data.property4Type.propertyTypeId,
                value = data.property4Base,
            });
        }
        return properies;
    }
    /// <summary>
    /// 取得時裝販售的售價
    /// </summary>
    /// <returns></returns>
    public int GetSaleCost()
    {
        // ShowSaleTip and ShowSaleTipWhenNewToo use price slot 1, and every other sales type uses
        // slot 0. GetSaleItem picks the credit slot the same way, so price and currency stay
        // paired.
        switch (CostumesDataSetting.productSalesType)
        {
            case CostumeModule.ShowSaleTip:
            case CostumeModule.ShowSaleTipWhenNewToo:
                return CostumesDataSetting.unlockPrice1;
            default:
                return CostumesDataSetting.unlockPrice0;
        }
    }

    /// <summary>
    /// 取得時裝販售的貨幣道具
    /// </summary>
    /// <returns></returns>
    public Item GetSaleItem()
    {
        switch (CostumesDataSetting.productSalesType)
        {
            case CostumeModule.ShowSaleTip:
            case CostumeModule.ShowSaleTipWhenNewToo:
                return Singleton<ItemModule>.Ins.GetItem(CostumesDataSetting.unlockCredit1);
            default:
                return Singleton<ItemModule>.Ins.GetItem(CostumesDataSetting.unlockCredit0);
        }
    }

    public int GetUnlockQuality()   // 此時裝所屬的夥伴解鎖星級
    {
        // Delegates to CostumeModule, passing this costume.
        return Singleton<CostumeModule>.Ins.GetUnlockCostumeQuality(this);
    }

    /// <summary>時裝ID</summary>
    public int costumeID { get; private set; }

    /// <summary>
    /// Backs costumeSID, which unlike costumeID has a public setter.
    /// </summary>
    private int m_numberSerialID;
    /// <summary>時裝SID</summary>
    public int costumeSID
    {
        get { return m_numberSerialID; }
        set
        {
            m_numberSerialID = value;
        }
    }

    private eCostumeState m_costumeState;
    /// <summary>時裝狀態</summary>
    public eCostumeState costumeState
    {
        get { return m_costumeState; }
        set { m_costumeState = value; }
    }

    /// <summary>此時裝所屬夥伴</summary>
    public RoleMain GetRoleMain()
    {
       // The owning role is found by the settings row's belongRoleInfo field.
       return Singleton<RoleMainModule>.Ins.GetRoleByInfoID(CostumesDataSetting.belongRoleInfo);
    }

}
