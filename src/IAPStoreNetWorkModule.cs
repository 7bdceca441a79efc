/*
 * Bridges the store screens and the server for in-app purchases. It requests the backend lists of
 * one-time cash items and subscriptions, fills IAPModule with them, and passes their SDK IDs to
 * IAPModule.GetAllProductList before running the caller's callback. After the platform store
 * finishes a purchase, RequestPurchasePacket or RequestSubscriptionPacket sends the transaction ID
 * and billing data to the server. The reply's error code then drives the dialogs, the IAPModule
 * state, the first-purchase flag saved in PlayerPrefs, and the tracking events. Every network
 * reply is handled inside the callback passed to NetWorkModule.SendPacket.
 */
using System.Collections.Generic;
using UnityEngine;
using com.teldatia.game.protobuf;
using System;

public class IAPStoreNetWorkModule : DataModuleBase
{
    /// <summary>
    /// Server reply codes for purchase and subscription requests. 0 means success and the negative
    /// values are failures. Any code without a case in a switch below is cast to eErrorCodeType and
    /// handed to RPSUtility.Logic.UniversalErrorCode.
    /// </summary>
    private enum eBuyIAPProductResErrorCode
    {
        complete = 0,
        notExist = -1,
        passFail = -2,
        failLog = -3,
        haveSubscription = -7,
        failSubscription = -8,
        bindAccount = -9
    }
    
    #region 後台列表查詢
    /// <summary>
    /// Both DataModuleBase hooks are empty. This class has no fields, so there is nothing to react
    /// to or reset before a restart.
    /// </summary>
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }
    public override void OnPrepareForGameRestart(System.Action iPrepareForDestroyEndCallBack)
    {
    }

    /// <summary>
    /// Returns CASHTYPE_CHECK_NET as an int on every call.
    /// </summary>
    public int IAP_CashType()
    {
        int m_cashType = (int)ePurchaseCashType.CASHTYPE_CHECK_NET;
        m_cashType = (int)ePurchaseCashType.CASHTYPE_CHECK_NET;
        return m_cashType;
    }

    /// <summary>
    /// 得到後台支付列表資料
    /// </summary>
    public void RequestCashItemListPacket(int iActionType  , int iPlatform, int iCashType , int iChannelType , System.Action callBack)
    {
        // When the IAP switch in project settings is off, no request is sent but callBack still
        // runs, so the caller's flow goes on with whatever lists IAPModule already holds.
        if (RPS_ProjectSettings.Get_IAPState)
        {
            
            Debug.Log("iPlatform=" + iPlatform + " ,iCashType=" + iCashType + " ,iChannelTyp=" + iChannelType);
            CashItemListPacket CashItemListPacket = new CashItemListPacket
            {
                actionType  = iActionType,
                platform = iPlatform,
                cashType = iCashType,
                channelType = iChannelType};

            Singleton<NetWorkModule>.Ins.SendPacket(CashItemListPacket, (iResPackt) => {
                Debug.Log("=====儲值:要求核對後台並取得列表=====");
                IAPModule Module = Singleton<IAPModule>.Ins;
                // The list is cleared before the reply's items are set, so entries from an earlier
                // request do not remain after a refresh.
                Module.m_cashItemClassList.Clear();
                Module.SetCashItemClassList(iResPackt.CashItemListRes.itemList);
                // The server's first-gift flag is kept both in IAPModule and under the PlayerPrefs
                // key isFirstIAP. Both purchase handlers below update the same two places.
                Module.isReceiveFristGift = iResPackt.CashItemListRes.isReceiveFristGift;
                Singleton<PlayerPrefsModule>.Ins.SetInt("isFirstIAP", iResPackt.CashItemListRes.isReceiveFristGift);
                // callBack waits until the store SDK has been queried for the SDK IDs of the new
                // list. The bool passed back is not checked, so callBack runs whatever that query
                // reports.
                Module.GetAllProductList(Module.GetCashItemSdkID(Module.m_cashItemClassList), (bool b) =>
                {
                    callBack();
                    Debug.Log("=====儲值:成功取得後台列表=====");
                });              
            },false);
        }
        else
        {
            callBack();
            Debug.Log("=====儲值:暫不開放=====");
        }
    }
    #endregion
    
    /// <summary>
    /// 儲值支付
    /// </summary>
    /// <param name="iCashItemClassData">產品資料</param>
    /// <param name="iConfirmTransactions">google store 的 Transaction Id</param>
    /// <param name="iBillingData">Google Play的JSON內容</param>
    public void RequestPurchasePacket(CashItemClass iCashItemClassData , string iConfirmTransactions , string iBillingData , Action iUpdateUiCallBack , System.Action iCloseLoadingCallBack)
    {
        // Sends the item's serialID together with the store transaction ID and billing data, so
        // the server can check the purchase.
        PurchasePacket PurchasePacket = new PurchasePacket
        {
            sid = iCashItemClassData.serialID,
            confirmTransactions = iConfirmTransactions,
            billingData = iBillingData
        };

        

        Singleton<NetWorkModule>.Ins.SendPacket(PurchasePacket, (iResPackt) =>
        {
            // The reply is applied first and the loading callback runs after it, so loading closes
            // only once dialogs and tracking are under way, whatever the reply code.
            SetBuyIAPProductRes(iCashItemClassData, iResPackt,iUpdateUiCallBack );
            iCloseLoadingCallBack();
        },false);
    }

    /// <summary>
    /// Turns a purchase reply into UI and state. Code 0 shows the granted items, marks the item as
    /// bought and sets the first-gift flag. Codes -1, -2 and -3 show a system dialog, and any other
    /// code goes to the shared error handler. Two tracking events are sent after the switch for
    /// every code.
    /// </summary>
    private void SetBuyIAPProductRes(CashItemClass iCashItemClassData , RootPacket iRootPacket , System.Action iUpdateUiCallBack)
    {
        int iErrorCode = iRootPacket.PurchaseRes.errorCode;
        switch (iErrorCode)
        {
            case (int)eBuyIAPProductResErrorCode.complete:

                // GetObjClassMany_to_One merges the reply's item lists into one for the reward
                // frame. iUpdateUiCallBack is handed to that frame rather than called here, and on
                // failure codes it is not called at all.
                Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(RPSUtility.Convert.GetObjClassMany_to_One(iRootPacket.PurchaseRes.itemList), true ,iUpdateUiCallBack);


                Singleton<IAPModule>.Ins.SetFirstBuyStates(iCashItemClassData.serialID);
                // The flag only moves from 0 to 1; any other value is kept. The current value is
                // then written to isFirstIAP.
                if (Singleton<IAPModule>.Ins.isReceiveFristGift == 0)
                {
                    Singleton<IAPModule>.Ins.isReceiveFristGift = 1;
                }
                Singleton<PlayerPrefsModule>.Ins.SetInt("isFirstIAP", Singleton<IAPModule>.Ins.isReceiveFristGift);

                // Sends a partner tracking event chosen by product identifier. A null or unmatched
                // identifier sends nothing.
                SetTrack(iCashItemClassData.identifier);
                // Facebook purchase event. For cash items the content type is always Diamond, the
                // count is 1, and the currency is what IAPModule reports for this identifier.
                Dictionary<string, object> parametersForTrackPurchase = new Dictionary<string, object>();
                parametersForTrackPurchase.Add("fb_content_type", eIAPType.Diamond.ToString());
                parametersForTrackPurchase.Add("fb_content_id", iCashItemClassData.serialID);
                parametersForTrackPurchase.Add("fb_num_items", 1);
                parametersForTrackPurchase.Add("fb_currency", Singleton<IAPModule>.Ins.GetSDKMoneyType(iCashItemClassData.identifier));
                Singleton<TrackingModule>.Ins.TrackNormalFbEvent(TrackingModule.EnumFacebookEvent.EVENT_NAME_PURCHASED, parametersForTrackPurchase);


                break;
            case (int)eBuyIAPProductResErrorCode.notExist:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_no_this_product),
                        null);
                break;
            case (int)eBuyIAPProductResErrorCode.passFail:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_iap_pass_fail),
                        null);
                break;
            case (int)eBuyIAPProductResErrorCode.failLog:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_iap_fail),
                        null);
                break;
            // Any other code ends up here, including -7, -8 and -9, which only the subscription
            // handler has cases for.
            default:
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)iErrorCode);
                break;
        }

        // These two events are sent for every reply code, after the switch. fb_success and
        // fb_payment_info_available are 1 only when the code is 0; for example, code -3 sends 0 in
        // both.
        Dictionary<string, object> parametersForTrackInitiatedCheuout = new Dictionary<string, object>();
        parametersForTrackInitiatedCheuout.Add("fb_success", iErrorCode == (int)eBuyIAPProductResErrorCode.complete ? 1 : 0);
        Singleton<TrackingModule>.Ins.TrackNormalFbEvent(TrackingModule.EnumFacebookEvent.EVENT_NAME_ADDED_PAYMENT_INFO, parametersForTrackInitiatedCheuout);

        Dictionary<string, object> parametersForTrackAdded = new Dictionary<string, object>();
        parametersForTrackAdded.Add("fb_content_type", eIAPType.Diamond.ToString());
        parametersForTrackAdded.Add("fb_content_id", iCashItemClassData.serialID);
        parametersForTrackAdded.Add("fb_num_items", 1);
        parametersForTrackAdded.Add("fb_currency", Singleton<IAPModule>.Ins.GetSDKMoneyType(iCashItemClassData.identifier));
        parametersForTrackAdded.Add("fb_payment_info_available", iErrorCode == (int)eBuyIAPProductResErrorCode.complete ? 1 : 0);
        Singleton<TrackingModule>.Ins.TrackNormalFbEvent(TrackingModule.EnumFacebookEvent.EVENT_NAME_INITIATED_CHECKOUT, parametersForTrackAdded);
    }

    /// <summary>
    /// Maps a cash product identifier to a partner tracking event. Each branch accepts a gp.
    /// identifier and an app. identifier that share one event. string.Equals matches exactly and
    /// case-sensitively.
    /// </summary>
    private void SetTrack(string iIdentifier)
    {
        // This null check is needed because Equals is called on the identifier itself and would
        // throw on null.
        if (iIdentifier == null)
            return;

        if (iIdentifier.Equals("teldatia.gp.t12k_05385") || iIdentifier.Equals("teldatia.app.t12k_05385"))
        {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_05900, TrackingModule.EnumFacebookTrack.None);
        }
        else if (iIdentifier.Equals("teldatia.gp.t12k_02585") || iIdentifier.Equals("teldatia.app.t12k_02585"))
        {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_02700, TrackingModule.EnumFacebookTrack.None);
        }
        else if (iIdentifier.Equals("teldatia.gp.t12k_01485") || iIdentifier.Equals("teldatia.app.t12k_01485"))
        {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_01500, TrackingModule.EnumFacebookTrack.None);
        }
        else if (iIdentifier.Equals("teldatia.gp.t12k_00725") || iIdentifier.Equals("teldatia.app.t12k_00725"))
        {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_00750, TrackingModule.EnumFacebookTrack.None);
        }
        else if (iIdentifier.Equals("teldatia.gp.t12k_00470") || iIdentifier.Equals("teldatia.app.t12k_00470"))
        {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_00480, TrackingModule.EnumFacebookTrack.None);
        }
        else if (iIdentifier.Equals("teldatia.gp.t12k_00230") || iIdentifier.Equals("teldatia.app.t12k_00230"))
        {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_00240, TrackingModule.EnumFacebookTrack.None);
        }
        else if (iIdentifier.Equals("teldatia.gp.t12k_00135") || iIdentifier.Equals("teldatia.app.t12k_00135"))
        {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_00135, TrackingModule.EnumFacebookTrack.None);
        }
        else if (iIdentifier.Equals("teldatia.gp.t12k_00045") || iIdentifier.Equals("teldatia.app.t12k_00045"))
        {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_00045, TrackingModule.EnumFacebookTrack.None);
        }
    }

    private enum eTrackMoney
    {
        money2990,
        money1490,
        money890,
        money450,
        money300,
        money150,
        money90,
        money30
    }


    #region Subscription
    /// <summary>
    /// 得到後台【訂閱】列表資料
    /// </summary>
    public void RequestSubscriptionListPacket(int iPlatform, int iCashType, int iChannelType, System.Action callBack)
    {
        // Unlike the cash list, this request is not gated by the IAP switch in project settings;
        // it is sent on every call.
        Debug.Log("iPlatform=" + iPlatform + " ,iCashType=" + iCashType + " ,iChannelTyp=" + iChannelType);
        SubscriptionListPacket SubscriptionListPacket = new SubscriptionListPacket
        {
            platform = iPlatform,
            cashType = iCashType,
            channelType = iChannelType
        };

        Singleton<NetWorkModule>.Ins.SendPacket(SubscriptionListPacket, (iResPackt) => {
            Debug.Log("=====儲值訂閱:要求核對後台並取得列表=====");
            IAPModule Module = Singleton<IAPModule>.Ins;
            // Cleared before the reply's list is set. The store SDK is then queried for these
            // subscription SDK IDs, and callBack runs once that query reports back, without
            // checking its bool.
            Module.m_subscriptionClassList.Clear();
            Module.SetSubscriptionClassList(iResPackt.SubscriptionListRes.itemList);
            Module.GetAllProductList(Module.GetSubscriptionSdkID(Module.m_subscriptionClassList), (bool b) =>
            {
                callBack();
                Debug.Log("=====儲值訂閱:成功取得後台列表=====");
            });


        }, false);
    }

    /// <summary>
    /// 訂閱支付
    /// </summary>
    /// <param name="iSubscriptionData">訂閱產品資料</param>
    /// <param name="iConfirmTransactions">google store 的 Transaction Id</param>
    /// <param name="iBillingData">Google Play的JSON內容</param>
    public void RequestSubscriptionPacket(SubscriptionClass iSubscriptionData, string iConfirmTransactions, string iBillingData, Action iUpdateUiCallBack, Action iCloseLoadingCallBack)
    {
        // Same request shape as the cash purchase, but keyed by the subscription's sid instead of
        // serialID.
        SubscriptionPacket SubscriptionPacket = new SubscriptionPacket
        {
            sid = iSubscriptionData.sid,
            confirmTransactions = iConfirmTransactions,
            billingData = iBillingData
        };


        Singleton<NetWorkModule>.Ins.SendPacket(SubscriptionPacket, (iResPackt) =>
        {
            // The reply is applied before the loading callback, as in the cash purchase path.
            SetBuySubscriptionRes(iResPackt, iSubscriptionData, iUpdateUiCallBack);
            iCloseLoadingCallBack();
        }, false);
    }

    /// <summary>
    /// Applies a subscription reply. Code 0 records the subscription, shows a message with its
    /// title, makes it the only owned ID, refreshes the UI and sets the first-gift flag. Codes -1,
    /// -3, -7 and -8 show dialogs, and -9 offers account binding. Code -2 and any other code go to
    /// the shared handler. Two tracking events follow for every code.
    /// </summary>
    private void SetBuySubscriptionRes(RootPacket iRootPacket, SubscriptionClass iSubscriptionData, Action iUpdateUiCallBack)
    {
        int iErrorCode = iRootPacket.SubscriptionRes.errorCode;

        // Looked up before the switch because both the success message and the -8 message insert
        // its subscribeTitle into localized text with string.Format.
        SubscribeData iSubscribeData = Singleton<IAPModule>.Ins.GetSubscribeSettingsDataBySubscribeID(iSubscriptionData.subscriptionID);

        switch (iErrorCode)
        {
            case (int)eBuyIAPProductResErrorCode.complete:
                Singleton<IAPModule>.Ins.SetSubscribeState(iSubscriptionData.subscriptionID);

                string iMessage = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_subscription_success), iSubscribeData.subscribeTitle);

                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_title_subscription_success),
                        iMessage,
                        null);

                // Clear followed by Add leaves exactly one owned subscription ID, so a new
                // purchase replaces whatever the list held. iUpdateUiCallBack is then called
                // directly here, unlike in the cash path.
                Singleton<IAPModule>.Ins.m_haveSubscriptionIDList.Clear();
                Singleton<IAPModule>.Ins.m_haveSubscriptionIDList.Add(iSubscriptionData.subscriptionID);
                iUpdateUiCallBack();

                if (Singleton<IAPModule>.Ins.isReceiveFristGift == 0)
                {
                    Singleton<IAPModule>.Ins.isReceiveFristGift = 1;
                }
                Singleton<PlayerPrefsModule>.Ins.SetInt("isFirstIAP", Singleton<IAPModule>.Ins.isReceiveFristGift);

                SetSubscriptionTrack(iSubscriptionData.identifier);
                Dictionary<string, object> parametersForTrackPurchase = new Dictionary<string, object>();
                parametersForTrackPurchase.Add("fb_content_type", eIAPType.Subscription.ToString());
                parametersForTrackPurchase.Add("fb_content_id", iSubscriptionData.subscriptionID);
                parametersForTrackPurchase.Add("fb_num_items", 1);
                parametersForTrackPurchase.Add("fb_currency", Singleton<IAPModule>.Ins.GetSDKMoneyType(iSubscriptionData.identifier));
                Singleton<TrackingModule>.Ins.TrackNormalFbEvent(TrackingModule.EnumFacebookEvent.EVENT_NAME_PURCHASED, parametersForTrackPurchase);

                break;
            case (int)eBuyIAPProductResErrorCode.notExist:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_no_this_product),
                        null);
                break;
            case (int)eBuyIAPProductResErrorCode.failLog:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_iap_fail),
                        null);
                break;
            case (int)eBuyIAPProductResErrorCode.haveSubscription:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                   Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                    Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Iap.have_subscription),
                        null);
                break;
            case (int)eBuyIAPProductResErrorCode.failSubscription:
                // This reuses the iMessage declared in the success case. All sections of a C#
                // switch share one scope, so the variable is assigned here rather than declared
                // again.
                iMessage = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_subscription_fail), iSubscribeData.subscribeTitle);
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_title_subscription_fail),
                        iMessage,
                        null);
                break;
            case (int)eBuyIAPProductResErrorCode.bindAccount:
                // Binding prompt. The first action passed opens a second confirm dialog about
                // binding through a Facebook login; confirming that one restarts the game. The
                // other actions passed are empty.
                Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog_full(
                        false,
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_subscription_not_bind),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.Cancel_text),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Iap.go_bind),
                    () =>
                    {
                        Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog(
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.login_bind_facebook),
                            () =>
                            {
                                // The static re-login kind is set before ReStartGame, so it is
                                // already in place when the restart runs.
                                GameProgressModule.Last_ReLoginKind = eAccountType.CustomSelect;
                                Singleton<GameProgressModule>.Ins.ReStartGame();
                                
                            },
                            () =>
                            {
                               
                            });
                    },
                    () =>
                    {
                        
                    });
                break;
            default:
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)iErrorCode);
                break;
        }

        // As in the cash path, both events are sent for every code, with the success fields set to
        // 1 only when the code is 0.
        Dictionary<string, object> parametersForTrackInitiatedCheuout = new Dictionary<string, object>();
        parametersForTrackInitiatedCheuout.Add("fb_success", iErrorCode == (int)eBuyIAPProductResErrorCode.complete ? 1 : 0);
        Singleton<TrackingModule>.Ins.TrackNormalFbEvent(TrackingModule.EnumFacebookEvent.EVENT_NAME_ADDED_PAYMENT_INFO, parametersForTrackInitiatedCheuout);

        Dictionary<string, object> parametersForTrackAdded = new Dictionary<string, object>();
        parametersForTrackAdded.Add("fb_content_type", eIAPType.Subscription.ToString());
        parametersForTrackAdded.Add("fb_content_id", iSubscriptionData.subscriptionID);
        parametersForTrackAdded.Add("fb_num_items", 1);
        parametersForTrackAdded.Add("fb_currency", Singleton<IAPModule>.Ins.GetSDKMoneyType(iSubscriptionData.identifier));
        parametersForTrackAdded.Add("fb_payment_info_available", iErrorCode == (int)eBuyIAPProductResErrorCode.complete ? 1 : 0);
        Singleton<TrackingModule>.Ins.TrackNormalFbEvent(TrackingModule.EnumFacebookEvent.EVENT_NAME_INITIATED_CHECKOUT, parametersForTrackAdded);


    }

    /// <summary>
    /// Same exact, case-sensitive mapping as SetTrack, but for subscriptions. The iOS silver and
    /// gold identifiers use capitalised tier names and match only in that exact case.
    /// </summary>
    private void SetSubscriptionTrack(string iIdentifier)
    {
        if (iIdentifier == null)
            return;

        if (iIdentifier.Equals("teldatia.gp.t12k_automonth_bronze") || iIdentifier.Equals("teldatia.ios.t12k_automonth_bronze"))
        {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_month_bronze, TrackingModule.EnumFacebookTrack.None);
        }
        else if (iIdentifier.Equals("teldatia.gp.t12k_automonth_silver") || iIdentifier.Equals("teldatia.ios.t12k_automonth_Silver"))
        {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_automonth_silver, TrackingModule.EnumFacebookTrack.None);
        }
        else if (iIdentifier.Equals("teldatia.gp.t12k_automonth_gold") || iIdentifier.Equals("teldatia.ios.t12k_automonth_Gold"))
        {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_automonth_gold, TrackingModule.EnumFacebookTrack.None);
        }
    }
    #endregion
}
