/*
 * Confirms a store purchase. OnCreateUISend stores the product and its row, Awake wires the
 * buttons, and Start fills in the name, description, price and an icon showing the set amount only
 * if a product was already given. On buy, the currency item's amount is checked against the price.
 * If it is short, a failure sound and hint appear; otherwise loading shows, the request is sent
 * and the view closes at once. The row update and the hiding of the loading cover run later from
 * the request's callbacks.
 */
using System;
using UnityEngine;

/// <summary>
/// 商店的購買確認(Store_MessageBox)：商品圖示、名稱、說明與價格，確認後購買並更新商品列的購買次數
/// OnCreateUISend：商品(Store)、商品列(StoreContent_UIView)
/// </summary>
public class StoreBuyDetail_UIView : ClosableMainUIBase
{
    private Store m_store;
    private StoreContent_UIView m_storeContent;

    public override void OnCreateUISend(params object[] iObject)
    {
        // Missing or wrongly typed arguments leave the fields null, because the as casts return
        // null instead of throwing.
        if (iObject.Length > 0)
        {
            m_store = iObject[0] as Store;
        }
        if (iObject.Length > 1)
        {
            m_storeContent = iObject[1] as StoreContent_UIView;
        }
    }

    void Awake()
    {
        GetGO("Cancel_Btn").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
        GetGO("Buy_Btn").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnBuyClick;
        // The buy button's child Text gets the localised word for buy.
        GetGO(GetGO("Buy_Btn").transform, "Text").SetText(GetGameText(eGameText.UIPhrase.Global.buy));
    }

    void Start()
    {
        if (m_store != null)
        {
            Item _item = new Item(m_store.itemID, m_store.itemSet);
            GetGO("Name_Text").SetText(_item.Name);
            GetGO("Info_Text").SetText(RPSUtility.Logic.GetItemDescription(_item));
            GetGO("Price_Text").SetText(m_store.price.ToString());

            GameObject _iconRoot = GetGO("IconRoot");
            int _amount = m_store.itemSet;
            Singleton<GlobalIconModule>.Ins.GetItemIcon(_item, (Item iItem, ItemIcon iItemIcon) =>
            {
                iItemIcon.SetNum(_amount);
                Utility.AddChild(iItemIcon.gameObject, _iconRoot);
            });
        }
        this.UIInitEnd();
    }

    private void OnBuyClick()
    {
        // 付款的貨幣(道具)不夠時不送出
        Item _currency = Singleton<ItemModule>.Ins.GetItem(m_store.currencyType);
        // Requires m_store to be set. The check compares the held amount with the price, e.g. 80
        // against a price of 100 fails and nothing is sent.
        if (_currency.amount < m_store.price)
        {
            Singleton<SoundModule>.Ins.PlaySE("20_BuyingFail");
            HintViewMessge(GetGameText(eGameText.UIPhrase.HintTip.tip_sth_failure, _currency.Name));
            return;
        }

        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        Singleton<LoadingViewModule>.Ins.Loading(true);
        // The callbacks capture these locals rather than this view's fields, because the view is
        // destroyed below before any reply arrives.
        Store _store = m_store;
        StoreContent_UIView _storeContent = m_storeContent;
        Singleton<StoreNetWorkModule>.Ins.RequestStoreBuyProductPacket(_store, () =>
        {
            if (_storeContent != null)
            {
                _storeContent.updateNowBuyCount(_store);
            }
        }, null, () =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
        });
        // Closes right after sending, without waiting for the reply; the last callback hides the
        // loading cover.
        this.DesrtoyUIView_MySelf();
    }
}
