/*
 * Forwards game analytics events to a party-track controller loaded from Resources, a Facebook
 * wrapper, Firebase Analytics and TapDB. Awake must run first, since it builds the controller,
 * starts Firebase setup, sends the app-activation event and starts TapDB; the later calls depend
 * on the partyController and isFirebaseInit state it leaves. Purchases follow an order:
 * TrackPurchaseStarted creates OrderID, and the later success or failure calls report that same ID
 * to TapDB. TrackNormalFbEvent maps one enum value to a Facebook event name and, once Firebase is
 * ready, to a Firebase event. TapDBLogin pushes account, server and level to TapDB.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TrackingModule : DataModuleBase
{
    /// <summary>
    /// Component taken from the cloned prefab. Callers only check whether it exists, because the
    /// events themselves go out through static calls on its class.
    /// </summary>
    private TeldatiaPartyTrackController partyController;
    /// <summary>
    /// Becomes true only once Firebase dependencies are found available, possibly later from the
    /// FixDependenciesAsync continuation; until then TrackNormalFbEvent skips every Firebase call.
    /// </summary>
    private bool isFirebaseInit;
    /// <summary>
    /// Order ID shared by the purchase methods. It stays empty until TrackPurchaseStarted runs and
    /// is replaced on every start, so success or failure always reports the most recent order.
    /// </summary>
    string OrderID = string.Empty;
    /// <summary>
    /// Each value is cast to int and sent as the party-track event ID. None means no party-track
    /// event is sent.
    /// </summary>
    public enum EnumPartyTrack
    {
        None = 0,
        Before_Soft_Update = 67282,
        Soft_Update_done = 67283,
        Login = 67284,
        Combat_teaching_done = 67285,
        Combat_teaching_1_1_done = 67711,
        Nickname = 67286,
        purchase_t12k_00045 = 67287,
        purchase_t12k_00135 = 67288,
        purchase_t12k_00240 = 67289,
        purchase_t12k_00480 = 67290,
        purchase_t12k_00750 = 67291,
        purchase_t12k_01500 = 67292,
        purchase_t12k_02700 = 67293,
        purchase_t12k_05900 = 67294,
        purchase_t12k_pack01_30 = 69559,
        purchase_t12k_pack02_90 = 69560,
        purchase_t12k_pack03_150 = 69561,
        purchase_t12k_pack04_300 = 69562,
        purchase_t12k_pack05_450 = 69563,
        purchase_t12k_pack06_890 = 69564,
        purchase_t12k_pack07_1490 = 69565,
        purchase_t12k_pack08_2990 = 69566,
        purchase_t12k_month_bronze = 69556,
        purchase_t12k_automonth_silver = 69557,
        purchase_t12k_automonth_gold = 69558,
    }

    /// <summary>
    /// Only the member name is sent, as the Facebook event string; None suppresses the Facebook
    /// call.
    /// </summary>
    public enum EnumFacebookTrack
    {
        None = 0,
        Before_Soft_Update = 1,
    }
    public TrackingModule():base()
    {
        
    }


    /// <summary>
    /// Setup order matters here. If Firebase has to fix its dependencies asynchronously,
    /// isFirebaseInit may still be false when the activation event is sent, and in that case only
    /// Facebook receives it.
    /// </summary>
    private void Awake()
    {
        UnityEngine.Object obj = Resources.Load("TeldatiaPartyTrackController");
        // The prefab is cloned under this object, so the clone shares the module's transform
        // hierarchy.
        GameObject clone = (UnityEngine.Object.Instantiate(obj, this.gameObject.transform) as GameObject);
        this.partyController = clone.GetComponent<TeldatiaPartyTrackController>();
        InitFirebase();
        TrackNormalFbEvent(EnumFacebookEvent.EVENT_NAME_ACTIVATED_APP, null);
        InitTapDB();
    }

    /// <summary>
    /// Track Real Money 花錢事件
    /// </summary>
    public void TrackPurchase(string productName, string currency, double price)
    {
        if(this.partyController != null)
        {
            TeldatiaPartyTrackController.SendPurchaseEvent(productName, currency, price);
        }

        // Facebook receives only the currency and price; the product name goes only to the party
        // tracker.
        TeldatiaFacebook_PORPG.instance.TrackPurchaseEvent(currency, price);
        Debug.Log("TrackPurchase Order:" + OrderID);
        // Reports the OrderID from the last TrackPurchaseStarted call; if none has run yet, an
        // empty string is sent.
        TapDB.onChargeSuccess(OrderID);
    }

    /// <summary>
    /// Sends only the TapDB success report for the current OrderID, without the party-track or
    /// Facebook calls.
    /// </summary>
    public void TrackPurchaseTapDBTest(string productName, string currency, double price)
    {
        Debug.Log("TrackPurchase Order:" + OrderID);
        TapDB.onChargeSuccess(OrderID);
    }

    public void TrackPurchaseFailed(string errorMessage)
    {
        Debug.Log("TrackPurchaseFailed Order:" + OrderID);
        // The failure is tied to the same OrderID as the started charge, together with the given
        // message.
        TapDB.onChargeFail(OrderID, errorMessage);
    }

    public void TrackPurchaseStarted(string productName, int price, int getVirtualAmount)
    {
        // The account string is followed by a random six-digit number. The int overload of
        // Random.Range excludes the maximum, so the suffix runs from 100000 to 999998; for
        // example, account abc could give abc482913.
        OrderID = Singleton<AccountModule>.Ins.Account + UnityEngine.Random.Range(100000, 999999).ToString();
        Debug.Log("TrackPurchaseStarted Order:" + OrderID + ", productName:" + productName + ", Price:" + price + ", VirtualAmount:" + getVirtualAmount);
        // The price is multiplied by 100 and sent with the currency TWD, so a price of 30 is
        // reported as 3000.
        TapDB.onChargeRequest(OrderID, productName, price * 100, "TWD", getVirtualAmount, string.Empty);
    }

    /// <summary>
    /// Each service is handled independently. A None value skips that service, so passing None for
    /// both sends nothing.
    /// </summary>
    public void TrackNormalEvent(EnumPartyTrack eventTypePT = EnumPartyTrack.None,EnumFacebookTrack eventTypeFB = EnumFacebookTrack.None)
    {
        // The party-track event is sent only when Awake built the controller and a real event was
        // given.
        if (this.partyController != null && eventTypePT != EnumPartyTrack.None)
        {
            TeldatiaPartyTrackController.SendEvnet((int)eventTypePT);
        }

        if(eventTypeFB != EnumFacebookTrack.None)
        {
            TeldatiaFacebook_PORPG.instance.TrackEvent(eventTypeFB.ToString());
        }
    }

    /// <summary>
    /// This overload takes the parameters in reverse order, so a caller can pass just a Facebook
    /// event; it forwards to the other overload.
    /// </summary>
    public void TrackNormalEvent(EnumFacebookTrack eventTypeFB = EnumFacebookTrack.None,EnumPartyTrack eventTypePT = EnumPartyTrack.None)
    {
        TrackNormalEvent(eventTypePT, eventTypeFB);
    }

    /// <summary>
    /// The start-tutorial, end-tutorial, login and share members have no case in the Facebook
    /// switch, so they produce no Facebook event; all of them except end-tutorial still have a
    /// Firebase case.
    /// </summary>
    public enum EnumFacebookEvent
    {
        EVENT_NAME_ACHIEVED_LEVEL,          //等級到達
        EVENT_NAME_ACTIVATED_APP,           //打開APP
        EVENT_NAME_ADDED_PAYMENT_INFO,      //增加支付信息
        EVENT_NAME_ADDED_TO_CART,           //加入購物車
        EVENT_NAME_ADDED_TO_WISHLIST,       //加入願望清單
        EVENT_NAME_COMPLETED_REGISTRATION,  //完成註冊
        EVENT_NAME_COMPLETED_TUTORIAL,      //完成教程
        EVENT_NAME_INITIATED_CHECKOUT,      //結賬-價格優惠
        EVENT_NAME_PURCHASED,               //購買
        EVENT_NAME_RATED,                   //評價
        EVENT_NAME_SEARCHED,                //搜索
        EVENT_NAME_SPENT_CREDITS,           //花金幣
        EVENT_NAME_UNLOCKED_ACHIEVEMENT,    //解鎖玩家成就
        EVENT_NAME_VIEWED_CONTENT,          //瀏覽內容
        EVENT_NAME_START_TUTORIAL,          //開始教程
        EVENT_NAME_END_TUTORIAL,            //結束教程
        EVENT_NAME_LOGIN,                   //登入
        EVENT_NAME_SHARE                    //分享
    }

    /// <summary>
    /// Keys for the parameters dictionary. TrackNormalFbEvent reads the registration-method and
    /// content-ID entries by their literal strings, so renaming a key here does not change those
    /// reads.
    /// </summary>
    public static class AppEventParameterName
    {
        public const string ContentID = "fb_content_id";
        public const string ContentType = "fb_content_type";
        public const string Currency = "fb_currency";
        public const string Description = "fb_description";
        public const string Level = "fb_level";
        public const string MaxRatingValue = "fb_max_rating_value";
        public const string NumItems = "fb_num_items";
        public const string PaymentInfoAvailable = "fb_payment_info_available";
        public const string RegistrationMethod = "fb_registration_method";
        public const string SearchString = "fb_search_string";
        public const string Success = "fb_success";
    }

    /// <summary>
    /// The Facebook call is made first, then Firebase if it is ready. The two switches are
    /// independent, so an event can reach one service, both or neither.
    /// </summary>
    public void TrackNormalFbEvent(EnumFacebookEvent eventEnum, Dictionary<string, object> parameters = null)
    {
        string fbEventName = string.Empty;
        switch (eventEnum)
        {
            case EnumFacebookEvent.EVENT_NAME_ACHIEVED_LEVEL:
                fbEventName = "fb_mobile_level_achieved";
                break;
            case EnumFacebookEvent.EVENT_NAME_ACTIVATED_APP:
                fbEventName = "fb_mobile_activate_app";
                break;
            case EnumFacebookEvent.EVENT_NAME_ADDED_PAYMENT_INFO:
                fbEventName = "fb_mobile_add_payment_info";
                break;
            case EnumFacebookEvent.EVENT_NAME_ADDED_TO_CART:
                fbEventName = "fb_mobile_add_to_cart";
                break;
            case EnumFacebookEvent.EVENT_NAME_ADDED_TO_WISHLIST:
                fbEventName = "fb_mobile_add_to_wishlist";
                break;
            case EnumFacebookEvent.EVENT_NAME_COMPLETED_REGISTRATION:
                fbEventName = "fb_mobile_complete_registration";
                break;
            case EnumFacebookEvent.EVENT_NAME_COMPLETED_TUTORIAL:
                fbEventName = "fb_mobile_tutorial_completion";
                break;
            case EnumFacebookEvent.EVENT_NAME_INITIATED_CHECKOUT:
                fbEventName = "fb_mobile_initiated_checkout";
                break;
            case EnumFacebookEvent.EVENT_NAME_PURCHASED:
                fbEventName = "fb_mobile_purchase";
                break;
            case EnumFacebookEvent.EVENT_NAME_RATED:
                fbEventName = "fb_mobile_rate";
                break;
            case EnumFacebookEvent.EVENT_NAME_SEARCHED:
                fbEventName = "fb_mobile_search";
                break;
            case EnumFacebookEvent.EVENT_NAME_SPENT_CREDITS:
                fbEventName = "fb_mobile_spent_credits";
                break;
            case EnumFacebookEvent.EVENT_NAME_UNLOCKED_ACHIEVEMENT:
                fbEventName = "fb_mobile_achievement_unlocked";
                break;
            case EnumFacebookEvent.EVENT_NAME_VIEWED_CONTENT:
                fbEventName = "fb_mobile_content_view";
                break;
            default:
                fbEventName = string.Empty;
                break;
        }

        // An empty name means this enum value has no Facebook mapping, so nothing is sent to
        // Facebook.
        if(fbEventName != string.Empty)
        {
            TeldatiaFacebook_PORPG.instance.TrackEventWithParameters(fbEventName, parameters);
        }

        // Most cases send the enum member name with all parameters converted by DictToString.
        // Registration, tutorial and login use Firebase's own event constants instead.
        if (isFirebaseInit)
        {
            switch (eventEnum)
            {
                case EnumFacebookEvent.EVENT_NAME_ACHIEVED_LEVEL:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(eventEnum.ToString(), DictToString(parameters));
                    break;
                case EnumFacebookEvent.EVENT_NAME_ACTIVATED_APP:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(eventEnum.ToString(), DictToString(parameters));
                    break;
                case EnumFacebookEvent.EVENT_NAME_ADDED_PAYMENT_INFO:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(eventEnum.ToString(), DictToString(parameters));
                    break;
                case EnumFacebookEvent.EVENT_NAME_COMPLETED_REGISTRATION:
                    // This case requires parameters to contain fb_registration_method as a string;
                    // a missing key or a null dictionary makes the indexer throw.
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventSignUp, Firebase.Analytics.FirebaseAnalytics.ParameterSignUpMethod, (string)parameters["fb_registration_method"]);
                    break;
                case EnumFacebookEvent.EVENT_NAME_START_TUTORIAL:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventTutorialBegin);
                    break;
                case EnumFacebookEvent.EVENT_NAME_COMPLETED_TUTORIAL:
                    // Tutorial completion reaches Firebase only for this one content ID. The value
                    // must be a boxed int, because an unboxing cast needs the exact type.
                    if ((int)parameters["fb_content_id"] == 890000014)
                    {
                        Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventTutorialComplete);
                    }
                    break;
                case EnumFacebookEvent.EVENT_NAME_INITIATED_CHECKOUT:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(eventEnum.ToString(), DictToString(parameters));
                    break;
                case EnumFacebookEvent.EVENT_NAME_PURCHASED:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(eventEnum.ToString(), DictToString(parameters));
                    break;
                case EnumFacebookEvent.EVENT_NAME_UNLOCKED_ACHIEVEMENT:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(eventEnum.ToString(), DictToString(parameters));
                    break;
                case EnumFacebookEvent.EVENT_NAME_LOGIN:
                    // Login sends the sign-up method parameter with an empty value.
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventLogin, Firebase.Analytics.FirebaseAnalytics.ParameterSignUpMethod, string.Empty);
                    break;
                case EnumFacebookEvent.EVENT_NAME_SHARE:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventLogin,
                        new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterContentType, RPS_ProjectSettings.ChannelType().ToString()),
                        new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterItemId, string.Empty));
                    break;
            }
        }
    }

    /// <summary>
    /// Turns each entry into a Firebase string parameter by calling ToString on its value, so
    /// {fb_level: 5} becomes fb_level with the value "5". A null dictionary gives an empty array,
    /// but a null value inside the dictionary throws.
    /// </summary>
    public Firebase.Analytics.Parameter[] DictToString(Dictionary<string, object> dict)
    {
        List<Firebase.Analytics.Parameter> paramList = new List<Firebase.Analytics.Parameter>();
        if (dict != null)
        {
            foreach (var item in dict)
            {
                paramList.Add(new Firebase.Analytics.Parameter(item.Key, item.Value.ToString()));
            }
        }
        return paramList.ToArray();
    }


    /// <summary>
    /// If dependencies are already available, collection is enabled and the flag is set at once.
    /// Otherwise Firebase is asked to fix them, and a continuation checks again and sets the flag
    /// only on success.
    /// </summary>
    void InitFirebase()
    {
        try
        {
            Firebase.DependencyStatus dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
            if (dependencyStatus != Firebase.DependencyStatus.Available)
            {
                // The continuation may run after Awake has returned, so events tracked before it
                // finishes skip Firebase.
                Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
                {
                    dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                    if (dependencyStatus == Firebase.DependencyStatus.Available)
                    {
                        Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
                        isFirebaseInit = true;
                    }
                    else
                    {
                        Debug.LogError(
                          "Could not resolve all Firebase dependencies: " + dependencyStatus);
                    }
                });
            }
            else
            {
                Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
                isFirebaseInit = true;
            }
        }
        catch (Exception e)
        {
            // A failure here leaves isFirebaseInit false, so Firebase stays skipped for the
            // module's lifetime.
            Debug.LogWarning("Firebase Init Exception:" + e.ToString());
        }
    }

    void InitTapDB()
    {
        Debug.Log("InitTapDB");
        // The TapDB channel is the purchase channel type from project settings, converted to a
        // string.
        string channelType = RPS_ProjectSettings.PurchaseChannelType.ToString();
        TapDB.onStart("YOUR_TAPDB_APP_ID", channelType, string.Empty ,false);
    }

    /// <summary>
    /// Reads account and player state, so that state must be filled before the call. The FaceBook
    /// and TeldatiaAccount types count as registered users; every other value, including the
    /// default case, counts as anonymous.
    /// </summary>
    public void TapDBLogin()
    {
        TGTUserType userType = TGTUserType.TGTTypeAnonymous;

        switch (Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo().AccountType)
        {
            case eAccountType.FaceBook:
            case eAccountType.TeldatiaAccount:
                userType = TGTUserType.TGTTypeRegistered;
                break;
            case eAccountType.None:
            case eAccountType.Guest:
            case eAccountType.TestAccount:
                userType = TGTUserType.TGTTypeAnonymous;
                break;
            default:
                userType = TGTUserType.TGTTypeAnonymous;
                break;
        }
        Debug.Log("TapDBLogin Account:" + Singleton<AccountModule>.Ins.Account + ", userType:" + userType + ", Name:" + Singleton<PlayerModule>.Ins.Name);
        // The account ID doubles as the TapDB user ID, and the player name is sent with it.
        TapDB.setUser(Singleton<AccountModule>.Ins.Account, userType, TGTUserSex.TGTSexUnknown, 0, Singleton<PlayerModule>.Ins.Name);
        TapDB.setServer(Singleton<AccountModule>.Ins.MyServerName);
        TapDBSetUpLevel();
    }

    /// <summary>
    /// Sends the current PlayerModule level. TapDBLogin calls it last, so each login also sets the
    /// level.
    /// </summary>
    public void TapDBSetUpLevel()
    {
        Debug.Log("TapDBSetUpLevel: " + Singleton<PlayerModule>.Ins.lv);
        TapDB.setLevel(Singleton<PlayerModule>.Ins.lv);
    }
}
