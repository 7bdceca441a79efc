/*
 * Loads the gift-package catalogue from the server, keeps it as a sorted list and as lists grouped
 * by package type, and handles purchase results. Request_GetGiftListPacket sends the request. Its
 * response goes through SetServerPackageDataToDic, which converts each server entry into a
 * GiftPackage, drops entries whose activity window has ended, sorts and groups the rest, applies
 * the 'new' flags stored in PlayerPrefs and updates the activity red dot. Most query methods
 * dereference m_lzt_GiftPackage or m_dic_GiftPackage, so they expect a list response to have been
 * processed. RequestPurchaseGiftPacket sends a purchase, and SetBuyIAPGifRes updates the package's
 * count, shows the result and sends tracking events.
 */
using System.Collections.Generic;
using UnityEngine;
using com.teldatia.game.protobuf;
using RPSUtility;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

public class GiftPackageNetModule : DataModuleBase {

    private LoadingViewModule m_loadView;
    /// <summary>
    /// Set in Start; SetBuyIAPGifRes uses it for its error dialogs, so purchase responses must
    /// arrive after Start has run.
    /// </summary>
    private GlobalUIModule m_dialogView;
    /// <summary>
    /// Set in Start; every packet goes through it via SendPacket.
    /// </summary>
    private NetWorkModule m_net;

    /// <summary>
    /// Scratch copy of the stored no-show IDs. SetNoShowNewGiftIDListInPlayerPrefs clears it,
    /// refills it from PlayerPrefs, appends to it and writes it back, so between calls it mirrors
    /// the last save.
    /// </summary>
    public List<int> m_noShowNewGiftID = new List<int>();
    /// <summary>
    /// Legal packages from the last list response, sorted by GiftPackage.CompareTo; null until a
    /// response has been processed.
    /// </summary>
    private List<GiftPackage> m_lzt_GiftPackage;
    /// <summary>
    /// Same packages grouped by their type setting, each list keeping the sorted order; a type
    /// appears as a key only if it has at least one package.
    /// </summary>
    private Dictionary<GiftPackageTypeData, List<GiftPackage>> m_dic_GiftPackage;

    /// <summary>
    /// One server gift entry, built only through the implicit conversion from GiftInfoClass; apart
    /// from the purchase count and the 'new' flag, its fields are fixed at construction.
    /// </summary>
    public class GiftPackage : IComparable<GiftPackage> {

        /// <summary>
        /// Parsed from the condition string: '-1' means None, text starting with VIP in any case
        /// means VIP, and anything else is a player-level requirement.
        /// </summary>
        private enum eConditionType {
            None,
            VIP,
            PlayerLV
        }

        /// <summary>
        /// Reason returned by IsCanBuyAfterCheck. The time check runs first, then the level or VIP
        /// check, then the count check, so only the first failure is reported.
        /// </summary>
        public enum eFailureType {
            None,
            NotEnough_PlayerLv,
            NotEnough_VIP,
            NotEnough_RemainCount,
            OutOfActivityTime
        }

        private readonly int[] m_ary_PreviewObjID;

        private readonly TimeModule m_timeModule;
        private readonly string m_price;
        private readonly string m_price_NTD;
        private readonly string m_buyCondition;
        private readonly string m_giftPackageIdentifier;
        private readonly string m_giftPackageName;
        private readonly string m_giftPackageExplain;
        private readonly string m_banner;
        private readonly int m_lv_buyCondition;
        /// <summary>
        /// Starts as the server's buyCount and is compared against m_giftPackageBuyLimit, so it
        /// counts purchases already made; OnDecreaseRemainCount adds one after a successful buy.
        /// </summary>
        private int m_remainCount_CanBuy;
        private readonly int m_giftPackageSid;
        private readonly int m_typeId;
        private readonly int m_giftPackageId;
        private readonly int m_giftPackageOrder;
        /// <summary>
        /// A value of -1 means no limit.
        /// </summary>
        private readonly int m_giftPackageBuyLimit;
        private bool m_showNew;
        private readonly DateTime m_startTime;
        private readonly DateTime m_endTime;
        private readonly GetObjClass m_getObjClz;
        private readonly eConditionType m_eConditionType;
        /// <summary>
        /// Fixed at construction: true only when start and end differ and the start had already
        /// passed on the server clock at that moment.
        /// </summary>
        private readonly bool m_isExistActivityTime;

        private GiftPackage(GiftInfoClass iGiftInfoClass) {

            m_timeModule = Singleton<TimeModule>.Ins;

            m_giftPackageIdentifier = iGiftInfoClass.identifier;
            m_price = iGiftInfoClass.price;
            m_price_NTD = iGiftInfoClass.price_nt;
            m_buyCondition = iGiftInfoClass.condition;
            m_giftPackageSid = iGiftInfoClass.sid;

            // Example: "-1" gives None, "vip.5" gives VIP, and "LV.20" gives PlayerLV.
            m_eConditionType = m_buyCondition.Equals("-1") ? eConditionType.None :
                m_buyCondition.ToUpper().StartsWith("VIP") ? eConditionType.VIP : eConditionType.PlayerLV;
            m_getObjClz = iGiftInfoClass.goodsList.GetObjClassMany_to_One();
            // GetDateTimeByServerLongTime falls back to m_startTime for non-positive values. While
            // the start is being computed, m_startTime still holds default(DateTime), so a start
            // of 0 gives DateTime.MinValue. An end of 0 then copies the start, which makes start
            // equal end and turns off the activity window.
            m_startTime = GetDateTimeByServerLongTime(iGiftInfoClass.startTime);
            m_endTime = GetDateTimeByServerLongTime(iGiftInfoClass.endTime);

            m_remainCount_CanBuy = iGiftInfoClass.buyCount;
            m_giftPackageBuyLimit = iGiftInfoClass.buyLimit;
            m_isExistActivityTime = !m_startTime.Equals(m_endTime) && m_startTime < m_timeModule.ServerTime;
            m_ary_PreviewObjID = iGiftInfoClass.iconList.ToArray();

            if (IsExistBuyCondition()) {
                // The condition must be text, a dot and an integer; for example "VIP.5" gives 5.
                // Without a dot, indexing [1] throws.
                m_lv_buyCondition = int.Parse(m_buyCondition.Split('.')[1]);
            }

            // Relies on buyCount and buyLimit being assigned above. A package starts flagged as
            // new only while purchases remain; for example, a limit of 3 and a count of 3 gives
            // false.
            m_showNew = IsRemainCount_CanBuy();

            // The type arrives as a string and must parse as an int, or the constructor throws
            // FormatException.
            m_typeId = int.Parse(iGiftInfoClass.type);
            m_giftPackageId = iGiftInfoClass.giftID;
            m_giftPackageOrder = iGiftInfoClass.order;
            m_giftPackageName = iGiftInfoClass.name;
            m_giftPackageExplain = iGiftInfoClass.explain;
            m_banner = iGiftInfoClass.banner;
        }

        /// <summary>
        /// Orders by type ID, then by the configured order. When two distinct IDs share an order,
        /// the tie is logged as an error and broken by ID, so distinct IDs always get a fixed
        /// relative position.
        /// </summary>
        public int CompareTo(GiftPackage iOtherGift) {
            int _type = Type.typeID.CompareTo(iOtherGift.Type.typeID);

            if (_type == 0) {
                int _sort = GetSort().CompareTo(iOtherGift.GetSort());

                if (_sort == 0 && GetID() != iOtherGift.GetID()) {
                    Debug.LogError("排序發生異常， giftPackageID : " + GetID() + ", 與 giftPackageID : " + iOtherGift.GetID() + " 的 giftPackageOrder 設定相同，將以 giftPackageID 大小作為排序依據");
                    _sort = GetID().CompareTo(iOtherGift.GetID());
                }
                return _sort;
            }
            else
                return _type;
        }

        /// <summary>
        /// Non-positive server times are treated as unset.
        /// </summary>
        private DateTime GetDateTimeByServerLongTime(long iServerLongTime) {
            return iServerLongTime > 0 ? Utility.ServerLongToDateTime(iServerLongTime) : m_startTime;
        }

        private TimeSpan GetTimeSpan_EndTimeSubtrackNowTime() {
            return m_endTime - m_timeModule.ServerTime;
        }

        private int GetSort() {
            return m_giftPackageOrder;
        }
        public int GetLimitCount_CanBuy() {
            return m_giftPackageBuyLimit;
        }

        /// <summary>
        /// Runs after the time check. A VIP condition compares the player's vip value against the
        /// parsed threshold; otherwise the player's level is compared.
        /// </summary>
        private bool IsCanBuy_CheckLimitCondition(out eFailureType ieFailureType) {

            ieFailureType = eFailureType.None;

            if (IsExistBuyCondition()) {

                int nowValue = IsVIPConditition() ? Singleton<PlayerModule>.Ins.vip : Singleton<PlayerModule>.Ins.lv;

                if (nowValue < GetLV_BuyCondition()) {
                    ieFailureType = IsVIPConditition() ? eFailureType.NotEnough_VIP : eFailureType.NotEnough_PlayerLv;
                    return false;
                }
            }

            bool _isCanBuy = IsRemainCount_CanBuy();

            if (!_isCanBuy) {
                ieFailureType = eFailureType.NotEnough_RemainCount;
            }

            return _isCanBuy;
        }

        /// <summary>
        /// False only for a package that has an activity window which has already ended; a package
        /// with no window is always legal.
        /// </summary>
        public bool IsLegalGiftPackage() {
            return !(IsExistActivityTime() && IsWithoutActivityTime());
        }

        /// <summary>
        /// Looks the type row up in settings on every access, so callers in loops repeat the
        /// lookup.
        /// </summary>
        public GiftPackageTypeData Type {
            get {
                return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<GiftPackageTypeData>(
                    ExcelEnum.GiftPackageTypeData.typeID, m_typeId);
            }
        }

        public bool IsExistActivityTime() {
            return m_isExistActivityTime;
        }

        public bool IsWithoutActivityTime() {
            // Ticks <= 0 treats the exact end moment as already over.
            return GetTimeSpan_EndTimeSubtrackNowTime().Ticks <= 0;
        }

        public bool IsExistBuyCondition() {
            return m_eConditionType != eConditionType.None;
        }

        public bool IsVIPConditition() {
            return m_eConditionType == eConditionType.VIP;
        }

        /// <summary>
        /// Example: a limit of 5 and a count of 5 gives false; a limit of -1 never blocks, whatever
        /// the count.
        /// </summary>
        public bool IsRemainCount_CanBuy() {

            bool _isRemainCount_CanBuy = true;

            if (GetLimitCount_CanBuy() != -1 &&
                GetCount_CanBuy() >= GetLimitCount_CanBuy()) {
                _isRemainCount_CanBuy = false;
            }

            return _isRemainCount_CanBuy;
        }

        /// <summary>
        /// A package whose window has passed fails with OutOfActivityTime before any level or count
        /// check runs.
        /// </summary>
        public bool IsCanBuyAfterCheck(out eFailureType ieFailureType) {

            if (IsExistActivityTime() && IsWithoutActivityTime()) {
                ieFailureType = eFailureType.OutOfActivityTime;
                return false;
            }

            return IsCanBuy_CheckLimitCondition(out ieFailureType);
        }

        public bool IsShowNew {
            get {
                return m_showNew;
            }
            set {
                m_showNew = value;
            }
        }
        public int GetLV_BuyCondition() {
            return m_lv_buyCondition;
        }

        public int GetCount_CanBuy() {
            return m_remainCount_CanBuy;
        }

        /// <summary>
        /// TimeSpan.Days truncates toward zero and one is added. So 2.5 days left shows 3, 0.4 days
        /// shows 1, and a window that closed half a day ago also gives 0 + 1 = 1.
        /// </summary>
        public int GetRemainDays() {
            return GetTimeSpan_EndTimeSubtrackNowTime().Days + 1;
        }

        public int GetID() {
            return m_giftPackageId;
        }

        public int GetSid() {
            return m_giftPackageSid;
        }

        public int[] GetPreviewObjID() {
            return m_ary_PreviewObjID;
        }

        public bool IsSameIdentifier(string iIdentifier) {
            return GetIdentifier().Equals(iIdentifier);
        }

        public string GetIdentifier() {
            return m_giftPackageIdentifier;
        }

        public string GetName() {
            return m_giftPackageName;
        }

        public string GetDescription() {
            return m_giftPackageExplain;
        }

        public string GetPrice() {
            return m_price;
        }

        public string GetPrice_NTD() {
            return m_price_NTD;
        }

        public string GetResource_Banner() {
            return m_banner;
        }

        /// <summary>
        /// Example: a limit of 5 and a count of 2 formats 3 and 5; a count past the limit clamps
        /// the remaining value to 0.
        /// </summary>
        public string GetTxt_CanBuyCount() {

            int _canBuyCount = GetLimitCount_CanBuy() - GetCount_CanBuy();

            if (_canBuyCount <= 0) {
                _canBuyCount = 0;
            }

            string iTxt = string.Format(
                Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.GiftPackageUI.format_can_buy_count),
                _canBuyCount, GetLimitCount_CanBuy());

            // With no limit, the formatted text is discarded and an empty string is returned.
            if (GetLimitCount_CanBuy() == -1) {
                iTxt = string.Empty;
            }

            return iTxt;
        }

        public DateTime GetDate_StartTime() {
            return m_startTime;
        }

        public DateTime GetDate_EndTime() {
            return m_endTime;
        }

        public GetObjClass GetRewardObjs() {
            return m_getObjClz;
        }

        /// <summary>
        /// Raises the purchase count by one. IsRemainCount_CanBuy compares that count against the
        /// limit, so the last allowed purchase makes the package unavailable; the 'new' flag is not
        /// changed here.
        /// </summary>
        public void OnDecreaseRemainCount() {
            m_remainCount_CanBuy++;
        }

        /// <summary>
        /// Runs the full constructor, so each conversion reads the server clock and parses the
        /// condition and type strings.
        /// </summary>
        public static implicit operator GiftPackage(GiftInfoClass iGetGiftListRes) {
            return new GiftPackage(iGetGiftListRes);
        }

        /// <summary>
        /// The legality check uses one converted instance, but Add converts _giftClz again, so the
        /// stored package is a second instance built the same way.
        /// </summary>
        public static List<GiftPackage> TranslateToLztBy(List<GiftInfoClass> iLzt_GiftInfoClz) {
            List<GiftPackage> lztShowedGiftPackage = new List<GiftPackage>(10);
            foreach (GiftInfoClass _giftClz in iLzt_GiftInfoClz) {
                GiftPackage _giftPackage = _giftClz;
                if (_giftPackage.IsLegalGiftPackage()) {
                    lztShowedGiftPackage.Add(_giftClz);
                }
            }
            // Uses CompareTo: by type ID, then order, then ID.
            lztShowedGiftPackage.Sort();
            return lztShowedGiftPackage;
        }
    }

    /// <summary>
    /// Values of PurchaseGiftRes.errorCode handled in SetBuyIAPGifRes; any other value falls
    /// through to the shared error handler.
    /// </summary>
    private enum eBuyIAPGifResErrorCode {
        complete = 0,
        notExist = -1,
        passFail = -2,
        failLog = -3,
        notEnough = -4,
        datePass = -5,
        timeNotEnough = -6
    }

    public override void OnDataModuleMessage(params object[] iObjects) {

    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack) {

    }

    private string SystemTitle() {
        return DialogTxt(eGameText.DialogSentence.title_system);
    }

    private string DialogTxt(eGameText.DialogSentence iDialog) {
        return Singleton<SettingsModule>.Ins.GetGameText(iDialog);
    }

    private void ShowSystemDialogView(eGameText.DialogSentence iDialog_Content) {
        m_dialogView.OneBtnOK_Message_TextDialog(SystemTitle(), DialogTxt(iDialog_Content));
    }

    private void ShowSystemOnDeadline() {
        m_dialogView.OneBtnOK_Message_TextDialog(SystemTitle(), DialogTxt(
            eGameText.DialogSentence.message_activity_close_backhome));
    }

    /// <summary>
    /// Forwards to the network module; the callback receives the whole root packet and reads the
    /// response field it needs.
    /// </summary>
    private void SendPacket<T>(T iPacket, Action<global::com.teldatia.game.protobuf.RootPacket> iCallBackResponse) {
        m_net.SendPacket(iPacket, iCallBackResponse);
    }

    /// <summary>
    /// The cached modules stay null until this runs.
    /// </summary>
    private void Start() {
        m_net = Singleton<NetWorkModule>.Ins;
        m_loadView = Singleton<LoadingViewModule>.Ins;
        m_dialogView = Singleton<GlobalUIModule>.Ins;
    }

    /// <summary>
    /// Writes only the first time a package is marked seen: the flag is cleared, the stored ID
    /// array is reloaded, the ID is appended and the whole array is saved back. Example: stored
    /// [11, 12] plus package 13 saves [11, 12, 13].
    /// </summary>
    public void SetNoShowNewGiftIDListInPlayerPrefs(GiftPackage iGiftPackage) {
        if (iGiftPackage.IsShowNew) {
            iGiftPackage.IsShowNew = false;
            int[] _isNoShowNew = Singleton<PlayerPrefsModule>.Ins.GetIntArray("isNoShowNewGiftID", 0);
            m_noShowNewGiftID.Clear();
            if (_isNoShowNew.Length > 0) {
                m_noShowNewGiftID.AddRange(_isNoShowNew);
            }
            m_noShowNewGiftID.Add(iGiftPackage.GetID());
            Singleton<PlayerPrefsModule>.Ins.SetIntArray("isNoShowNewGiftID", m_noShowNewGiftID.ToArray());
        }
    }

    /// <summary>
    /// Needs m_lzt_GiftPackage built. Each stored ID clears the flag on every package with that ID;
    /// stored IDs that are no longer in the list are ignored.
    /// </summary>
    public void SetGiftShowNewStates()
    {
        int[] _isNoShowNew = Singleton<PlayerPrefsModule>.Ins.GetIntArray("isNoShowNewGiftID", 0);
        foreach (int _noShowNewGiftID in _isNoShowNew)
        {
            foreach (GiftPackage _gift in m_lzt_GiftPackage)
            {         
                if (_gift.GetID().Equals(_noShowNewGiftID))
                {
                    _gift.IsShowNew = false;
                }
            }
        }
    }

    public List<GiftPackage> GetLzt_GiftPackage() {
        return m_lzt_GiftPackage;
    }

    /// <summary>
    /// Returns packages in the order of the requested IDs, keeping those that can be bought or are
    /// blocked only by level or VIP. Packages with ended windows or used-up counts are dropped, and
    /// IDs not in the list are skipped.
    /// </summary>
    public List<GiftPackage> GetLzt_CanBuyGiftPackageBy(params int[] iGiftPackageID) {

        var _lztAllType = new List<GiftPackage>(10);

        foreach (int _ID in iGiftPackageID) {
            foreach (GiftPackage _giftPackage in m_lzt_GiftPackage) {
                if (_giftPackage.GetID().Equals(_ID)) {

                    GiftPackage.eFailureType _eFailureType;

                    if(_giftPackage.IsCanBuyAfterCheck(out _eFailureType)
                        || IsFailureTypeByVIPorPlayerLv(_eFailureType)) {
                        _lztAllType.Add(_giftPackage);
                    }

                    // Only the first package with this ID is considered.
                    break;
                }
            }
        }
        return _lztAllType;
    }

    public List<GiftPackage> GetLzt_GiftPackageBy(GiftPackageTypeData iGiftType) {
        // The indexer throws KeyNotFoundException for a type with no legal packages;
        // GetLzt_GiftPackageType lists the valid keys.
        return m_dic_GiftPackage[iGiftType];
    }

    public GiftPackage GetLzt_GiftPackageDataByGiftPackageID(int iGiftPackageID) {
        return m_lzt_GiftPackage.Find(_d => _d.GetID() == iGiftPackageID);
    }

    public List<GiftPackageTypeData> GetLzt_GiftPackageType() {
        // Returns a copy, so callers can change it without touching the dictionary.
        return new List<GiftPackageTypeData>(m_dic_GiftPackage.Keys);
    }

    public bool GetGiftPackageTypeRedDot(GiftPackageTypeData iGiftType) {
       
        // True when any package of this type is still flagged new; throws the indexer's exception
        // for an unknown type.
        return GetLzt_GiftPackageBy(iGiftType).FindAll(x=>x.IsShowNew == true).Count>0;
    }

    private bool IsFailureTypeByVIPorPlayerLv(GiftPackage.eFailureType ieFailureType) {
        return ieFailureType == GiftPackage.eFailureType.NotEnough_PlayerLv
            || ieFailureType == GiftPackage.eFailureType.NotEnough_VIP;
    }

    /// <summary>
    /// Replaces both collections on every response.
    /// </summary>
    private void SetServerPackageDataToDic(GetGiftListRes iGiftRes) {
        m_lzt_GiftPackage = GiftPackage.TranslateToLztBy(iGiftRes.giftList);
        m_dic_GiftPackage = new Dictionary<GiftPackageTypeData, List<GiftPackage>>();

        foreach (GiftPackage _giftPackage in m_lzt_GiftPackage) {

            List<GiftPackage> _gift;

            // Keys come from the Type property, with one settings lookup per package. Packages
            // land in their group in sorted order because the list is already sorted.
            if (m_dic_GiftPackage.TryGetValue(_giftPackage.Type, out _gift)) {
                _gift.Add(_giftPackage);
            } else {
                m_dic_GiftPackage.Add(_giftPackage.Type, new List<GiftPackage>(10) { _giftPackage });
            }
        }
        // The stored no-show flags must be applied before the red dot is computed; otherwise
        // already-seen packages would turn it on.
        SetGiftShowNewStates();
        SetGiftPackageRedDot(m_lzt_GiftPackage);
    }

    /// <summary>
    /// The argument only gates the update when it is null or empty; the state itself is computed
    /// from the whole stored list.
    /// </summary>
    public void SetGiftPackageRedDot(List<GiftPackage> iGiftPackageList)
    {
        if(iGiftPackageList!=null && iGiftPackageList.Count > 0)
        {
            // Only packages whose type ID is below 797010000 count toward the red dot. The same On
            // or Off value is pushed to the activity module and saved as an int in PlayerPrefs.
            int _value = m_lzt_GiftPackage.FindAll(x => x.Type.typeID < 797010000 && x.IsShowNew==true).Count > 0 ? (int)eRedDotState.On : (int)eRedDotState.Off;
            Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.GiftPackage, (eRedDotState)_value);
            Singleton<PlayerPrefsModule>.Ins.SetInt("isGiftShowNewState", _value);
        }
    }

    /// <summary>
    /// When the gift feature is off, the callback runs immediately and the stored new-state is
    /// reset to 0. Otherwise the callback runs only after both the server list and the store
    /// product query have returned.
    /// </summary>
    public void Request_GetGiftListPacket(Action iExecuteSuccessAction) {

        if (RPS_ProjectSettings.Get_GiftPackageState) {

            int _iPlatform = RPS_ProjectSettings.ClientOS_Platform();
            int _iCashType = Singleton<IAPStoreNetWorkModule>.Ins.IAP_CashType();
            int _iChannelTyp = (int)RPS_ProjectSettings.ChannelType();

            Debug.Log("iPlatform=" + _iPlatform + " ,iCashType=" + _iCashType + " ,iChannelTyp=" + _iChannelTyp);

            SendPacket(new GetGiftListPacket {
                platform = _iPlatform,
                cashType = _iCashType,
                channelType = _iChannelTyp
            },
            (RootPacket iResPackt) => {

                // The data is rebuilt before the store query, so the lists are ready when the
                // success callback runs.
                SetServerPackageDataToDic(iResPackt.GetGiftListRes);

                Debug.Log("=====禮包:要求核對後台並取得列表=====");

                var _Identifier_Array = Singleton<IAPModule>.Ins.GetGifItemSdkID(iResPackt.GetGiftListRes.giftList);
                
                    // The success callback runs whatever bool the product query reports.
                    Singleton<IAPModule>.Ins.GetAllProductList(_Identifier_Array, (bool iBool) => {
                    iExecuteSuccessAction();
                    Debug.Log("=====禮包:成功取得後台列表=====");
                });
            });

        } else {

            iExecuteSuccessAction();
            Singleton<PlayerPrefsModule>.Ins.SetInt("isGiftShowNewState", 0);
            Debug.Log("=====禮包:暫不開放=====");
        }
    }

    /// <summary>
    /// iCloseLoadingCallBack runs after the response is handled, including after error dialogs.
    /// </summary>
    public void RequestPurchaseGiftPacket(GiftPackage iGiftPackage, string iConfirmTransactions, string iBillingData, Action iUpdateUiCallBack, Action iCloseLoadingCallBack) {

        SendPacket(new PurchaseGiftPacket {
            giftId = iGiftPackage.GetID(),
            confirmTransactions = iConfirmTransactions,
            billingData = iBillingData,
            sid = iGiftPackage.GetSid()
        },
        (RootPacket iResPackt) => {
            SetBuyIAPGifRes(iResPackt, iGiftPackage, iUpdateUiCallBack);
            iCloseLoadingCallBack();
        });
    }

    /// <summary>
    /// Returns the NTD price of the first matching package, or null when no list is loaded or no
    /// identifier matches.
    /// </summary>
    public string GetPriceNTDByIdentifier(string iIdentifier_Gift) {
        if (m_lzt_GiftPackage == null || m_lzt_GiftPackage.Count <= 0) {
            return null;
        }
        foreach (GiftPackage _giftPackage in m_lzt_GiftPackage) {
            if (_giftPackage.IsSameIdentifier(iIdentifier_Gift)) {
                return _giftPackage.GetPrice_NTD();
            }
        }
        return null;
    }

    /// <summary>
    /// Handles one purchase response. Only code 0 changes package state, and every outcome then
    /// sends the two tracking events at the end.
    /// </summary>
    private void SetBuyIAPGifRes(RootPacket iRootPacket, GiftPackage iGiftPackage, Action iUpdateUiCallBack) {
        var _eErrorCode = iRootPacket.PurchaseGiftRes.errorCode;

        switch ((eBuyIAPGifResErrorCode)_eErrorCode) {
            case eBuyIAPGifResErrorCode.complete:
                iGiftPackage.OnDecreaseRemainCount();
                Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(
                    iRootPacket.PurchaseGiftRes.gotList.GetObjClassMany_to_One(),
                    isShowResourceData: true, iCallBackUpdateResourceData: iUpdateUiCallBack);

                // The first-purchase flag only moves from 0 to 1, and it is saved to PlayerPrefs
                // after every successful purchase.
                if (Singleton<IAPModule>.Ins.isReceiveFristGift == 0) {
                    Singleton<IAPModule>.Ins.isReceiveFristGift = 1;
                }

                Singleton<PlayerPrefsModule>.Ins.SetInt("isFirstIAP", Singleton<IAPModule>.Ins.isReceiveFristGift);
                SetTrack(iGiftPackage.GetIdentifier());

                // Purchase event with the package ID, a count of one and the store currency for
                // the package's identifier.
                Dictionary<string, object> _dictionary = new Dictionary<string, object>();
                _dictionary.Add("fb_content_type", eIAPType.GiftPackage.ToString());
                _dictionary.Add("fb_content_id", iGiftPackage.GetID());
                _dictionary.Add("fb_num_items", 1);
                _dictionary.Add("fb_currency", Singleton<IAPModule>.Ins.GetSDKMoneyType(iGiftPackage.GetIdentifier()));
                Singleton<TrackingModule>.Ins.TrackNormalFbEvent(TrackingModule.EnumFacebookEvent.EVENT_NAME_PURCHASED, _dictionary);
                  break;

            case eBuyIAPGifResErrorCode.notExist:
                ShowSystemDialogView(eGameText.DialogSentence.message_no_this_product);
                break;

            case eBuyIAPGifResErrorCode.passFail:
                ShowSystemDialogView(eGameText.DialogSentence.message_iap_pass_fail);
                break;

            case eBuyIAPGifResErrorCode.failLog:
                ShowSystemDialogView(eGameText.DialogSentence.message_iap_fail);
                break;

            case eBuyIAPGifResErrorCode.notEnough:
                m_dialogView.OneBtnOK_Message_TextDialog(SystemTitle(), Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.CostumesUI.condition_not_finished));
                break;

            case eBuyIAPGifResErrorCode.datePass:
                ShowSystemDialogView(eGameText.DialogSentence.message_datePass);
                break;
            case eBuyIAPGifResErrorCode.timeNotEnough:
                m_dialogView.OneBtnOK_Message_TextDialog(SystemTitle(), Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.times_not_enough));
                break;

            default:
                // Codes outside the enum are passed on as a general error code.
                Logic.UniversalErrorCode((eErrorCodeType)_eErrorCode);
                break;
        }

        // Sent for every response, with the success flag set to 1 only for code 0.
        Dictionary<string, object> _dictionary_AddedPaymentInformation = new Dictionary<string, object>();
        _dictionary_AddedPaymentInformation.Add("fb_success",
            (_eErrorCode == 0) ? 1 : 0);
        Singleton<TrackingModule>.Ins.TrackNormalFbEvent(TrackingModule.EnumFacebookEvent.EVENT_NAME_ADDED_PAYMENT_INFO, _dictionary_AddedPaymentInformation);

        Dictionary<string, object> _dictionary_InitiateCheckout = new Dictionary<string, object>();
        _dictionary_InitiateCheckout.Add("fb_content_type", eIAPType.GiftPackage.ToString());
        _dictionary_InitiateCheckout.Add("fb_content_id", iGiftPackage.GetID());
        _dictionary_InitiateCheckout.Add("fb_num_items", 1);
        _dictionary_InitiateCheckout.Add("fb_currency", Singleton<IAPModule>.Ins.GetSDKMoneyType(iGiftPackage.GetIdentifier()));
        _dictionary_InitiateCheckout.Add("fb_payment_info_available",
            (_eErrorCode == 0) ? 1 : 0);
          Singleton<TrackingModule>.Ins.TrackNormalFbEvent(TrackingModule.EnumFacebookEvent.EVENT_NAME_INITIATED_CHECKOUT, _dictionary_InitiateCheckout);
    }

    /// <summary>
    /// Sends a per-pack tracking event for eight known identifiers, each accepted in two spellings;
    /// null or any other identifier sends nothing.
    /// </summary>
    private void SetTrack(string iIdentifier) {
        if (iIdentifier == null) {
            return;
        } else if (iIdentifier.Equals("teldatia.gp.t12k.pack01") || iIdentifier.Equals("teldatia.gp.t12k_Pack01")) {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_pack01_30);
        } else if (iIdentifier.Equals("teldatia.gp.t12k.pack02") || iIdentifier.Equals("teldatia.gp.t12k_Pack02")) {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_pack02_90);
        } else if (iIdentifier.Equals("teldatia.gp.t12k.pack03") || iIdentifier.Equals("teldatia.gp.t12k_Pack03")) {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_pack03_150);
        } else if (iIdentifier.Equals("teldatia.gp.t12k.pack04") || iIdentifier.Equals("teldatia.gp.t12k_Pack04")) {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_pack04_300);
        } else if (iIdentifier.Equals("teldatia.gp.t12k.pack05") || iIdentifier.Equals("teldatia.gp.t12k_Pack05")) {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_pack05_450);
        } else if (iIdentifier.Equals("teldatia.gp.t12k.pack06") || iIdentifier.Equals("teldatia.gp.t12k_Pack06")) {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_pack06_890);
        } else if (iIdentifier.Equals("teldatia.gp.t12k.pack07") || iIdentifier.Equals("teldatia.gp.t12k_Pack07")) {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_pack07_1490);
        } else if (iIdentifier.Equals("teldatia.gp.t12k.pack08") || iIdentifier.Equals("teldatia.gp.t12k_Pack08")) {
            Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.purchase_t12k_pack08_2990);
        }
    }
}
