/// <summary>
/// Holds one shop product listing exactly as passed to the constructor: store and product serial
/// IDs, item and set, purchase count and limit, currency, price, condition, shelf type and promo
/// text. Every property is read-only from outside except nowBuyCount.
/// </summary>
public class Store
{
    public Store(int iStoreID, int iProductSID, int iItemID, int iItemSet
        , int iNowBuyCount, int iMaxBuyCount, int iCurrencyType, int iPrice
        , string iCondition, int iShelfType, string iProductPromo)
    {
        storeID = iStoreID;
        productSID = iProductSID;
        itemID = iItemID;
        itemSet = iItemSet;
        nowBuyCount = iNowBuyCount;
        maxBuyCount = iMaxBuyCount;
        currencyType = iCurrencyType;
        price = iPrice;
        condition = iCondition;
        shelfType = iShelfType;
        productPromo = iProductPromo;
    }

    public int storeID
    {
        get;
        private set;
    }

    public int productSID
    {
        get;
        private set;
    }

    public int itemID
    {
        get;
        private set;
    }

    public int itemSet
    {
        get;
        private set;
    }

    /// <summary>
    /// This is the only property with a public setter, so the purchase count can be updated after
    /// construction.
    /// </summary>
    public int nowBuyCount
    {
        get;
        set;
    }

    public int maxBuyCount
    {
        get;
        private set;
    }

    public int currencyType
    {
        get;
        private set;
    }

    public int price
    {
        get;
        private set;
    }

    public string condition
    {
        get;
        private set;
    }

    public int shelfType
    {
        get;
        private set;
    }

    public string productPromo
    {
        get;
        private set;
    }
}
