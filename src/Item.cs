/*
 * Represents a stack of one item type in the bag: serial, item ID and amount, with its settings
 * row loaded once by the constructor. Most properties read straight from that row. Amounts change
 * by merging another Item with the same itemID. BatchSellAmount holds a count to sell, which
 * RevertState clears and BatchSellGainMoney prices.
 */
using UnityEngine;
using com.teldatia.game.protobuf;


/// <summary>
/// 背包內使用道具
/// Item.cs
/// </summary>
public class Item : BagGoods
{
    ItemData m_ItemDataSetting;      // 道具屬性資料設定
    int m_amount;                                               // 道具數量

    public Item(ItemClass iItemClass)
    {
        serialID = iItemClass.itemSid;
        itemID = iItemClass.itemID;
        m_amount = iItemClass.itemAmount;
        SetItemDataSetting(itemID);
    }

    public Item(int iSerialID, int i_ID, int iAmount)
    {
        serialID = iSerialID;
        itemID = i_ID;
        m_amount = iAmount;
        SetItemDataSetting(i_ID);
    }

    /// <summary>
    /// The chained constructors default the serial to -1, and the single-argument form also sets
    /// the amount to 0.
    /// </summary>
    public Item(int i_ID, int iAmount)
        : this(-1, i_ID, iAmount)
    { }

    /// <summary>
    /// 預覽用的道具 (數量 0)
    /// </summary>
    public Item(int i_ID)
        : this(i_ID, 0)
    { }

    public static implicit operator Item(ItemClass iItemClass)
    {
        return new Item(iItemClass);
    }


    /// <summary>
    /// 付予道具工廠設定檔
    /// </summary>
    private void SetItemDataSetting(int i_ID)
    {
        // Called once per constructor; a missing row is logged and left null, and each later read
        // through ItemDataSetting logs again.
        if (m_ItemDataSetting == null)
        {
            m_ItemDataSetting = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ItemData>(ExcelEnum.ItemData.itemID, i_ID);
            if (m_ItemDataSetting == null)
            {
                Debug.LogError("ItemData物件的欄位ItemDataSetting是null,  itemID = " + i_ID);
            }
        }
    }

    public ItemData ItemDataSetting
    {
        get
        {
            if (m_ItemDataSetting == null)
            {
                Debug.LogError("ItemData物件的欄位ItemDataSetting是null,  itemID = " + itemID);
            }
            return m_ItemDataSetting;
        }
    }

    /// <summary>
    /// 道具的累積數量
    /// </summary>
    public void AddAmount(int serialID, int iAmount)
    {
        if (m_amount + iAmount > int.MaxValue)
            Debug.LogError("itemID = " + itemID + "欲設定數量：[" + iAmount + "],數量設定過多，可能造成溢出錯誤  > 上限");
        else
            m_amount += iAmount;
    }

    public void AddAmount(Item iItem)
    {
        // Merging is ignored when the item IDs differ; DecreaseAmount takes the same path with the
        // other item's amount negated.
        if (IsSameItemID(iItem))
            AddAmount(this.serialID, iItem.amount);
    }

    public void DecreaseAmount(Item iItem)
    {
        if (IsSameItemID(iItem))
            AddAmount(this.serialID, -1 * iItem.amount);
    }

    #region 共用屬性區over

    public string Name
    {
        get { return ItemDataSetting.name; }
    }

    //對應到資料庫Item的soldPrice  販賣的價格。若為負值展示空白
    public bool IsCanSell
    {
        // Sellable only when soldPrice is above the RPS_Const.NullDataOnSetting marker.
        get { return ItemDataSetting.soldPrice > RPS_Const.NullDataOnSetting; }
    }

    public eItemUseType eUseType
    {
        get { return (eItemUseType)ItemDataSetting.useType; }
    }

    public eQualityTypeData eQuality
    {
        get { return (eQualityTypeData)ItemDataSetting.GetQuality(); }
    }

    public bool IsSelectedSelfBox()
    {
        return ItemDataSetting.IsSelectedSelfType();
    }

    /// <summary>
    /// 道具ID是否一樣
    /// </summary>
    /// <param name="iItem"></param>
    /// <returns></returns>
    public bool IsSameItemID(Item iItem)
    {
        return itemID == iItem.itemID;
    }

    /// <summary>
    /// 能否開啟(抽卡、開寶箱)
    /// </summary>
    /// <returns></returns>
    public bool IsCanOpen()
    {
        return ItemDataSetting.IsCanOpen();
    }

    /// <summary>
    /// 是否為裝備碎片
    /// </summary>
    public bool IsEquipPieces()
    {
        return ItemDataSetting.IsEquipPieces();
    }

    /// <summary>
    /// 取得物品的圖片
    /// </summary>
    public string Asset_UIIcon
    {
        get { return ItemDataSetting.uiAssetID; }
    }
    #endregion over

    public int BatchSellAmount { get; set; }

    /// <summary>
    /// Runs the base reset first, then clears the batch count so no sell quantity stays pending.
    /// </summary>
    public override void RevertState()
    {
        base.RevertState();
        BatchSellAmount = 0;
    }


    /// <summary>
    /// Amount * sellingPrice
    /// </summary>
    /// <returns></returns>
    public int BatchSellGainMoney()
    {
        // Example: BatchSellAmount 3 with soldPrice 50 gives 150.
        return BatchSellAmount * ItemDataSetting.soldPrice;
    }

    /// <summary>
    /// 道具的序號
    /// </summary>
    public int serialID { get; private set; }

    public int itemID { get; private set; }
    /// <summary>
    /// 道具目前取得的數量
    /// </summary>
    public int amount { get { return m_amount; } }
}
