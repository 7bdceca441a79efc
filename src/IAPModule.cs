/*
 * Wraps an Android in-app purchase manager as a singleton game module and keeps the catalogues
 * that purchases are priced against: cash items, subscriptions and a store product list. Start
 * initialises the SDK and OnDestroy detaches it. BuyProduct stores the caller's callback, records
 * a purchase start and hands BuyProductFinished to the SDK. BuyProductFinished resolves a price
 * from cash items, gift packages and then subscriptions before reporting to tracking and to the
 * stored callback. The catalogue lists only grow through the Set methods, and lookups take the
 * first match. The module also builds a pay-info string and answers NPC dialog and subscription
 * settings queries from the settings module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.teldatia.game.protobuf;

public class IAPModule : DataModuleBase
{
    /// <summary>
    /// Resolves the shared instance through the Singleton helper, so every caller reaches the same
    /// catalogue lists and the same pending purchase callback.
    /// </summary>
    public static IAPModule Ins { get { return Singleton<IAPModule>.Ins; } }
    void Start()
    {
        // The SDK is initialised as soon as the component starts; the result is only logged here.
        Initialize(delegate(bool b)
        {
            Debug.Log("==============初始化金流 : " + b);
        });
    }

    void OnDestroy()
    {
        // Detaches the SDK listeners when the component is destroyed, pairing with the
        // initialisation done in Start.
        Remove();
    }

    /// <summary>
    /// All store calls go through this one manager: initialise, query, buy and remove. It also
    /// reports the id of the product just bought.
    /// </summary>
    IapAndroidManager iapSdk = new IapAndroidManager();		// IAP_Android 管理員

    List<string> _productsID = new List<string>();	// 商品資訊

    /// <summary>
    /// 內容不變
    /// </summary>
    public List<string> m_productsID
    {
        get
        {
            return _productsID;
        }
    }

    /// <summary>
    /// 內容會變(先初始為空)
    /// </summary>
    List<CashItemClass> _cashItemClassList = new List<CashItemClass>();

    public List<CashItemClass> m_cashItemClassList
    {
        get
        {
            return _cashItemClassList;
        }
    }


    List<SubscriptionClass> _subscriptionClassList = new List<SubscriptionClass>();
    public List<SubscriptionClass> m_subscriptionClassList
    {
        get
        {
            return _subscriptionClassList;
        }
    }

    /// <summary>
    /// Appends rather than replaces, so calling it twice with the same list leaves duplicates.
    /// Every lookup below returns the first match, so the earlier entry wins.
    /// </summary>
    public void SetCashItemClassList(List<CashItemClass> iCashItemClassList)
    {
        m_cashItemClassList.AddRange(iCashItemClassList);
    }
    /// <summary>
    /// Projects each item to its identifier in list order; an empty list gives an empty array. The
    /// gift and subscription versions below work the same way.
    /// </summary>
    public string[] GetCashItemSdkID(List<CashItemClass> iCashItemClassList)
    {
        return iCashItemClassList.Select(idata => idata.identifier).ToArray();
    }
    public string[] GetGifItemSdkID(List<GiftInfoClass> iGiftInfoClassList)
    {
        return iGiftInfoClassList.Select(idata => idata.identifier).ToArray();
    }

    public void SetSubscriptionClassList(List<SubscriptionClass> iSubscriptionClassList)
    {
        m_subscriptionClassList.AddRange(iSubscriptionClassList);
    }

    public string[] GetSubscriptionSdkID(List<SubscriptionClass> iSubscriptionClassList)
    {
        return iSubscriptionClassList.Select(idata => idata.identifier).ToArray();
    }
    /// <summary>
    /// 包月是否已有
    /// </summary>
    public List<int> m_haveSubscriptionIDList = new List<int>();

    public int isReceiveFristGift { get; set; }		// 是否領取首儲禮物

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    #region 要做測試
    private enum eIsBuy
    {
        no,
        yes
    }
    /// <summary>
    /// Stored as ints on the catalogue entries: no is 0 and yes is 1.
    /// </summary>
    private enum eIsDouble
    {
        no,
        yes
    }
    #endregion

    #region 內部方法
    /// <summary>
    /// 金流初始化
    /// </summary>
    public void Initialize(Action<bool> iCompleteCallBack)
    {
        // The SDK supplies initialisation as a coroutine, so it runs on this component and
        // finishes over later frames. iCompleteCallBack must not be null, because it is called
        // directly with the result.
        StartCoroutine(iapSdk.Initialize( delegate(bool iResult)
        {
          
            iCompleteCallBack(iResult);

        }));
    }

    /// <summary>
    /// 直接取得Android完整商品資訊(為求效率不要使用，需要再商品測試完畢再呼叫)
    /// </summary>
    public void GetAllProductList(string[] productIds, Action<bool> iCompleteCallBack)
    {
        iapSdk.GetAllProductList(productIds, iCompleteCallBack);
    }
    #endregion

    #region 一般情境
    /// <summary>
    /// 購買商品
    /// </summary>
    public void BuyProduct(string iProductId, int payAmount, int getVirtualAmount, Action<bool, string, string> iBuyProductCallBack)
    {
        // Only one pending callback is kept. A second BuyProduct before the first finishes
        // replaces the earlier caller, which is then never called back.
        m_BuyProductCallBack = iBuyProductCallBack;

        // The start is recorded before the SDK is asked to buy, so a start is tracked even when
        // the purchase later fails.
        Singleton<TrackingModule>.Ins.TrackPurchaseStarted(iProductId, payAmount, getVirtualAmount);

        iapSdk.BuyProduct(iProductId, BuyProductFinished);
    }

    private Action<bool, string, string> m_BuyProductCallBack;

    /// <summary>
    /// Called by the SDK when a purchase ends. On success the price is looked up in order: cash
    /// items, gift packages, then subscriptions. Each source returns null on a miss so the next is
    /// tried, and the first hit is parsed and tracked in TWD. Example: an id found only among
    /// subscriptions with price_nt "150" is tracked as 150.0 TWD.
    /// </summary>
    public void BuyProductFinished(bool iSuccess, string iSignature, string iOriginalJson)
    {
        if (iSuccess)
        {
            // The product id comes from the SDK, not from the argument given to BuyProduct.
            String productId = iapSdk.GetJustBuyProductId();
            String priceNt = GetPacketIAPStorePrice(productId);
            if (priceNt == null)
            {
                priceNt = Singleton<GiftPackageNetModule>.Ins.GetPriceNTDByIdentifier(productId);
            }
            if (priceNt == null)
            {
                priceNt = GetPacketSubscribePrice(productId);
            }

            if (priceNt != null)
            {
                // Double.Parse throws on text that is not a number, so price_nt values must be
                // numeric.
                Singleton<TrackingModule>.Ins.TrackPurchase(productId, "TWD", Double.Parse(priceNt));
            }
            else
            {
                Debug.LogError("購買的商品在一般、禮包、訂閱中找不到:" + productId);
                // Fallback when no catalogue knows the id: the store's own entry supplies currency
                // and price. If that entry is missing too, the purchase is tracked as failed even
                // though the SDK reported success.
                var productInfo = ProductList.FirstOrDefault(x => x.productId == productId);
                if (productInfo != null)
                {
                    Singleton<TrackingModule>.Ins.TrackPurchase(productInfo.productId, productInfo.Currency, productInfo.Price);
                }
                else
                {
                    Singleton<TrackingModule>.Ins.TrackPurchaseFailed(iSignature);
                }
            }
        }
        else
        {
            Singleton<TrackingModule>.Ins.TrackPurchaseFailed(iSignature);
        }

        // The caller is notified after tracking, and the field is then cleared so a repeated SDK
        // callback cannot reach the same caller twice.
        if (m_BuyProductCallBack != null) m_BuyProductCallBack(iSuccess, iSignature, iOriginalJson);
        m_BuyProductCallBack = null;
    }

    /// <summary>
    /// 取消監聽
    /// </summary>
    public void Remove()
    {
        iapSdk.Remove();
    }
    #endregion

    #region 一般商場
    List<productInfo> _productList = new List<productInfo>();
    public List<productInfo> ProductList
    {
        get
        {
            // Assigning null is allowed; the getter replaces it with a new empty list, so lookups
            // never see null.
            if (_productList == null)
            {
                _productList = new List<productInfo>();
            }
            return _productList;
        }

        set
        {
            _productList = value;
        }
    }

    public string GetMoneyType(string iMoneyType)
    {
        return iMoneyType;
    }

    /// <summary>
    /// Reads by list position, not by serial id, so iNum must be a valid index. Any isDouble other
    /// than 0 counts as true: 1 gives true and 0 gives false.
    /// </summary>
    public bool OnFirstBuyStates(int iNum)
    {
        return (m_cashItemClassList[iNum].isDouble == (int)eIsDouble.no) ? false : true;
    }

    public void SetFirstBuyStates(int iSid)
    {
        // The serial id must exist, because with no match FirstOrDefault returns null and the
        // assignment throws. Setting isDouble to 0 makes OnFirstBuyStates return false for that
        // item.
        var temp = m_cashItemClassList.FirstOrDefault<CashItemClass>(_iData => _iData.serialID == iSid);
        temp.isDouble = (int)eIsDouble.no;
    }

    /// <summary>
    /// 取得商品幣別
    /// </summary>
    public string GetSDKMoneyType(string identifier)
    {
        
        // A missing id yields an empty string here, unlike the catalogue price lookups, which
        // yield null.
        var productInfo = ProductList.FirstOrDefault(_iData => _iData.productId.Equals(identifier));
        return productInfo == null ? String.Empty : productInfo.MoneyType;
    }
    /// <summary>
    /// 取得商品金額
    /// </summary>
    public string GetSDKMoney(string identifier)
    {
        var productInfo = ProductList.FirstOrDefault(_iData => _iData.productId.Equals(identifier));
        return productInfo == null ? String.Empty : productInfo.Money;
    }
    #endregion

    #region Method For Other Module Use   -   Release
    public bool HasProductData(string identifier)
    {
        return (ProductList.FirstOrDefault(data => data.productId == identifier) != null);
    }


    /// <summary>
    /// Returns null both for an empty list and for an unknown id. BuyProductFinished relies on that
    /// null to move on to the next price source.
    /// </summary>
    public string GetPacketIAPStorePrice(string identifier)
    {
        if (m_cashItemClassList == null || m_cashItemClassList.Count <= 0)
        {
            return null;
        }
        CashItemClass temp = m_cashItemClassList.FirstOrDefault<CashItemClass>(_iData => _iData.identifier.Equals(identifier));
        return temp == null ? null : temp.price_nt;
    }
    #endregion 
    #region GameInfo
    /// <summary>
    /// 取得遊戲參數字串
    /// </summary>
    public string GamePayInfo { get; private set; }

    /// <summary>
    /// 建立遊戲參數字串
    /// </summary>
    public string CreateGamePayInfo(string productId = "")
    {
        PlayerModule playerModule = Singleton<PlayerModule>.Ins;
        TimeModule timeModule = Singleton<TimeModule>.Ins;

        // Fills the seven slots as follows: 2, the last login game server id, four empty strings,
        // then the server time. The result is also stored in GamePayInfo. Example: server id 5 and
        // time T give "2l5lllllT".
        return GamePayInfo = string.Format(GameInfo_Format, 
        2,
        Singleton<GameProgressModule>.Ins.LastLoginGameServerID , string.Empty,
        string.Empty,
        string.Empty,
        string.Empty, timeModule.ServerTime);
    }

    private const string gameInfo_gameId_key = "GameId";
    private const string gameInfo_gameId = "eoa";
    private const string gameInfo_serverId_key = "ServerId";
    private const string gameInfo_platform_key = "PlatformId";
    private const string gameInfo_playerId_key = "PlayerId";
    private const string gameInfo_packageId_key = "PackageId";
    private const string gameInfo_productId_key = "ProductId";

    /// <summary>
    /// Seven positional fields separated by the letter l; CreateGamePayInfo supplies exactly seven
    /// arguments.
    /// </summary>
    private const string GameInfo_Format = "{0}l{1}l{2}l{3}l{4}l{5}l{6}";
    #endregion
    #region NPC/召喚

    public int m_NPCStatesType = 1;

    public string GetTypeNpcModuleName(int iSystemNPCDialogId)
    {
       
        // Takes the first settings row with this dialog id. With no match, searchList[0] throws,
        // so the id must exist in NPCDialogData.
        List<NPCDialogData> searchList = Singleton<SettingsModule>.Ins.GetSettingsData<NPCDialogData>().ToList<NPCDialogData>().Where<NPCDialogData>(_iData => _iData.systemNPCDialogId == iSystemNPCDialogId).ToList<NPCDialogData>();
        return searchList[0].systemNPCModel;
    }

    List<String> _npcAnimatorList = new List<string>();
    public List<String> GetTypeNpcAnimatorList(int iSystemNPCDialogId)
    {
        List<NPCDialogData> searchList = Singleton<SettingsModule>.Ins.GetSettingsData<NPCDialogData>().ToList<NPCDialogData>().Where<NPCDialogData>(_iData => _iData.systemNPCDialogId == iSystemNPCDialogId).ToList<NPCDialogData>();
        // The same list instance is cleared and refilled on every call, so a list returned earlier
        // changes when this method runs again; copy it if it must be kept.
        _npcAnimatorList.Clear();
        for (int i = 0; i < searchList.Count; i++)
        {
            // Keeps each action once, in the order first seen: rows with actions A, B, A give A,
            // B.
            if(!_npcAnimatorList.Contains(searchList[i].npcAction))
            {
                _npcAnimatorList.Add(searchList[i].npcAction);
            }
        }
        return _npcAnimatorList;
    }
    public string GetTypeNpcAnimatorName(int iSystemNPCDialogId, int useType)
    {
        List<NPCDialogData> searchList = Singleton<SettingsModule>.Ins.GetSettingsData<NPCDialogData>().ToList<NPCDialogData>().Where<NPCDialogData>(_iData => _iData.systemNPCDialogId == iSystemNPCDialogId).ToList<NPCDialogData>();


        List<NPCDialogData> searchList2 = searchList.Where<NPCDialogData>(_iData => _iData.dialogType == useType).ToList<NPCDialogData>();
        // Random.Range with ints excludes the upper bound, so with three matches the index is 0, 1
        // or 2. With no matches the index is 0 and the lookup throws.
        return searchList2[UnityEngine.Random.Range(0, searchList2.Count)].npcAction;
    }
    public string GetTypeNpcAnimatorDialog(int iSystemNPCDialogId, int useType)
    {
        List<NPCDialogData> searchList = Singleton<SettingsModule>.Ins.GetSettingsData<NPCDialogData>().ToList<NPCDialogData>().Where<NPCDialogData>(_iData => _iData.systemNPCDialogId == iSystemNPCDialogId).ToList<NPCDialogData>();

        List<NPCDialogData> searchList2 = searchList.Where<NPCDialogData>(_iData => _iData.dialogType == useType).ToList<NPCDialogData>();
        // Picks its row independently of GetTypeNpcAnimatorName, so a dialog text and an animator
        // name taken by two calls may come from different rows.
        return searchList2[UnityEngine.Random.Range(0, searchList2.Count)].dialogText;
    }
    #endregion

    #region 訂閱

    /// <summary>
    /// 取得Setting　SubscribeData資料
    /// </summary>
    public SubscribeData GetSubscribeSettingsDataBySubscribeID(int iSubscribeDataID)
    {
        List<SubscribeData> settingsList = Singleton<SettingsModule>.Ins.GetSettingsData<SubscribeData>().ToList<SubscribeData>();
        // Returns null when no settings row has this subscribe id.
        var data = settingsList.FirstOrDefault<SubscribeData>(_iData => _iData.subscribeID == iSubscribeDataID);
        return data;
    }

    /// <summary>
    /// 設定包月商品已訂閱
    /// </summary>
    public void SetSubscribeState(int iSubscriptionID)
    {
        // Matches on subscriptionID, and the id must exist; a miss leaves temp null and the
        // assignment throws.
        var temp = m_subscriptionClassList.FirstOrDefault<SubscriptionClass>(_iData => _iData.subscriptionID == iSubscriptionID);

        temp.state = (int)SubscriptionClass.eState.SUBSCRIPTIONING;
    }

    /// <summary>
    /// 取得訂閱商品的的資料
    /// </summary>
    public SubscriptionClass GetSubscribePacketDataBySid(int iSid)
    {
        // Matches on sid, a different key from SetSubscribeState, and returns null on a miss.
        var temp = m_subscriptionClassList.FirstOrDefault<SubscriptionClass>(_iData => _iData.sid == iSid);

        return temp;
    }

    /// <summary>
    /// 取得訂閱商品的幣值的String
    /// </summary>
    public string GetPacketSubscribePrice(string identifier)
    {
        // Same null-on-miss rule as GetPacketIAPStorePrice; this is the last price source
        // BuyProductFinished tries.
        if (m_subscriptionClassList == null || m_subscriptionClassList.Count <= 0)
        {
            return null;
        }
        SubscriptionClass temp = m_subscriptionClassList.FirstOrDefault<SubscriptionClass>(_iData => _iData.identifier.Equals(identifier));
        return temp == null ? null : temp.price_nt;
    }
    #endregion
}
/// <summary>
/// Store entry for one product. MoneyType and Money are the strings read by GetSDKMoneyType and
/// GetSDKMoney, while Currency and Price feed purchase tracking when no catalogue price exists.
/// </summary>
public class productInfo
{
    public string productId;
    public string MoneyType;
    public string Money;
    public string Currency;
    public double Price;
}
