/*
 * Offers the same Initialize, GetAllProductList, BuyProduct, GetJustBuyProductId and Remove
 * methods as the Android manager, but calls no store SDK. Initialize reports success at once, and
 * the product list is built from cash items that IAPModule already holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class IapGameroomManager
{
    private string m_currentPurchaseId = string.Empty;
    private static readonly string PaymentObjectURL = "https://payment.example/{0}";
    private static readonly string PaymentObjectURL_GetFromLite = "https://www.facebook.com/iap/product/?product_id=YOUR_PRODUCT_ID";

    public IEnumerator Initialize(Action<bool> iCompleteCallBack)
    {
        iCompleteCallBack(true);
        yield break;
    }

    public void GetAllProductList(string[] productIds, Action<bool> iCompleteCallBack)
    {
        // Products come from IAPModule's cash item list with the currency fixed to NTD; Price is
        // parsed from the price text, so a non-numeric price throws a FormatException.
        IAPModule iapModule = Singleton<IAPModule>.Ins;
        iapModule.ProductList.Clear ();

        List<com.teldatia.game.protobuf.CashItemClass> cashItemClassList = iapModule.m_cashItemClassList;
        foreach (var v in cashItemClassList)
        {
            Debug.Log(v.ToString());

            productInfo tInfo = new productInfo
            {
                productId = v.identifier,
                MoneyType = "NTD",  
                Money = v.price, 
                Currency = "NTD",
                Price = double.Parse(v.price)
            };

            iapModule.ProductList.Add(tInfo);
        }

        // Same descending sort by the Money text as the Android manager uses.
        iapModule.ProductList.Sort(delegate (productInfo x, productInfo y)
        {
            return -x.Money.CompareTo(y.Money);
        });

        iCompleteCallBack(true);
    }
    
    // Buy Product
    public void BuyProduct(string iProductId, Action<bool, string, string> iBuyProductCallBack)
    {
        // Records the id that GetJustBuyProductId returns.
        m_currentPurchaseId = iProductId;
        try
        {
        }
        catch (Exception e)
        {
            Debug.Log("BuyProduct Error：" + e.ToString());

            string errorText = e.ToString();
            iBuyProductCallBack(false, errorText.Substring(0, Math.Min(255, errorText.Length)), "-1");
        }
    }

    public string GetJustBuyProductId()
    {
        return m_currentPurchaseId;
    }
    public void Remove()
    {
    }

    /// <summary>
    /// Serializable shape of a paged purchase list: each item carries a token, product, consumption
    /// flag and signed request, and paging uses before and after cursors.
    /// </summary>
    [Serializable]
    private class AlreadyBuyGoodList
    {
        public AlreadyBuyGoodItem[] data;
        public Paging paging;
    }

    [Serializable]
    private class AlreadyBuyGoodItem
    {
        public string purchase_token;
        public string product_id;
        public string app_id;
        public string purchase_time;
        public string payment_id;
        public bool consumed;
        public string signed_request;
        public string payment_action_type;
    }

    [Serializable]
    public class Paging
    {
        public Cursor cursors;
    }

    [Serializable]
    public class Cursor
    {
        public string before;
        public string after;
    }

    private class CameraState
    {
        public Camera cam;
        public bool isActivity;
    }
}
