/*
 * Wraps the Prime31 GoogleIAB plugin for Android in-app billing in three asynchronous phases. Each
 * phase is driven by static GoogleIABManager events that are subscribed just before a plugin call
 * and detached when its callback arrives. Initialize picks a license key from the project version
 * flags, starts the plugin, and polls each frame until billing support is reported or ten seconds
 * pass. GetAllProductList queries inventory and copies the returned SKUs into the shared IAPModule
 * product list. BuyProduct requires that list and confirmed support, queries inventory again, and
 * consumes each owned non-subscription purchase one at a time. Only after that does it start the
 * purchase, reporting the outcome through the stored buy callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;


public class IapAndroidManager
{
    //Store all productinfo
    private List<GoogleSkuInfo> products_Android;

    /// <summary>
    /// Null until a billing callback or the ten-second timeout in Initialize sets it; the wait loop
    /// in Initialize polls HasValue.
    /// </summary>
    private bool? canMakePayment;		    //set this in the callback. Google tells us if we can make payments - billingSupportedEvent

    /// <summary>
    /// Product id of the purchase in progress, passed to purchaseProduct once consumption has
    /// finished.
    /// </summary>
    private string m_currentPurchaseId = string.Empty;

    private Action<bool> m_productListCompleteCallBack;

    private Action<bool, string, string> m_buyProductCallBack;

    private bool m_isPurchasing = false;

    private bool m_isConsumeError = false;
    /// <summary>
    /// Owned purchases still to be consumed; items are consumed from the end, and the list is
    /// replaced with an empty one on consume failure so the consume loops stop.
    /// </summary>
    private List<GooglePurchase> m_waittingForConsumeList = new List<GooglePurchase>();
    /// <summary>
    /// Set before each consumeProduct call and cleared by either consume callback; ConsumeLast
    /// waits on it.
    /// </summary>
    private bool IsWaittingConsume;

    public IEnumerator Initialize(Action<bool> iCompleteCallBack)
    {
        TeldatiaThread.InitTeldatiaThread();

        string _keyTwV510 =
                    "YOUR_GOOGLE_PLAY_LICENSE_KEY_TW_V510";

        string _keyTwReNew =
                    "YOUR_GOOGLE_PLAY_LICENSE_KEY_TW_RENEW";
        string _keyJp =
                    "YOUR_GOOGLE_PLAY_LICENSE_KEY_JP";
        string key = string.Empty;

        // One key is chosen by the first matching version flag, checked in this order; if none
        // matches, the error is logged and init still runs with key left empty.
        if (RPS_ProjectSettings.isVersion_JpOnlyJ)
        {
            key = _keyJp;
        }
        else if (RPS_ProjectSettings.isVersion_TwOnlyR)
        {
            key = _keyTwReNew;
        }
        else if (RPS_ProjectSettings.isVersion_TwOnly)
        {
            key = _keyTwV510;
        }
        else
        {
            Debug.LogError("沒有對應的android Key");
        }

        // Handlers are attached before init so a support callback raised during or right after
        // init is not missed.
        RegistSupportEvent();

        GoogleIAB.init(key);

        // Check Support Or Not
        System.Diagnostics.Stopwatch st = new System.Diagnostics.Stopwatch();
        st.Start();

        // Polls once per frame; after more than 10000 ms without a callback the handlers are
        // detached and billing is treated as unsupported, so the callback below always receives a
        // value.
        while (!canMakePayment.HasValue)
        {
            if (st.ElapsedMilliseconds > 10000)
            {
                RemoveInitEvent();
                canMakePayment = false;
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        iCompleteCallBack(canMakePayment.Value);
    }


    private void billingSupportedEvent_ForInitProductList()
    {
        // Detaching first makes these handlers one-shot, so a later billing event cannot overwrite
        // the result.
        RemoveInitEvent();

        canMakePayment = true;
        Debug.Log("billingSupportedEvent_ForInitProductList");
    }
    private void billingNotSupportedEvent_ForInitProductList(string error)
    {
        RemoveInitEvent();

        canMakePayment = false;
        Debug.Log("billingNotSupportedEvent_ForInitProductList: " + error);
    }

    // Get AllProductList
    public void GetAllProductList(string[] productIds, Action<bool> iCompleteCallBack)
    {
        // The callback is stored because the result arrives later through the query events, not
        // from this call.
        m_productListCompleteCallBack = iCompleteCallBack;
        RegistQueryEvent_EnterStore();

        Debug.Log("GetAllProductList");
        GoogleIAB.queryInventory(productIds);
    }
    private void queryInventorySucceededEvent_ForInitProductList(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        RemoveQueryEvent_EnterStore();
        // Stored before any checks, even when null or empty, so BuyProduct's null check reflects
        // the latest query result.
        products_Android = skus;

        if (purchases != null && skus != null)
        {
            Debug.Log(string.Format("queryInventorySucceededEvent_ForInitProductList. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
            Debug.Log("productListReceivedEvent. total products received: " + skus.Count);

            // An empty SKU list counts as failure and leaves the shared product list untouched.
            if (skus.Count == 0)
            {
                Debug.Log("GetAllProductList fail：skus is empty");

                m_productListCompleteCallBack(false);
            }
            else
            {
                Debug.Log("GetAllProductList success");
                // Cleared before refilling so repeated queries do not duplicate products.
                Singleton<IAPModule>.Ins.ProductList.Clear();

                foreach (GoogleSkuInfo skuInfo in skus)
                {
                    Debug.Log(skuInfo.ToString());

                    productInfo tInfo = new productInfo
                    {
                        productId = skuInfo.productId,
                        MoneyType = Singleton<IAPModule>.Ins.GetMoneyType(skuInfo.priceCurrencyCode),
                        Money = skuInfo.price,
                        Currency = skuInfo.priceCurrencyCode,
                        Price = skuInfo.priceAmountMicros / (1000.00 * 1000.00)
                    };

                    Singleton<IAPModule>.Ins.ProductList.Add(tInfo);
                }
                // Negating CompareTo sorts the list descending by Money, the store's formatted
                // price text.
                Singleton<IAPModule>.Ins.ProductList.Sort(delegate (productInfo x, productInfo y)
                {
                    return -x.Money.CompareTo(y.Money);
                });

                for (int i = 0; i < Singleton<IAPModule>.Ins.ProductList.Count; i++)
                {
                    Debug.Log("====SDK====>" + i +
                              " id=" + Singleton<IAPModule>.Ins.ProductList[i].productId +
                              " money=" + Singleton<IAPModule>.Ins.ProductList[i].Money +
                              " price=" + Singleton<IAPModule>.Ins.ProductList[i].Price.ToString());
                }

                m_productListCompleteCallBack(true);
            }
        }
        else
        {
            Debug.Log("GetAllProductList fail：skus or purchased list is NULL");

            m_productListCompleteCallBack(false);
        }
    }
    private void queryInventoryFailedEvent_ForInitProductList(string error)
    {
        // Handlers are detached first, so the callback may start another GetAllProductList that
        // attaches them again.
        RemoveQueryEvent_EnterStore();

        m_productListCompleteCallBack(false);
        Debug.Log("queryInventoryFailedEvent_ForInitProductList: " + error);
    }

    // Buy Product
    public void BuyProduct(string iProductId,Action<bool,string,string> iBuyProductCallBack)
    {
        m_buyProductCallBack = iBuyProductCallBack;

        try
        {
            // Purchasing needs a completed product query and confirmed billing support; the !=
            // true test also rejects null before Initialize finishes. On this path every IAB
            // handler is detached.
            if (products_Android == null || canMakePayment != true)
            {
                iBuyProductCallBack(false, "Android products list is null", "-1");
                Remove();
                return;
            }

            BuyProductProcess(iProductId);
        }
        catch (Exception e)
        {
            Debug.Log("BuyProduct Error：" + e.ToString());

            string errorText = e.ToString();
            // Exception text is cut to at most 255 characters, so a 900-character trace keeps only
            // its first 255.
            iBuyProductCallBack(false, errorText.Substring(0, Math.Min(255, errorText.Length)),"-1");
        }
    }
    private void BuyProductProcess(string id)
    {
        if (m_isPurchasing) return;

        m_isPurchasing = false;
        m_currentPurchaseId = id;

        // The purchase starts with an inventory query over all known SKU ids, so owned items can
        // be consumed before buying again.
        QueryAllProductList_ForComsume(products_Android.Select(x => x.productId).ToArray());
    }
    
    public string GetJustBuyProductId()
    {
        return m_currentPurchaseId;
    }

    // Consume Product
    private void QueryAllProductList_ForComsume(string[] productIds)
    {
        // Attaches the whole purchase-flow handler set (query, purchase and consume) before the
        // query is sent.
        RegistPurchaseProcessEvent();

        Debug.Log("QueryAllProductList_ForComsume");

        GoogleIAB.queryInventory(productIds);
    }
    private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        // Only the query handlers are detached; the purchase and consume handlers stay attached
        // for the steps that follow.
        RemovePurchaseQueryInventoryEvent();

        if (purchases != null && skus != null)
        {
            Debug.Log(string.Format("queryInventorySucceededEvent. total purchases(won): {0}, total skus: {1}", purchases.Count, skus.Count));

            if (skus.Count == 0)
            {
                Debug.Log("On queryInventory fail , 後台skus list is empty");
                purchaseFailedEvent("On queryInventory , 後台skus list is empty", -1);
            }
            else
            {
                // subscriptions are not consumed
                IEnumerable<GoogleSkuInfo> notSubProducts = skus.Where(x => x.type != "subs");
                // Keeps owned purchases whose product id matches a non-subscription SKU. With SKUs
                // a (inapp) and b (subs) and purchases of both, only a is consumed.
                List<GooglePurchase> needConsumeProductList = purchases.Where(x => notSubProducts.FirstOrDefault(y => y.productId == x.productId) != null).ToList();
                ConsumeAll(needConsumeProductList);
            }
        }
        else
        {
            Debug.Log("On queryInventory ,  skus or purchased list is NULL");
            purchaseFailedEvent("On queryInventory ,  skus or purchased list is NULL", -1);
        }
    }

    private void queryInventoryFailedEvent(string error)
    {
        Debug.Log("On queryInventory ,queryInventoryFailedEvent: " + error);
        // Failures here go through purchaseFailedEvent, which reports to the buy callback.
        purchaseFailedEvent("On queryInventory ,queryInventoryFailedEvent: " + error, -1);

        RemovePurchaseQueryInventoryEvent();
    }

    // Consume
    private void ConsumeAll(List<GooglePurchase> purchases)
    {
        Debug.Log("ConsumeAll");
        m_isConsumeError = false;
        // With nothing to consume, the purchase starts immediately; otherwise consumption runs
        // first and EnumeratorConsumeAll launches the purchase.
        if (purchases.Count == 0)
        {
            m_waittingForConsumeList = new List<GooglePurchase>();
            GoogleIAB.purchaseProduct(m_currentPurchaseId);
        }
        else
        {
            m_waittingForConsumeList = purchases;
            TeldatiaThread.Start(EnumeratorConsumeAll());
        }
    }

    /// <summary>
    /// Consumes the list from the end, one item at a time. With 3 items, index 2 is recorded and
    /// ConsumeLast removes item 2 after its callback. The count then drops to 2, ending the inner
    /// wait, and the loop repeats for indices 1 and 0.
    /// </summary>
    private IEnumerator EnumeratorConsumeAll()
    {
        int currentConsumeIndex = 0;
        while (m_waittingForConsumeList.Count != 0)
        {
            currentConsumeIndex = m_waittingForConsumeList.Count - 1;
            TeldatiaThread.Start(ConsumeLast());
            // Waits until ConsumeLast shrinks the list; the extra check covers a consume failure
            // that replaced the list with an empty one.
            while (currentConsumeIndex == m_waittingForConsumeList.Count - 1)
            {
                yield return new WaitForEndOfFrame();
                if (m_waittingForConsumeList.Count == 0) break;
            }
        }
        yield return new WaitForEndOfFrame();
        // After a consume failure the purchase is not started, since purchaseFailedEvent has
        // already reported it.
        if (!m_isConsumeError)
        {
            GoogleIAB.purchaseProduct(m_currentPurchaseId);
        }
    }


    private IEnumerator ConsumeLast()
    {
        IsWaittingConsume = true;
        // Consumes the last item by product id; the wait below ends on either consume callback.
        GoogleIAB.consumeProduct(m_waittingForConsumeList[m_waittingForConsumeList.Count - 1].productId);
        while (IsWaittingConsume == true)
        {
            yield return new WaitForEndOfFrame();
        }
        // Guards the failure case, where the list has already been emptied.
        if(m_waittingForConsumeList.Count != 0)
            m_waittingForConsumeList.RemoveAt(m_waittingForConsumeList.Count - 1);
        yield return new WaitForEndOfFrame();
    }

    private void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent");
        IsWaittingConsume = false;
    }
    private void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
        IsWaittingConsume = false;
        m_isConsumeError = true;
        // Emptying the list ends both wait loops in EnumeratorConsumeAll.
        m_waittingForConsumeList = new List<GooglePurchase>();
        purchaseFailedEvent("On consumePurchaseFailedEvent: "+ error, -1);
    }

    // Purchase
    private void purchaseSucceededEvent(GooglePurchase purchase)
    {
        // On success the caller receives the purchase signature and its original JSON.
        m_buyProductCallBack(true, purchase.signature, purchase.originalJson);
        m_isPurchasing = false;
    }

    private void purchaseFailedEvent(string error, int response)
    {
        // The failure message has the response code appended, as in "error,code：-1", and "-1" is
        // passed as the third argument.
        m_buyProductCallBack(false, error +",code："+ response, "-1");
        m_isPurchasing = false;
    }

    private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
    }

    //remove IAB Event
    public void Remove()
    {
        // Detaches every handler set this class registers; removing a delegate that is not
        // attached has no effect on a C# event.
        Debug.Log("Remove");

        RemoveInitEvent();
        RemovePurchaseProcessEvent();
        RemoveQueryEvent_EnterStore();
    }

    #region Regist
    // SDK initialize
    private void RegistSupportEvent()
    {
        Debug.Log("RegistSupportEvent");

        GoogleIABManager.billingSupportedEvent += billingSupportedEvent_ForInitProductList;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent_ForInitProductList;
    }

    private void RemoveInitEvent()
    {
        Debug.Log("RemoveInitEvent");

        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent_ForInitProductList;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent_ForInitProductList;
    }

    // Query all productList on Store
    private void RegistQueryEvent_EnterStore()
    {
        Debug.Log("RegistQueryEvent_EnterStore");
        // The inventory events are shared with the purchase flow, so its query handlers are
        // detached first, leaving one handler set to answer.
        RemovePurchaseQueryInventoryEvent();

        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent_ForInitProductList;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent_ForInitProductList;
    }

    private void RemoveQueryEvent_EnterStore()
    {
        Debug.Log("RemoveQueryEvent_EnterStore");

        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent_ForInitProductList;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent_ForInitProductList;
    }

    private void RegistPurchaseProcessEvent()
    {
        // Removing before adding keeps each handler subscribed once, even when purchases are
        // started repeatedly.
        RemovePurchaseProcessEvent();

        Debug.Log("RegistPurchaseProcessEvent");

        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;

        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;

        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    #endregion

    #region Remove
    private void RemovePurchaseProcessEvent()
    {
        Debug.Log("RemovePurchaseProcessEvent");

        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;

        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;

        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    private void RemovePurchaseQueryInventoryEvent()
    {
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
    }
    #endregion

    /// <summary>
    /// Returns the SKUs stored by the last product-list query; null until an inventory-succeeded
    /// event has arrived.
    /// </summary>
    public List<GoogleSkuInfo> GetGoogleSkuInfo()
    {
        return products_Android;
    }
}
