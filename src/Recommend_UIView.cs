/*
 * Shows one recommendation. Start writes the intro text and builds one row per gift in
 * Lzt_GiftPackage by cloning the GiftCopy template. Update refreshes the countdown each frame for
 * countdown, mix and second-gift frames. A buy click runs the store payment, then the server
 * purchase. After that it either marks a choice-one or mix recommendation bought and closes the
 * window, or refreshes the bought row's remaining-count text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 推薦禮包視窗(Activity_Gift_window)：推薦說明與還可購買的推薦禮包；
/// 倒數、混合型顯示倒數禮包的剩餘時間，第二檔禮包顯示它的購買期限；
/// 二選一、混合型買了其中一個就結束這次推薦
/// OnCreateUISend 的第一個參數為推薦(RecommendProgram)
/// </summary>
public class Recommend_UIView : ClosableMainUIBase
{
    private RecommendProgram m_recommendProgram;
    private GameObject m_timeText;
    private GameObject m_listMain;
    private GameObject m_listSample;

    public override void OnCreateUISend(params object[] iObject)
    {
        // Without an argument the field stays null, and Start and Update then show nothing from a
        // recommendation.
        if (iObject.Length > 0)
        {
            m_recommendProgram = iObject[0] as RecommendProgram;
        }
    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        Singleton<VipModule>.Ins.ShowVipLevelUp();
    }

    void Awake()
    {
        m_timeText = GetGO("Time_Text");
        // Rows go under content; GiftCopy is the template cloned for each gift.
        m_listMain = GetGO(GetGO("Gift_Mask").transform, "content");
        m_listSample = GetGO(GetGO("Gift_Mask").transform, "GiftCopy");
        GetGO("Close_Btn").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
    }

    void Start()
    {
        if (m_recommendProgram != null)
        {
            GetGO("Info_Text").SetText(Utility.GetTextByNewLineSymbol(m_recommendProgram.SettingData.introduce));
            SetGiftList();
        }
        this.UIInitEnd();
    }

    void Update()
    {
        if (m_recommendProgram == null || m_timeText == null)
        {
            return;
        }

        RecommendModule _recommendModule = Singleton<RecommendModule>.Ins;
        TimeSpan _span;
        // Only countdown, mix and second-gift frames show a timer; every other frame hides the
        // text and stops here.
        switch (m_recommendProgram.eGiftPackageFrameType)
        {
            case RecommendModule.eFrameType.CountdownTime:
            case RecommendModule.eFrameType.Mix:
                _span = _recommendModule.IsNormalCountDownTimeSpan();
                break;
            case RecommendModule.eFrameType.ReceiveFirstIAPGift:
                _span = _recommendModule.IsSecondPromoteTimeSpan();
                break;
            default:
                m_timeText.SetActive(false);
                return;
        }
        m_timeText.SetActive(true);
        // Casting TotalHours keeps spans longer than a day in hours; for example, 1 day 2h 5m 9s
        // is shown as 26, 5, 9.
        m_timeText.SetText(string.Format(GetGameText(eGameText.UIPhrase.Global.formt_countdown_time), (int)_span.TotalHours, _span.Minutes, _span.Seconds));
    }

    private void SetGiftList()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
        // and GetChild(i) remains valid.
        for (int i = 0; i < m_listMain.transform.childCount; i++)
        {
            GameObject.Destroy(m_listMain.transform.GetChild(i).gameObject);
        }

        foreach (GiftPackageNetModule.GiftPackage _giftPackage in m_recommendProgram.Lzt_GiftPackage)
        {
            GameObject _giftObj = GameObject.Instantiate<GameObject>(m_listSample);
            Utility.AddChild(_giftObj, m_listMain);
            _giftObj.SetActive(true);

            GetGO(_giftObj.transform, "Name_Text").SetText(_giftPackage.GetName());
            GetGO(_giftObj.transform, "Info_Text").SetText(_giftPackage.GetDescription());
            GetGO(_giftObj.transform, "BuyText").SetText(_giftPackage.GetTxt_CanBuyCount());

            GameObject _buyBtn = GetGO(_giftObj.transform, "btn_on");
            GetGO(_buyBtn.transform, "Num_Text").SetText(_giftPackage.GetPrice());
            // The closure captures this gift and this row, so each button buys its own package and
            // updates its own row.
            GiftPackageNetModule.GiftPackage _buyGift = _giftPackage;
            _buyBtn.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () => { OnBuyClick(_buyGift, _giftObj); };
        }
    }

    private void OnBuyClick(GiftPackageNetModule.GiftPackage iGiftPackage, GameObject iGiftObj)
    {
        GiftPackageNetModule.GiftPackage.eFailureType _failureType;
        // This is checked before any payment; a failure plays the fail sound and shows the
        // activity-time tip for OutOfActivityTime and the count tip for every other reason.
        if (!iGiftPackage.IsCanBuyAfterCheck(out _failureType))
        {
            Singleton<SoundModule>.Ins.PlaySE("20_BuyingFail");
            HintViewMessge(_failureType == GiftPackageNetModule.GiftPackage.eFailureType.OutOfActivityTime
                ? eGameText.UIPhrase.GiftPackageUI.tip_out_gift_package_activity_time
                : eGameText.UIPhrase.GiftPackageUI.tip_remain_count_not_enough_to_buy);
            return;
        }

        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        // The failure branches below hide this loading view.
        Singleton<LoadingViewModule>.Ins.Loading(true);
        // 金流回來(帳單資料)後才交給Server確認
        Singleton<IAPModule>.Ins.BuyProduct(iGiftPackage.GetIdentifier(), int.Parse(iGiftPackage.GetPrice_NTD()), 0, (bool iBuyStatus, string iConfirmTransactions, string iBillingData) =>
        {
            // 沒有付款成功就不送出購買
            if (!iBuyStatus)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
                return;
            }
            Singleton<GiftPackageNetModule>.Ins.RequestPurchaseGiftPacket(iGiftPackage, iConfirmTransactions, iBillingData, () =>
            {
                Singleton<IAPModule>.Ins.m_NPCStatesType = (int)RecommendModule.eType.Gift;
                // Choice-one and mix recommendations end after any single purchase: they are
                // marked bought and the window closes. Other frames stay open and show the row's
                // new remaining count.
                if (m_recommendProgram.eGiftPackageFrameType == RecommendModule.eFrameType.ChoiceOne
                    || m_recommendProgram.eGiftPackageFrameType == RecommendModule.eFrameType.Mix)
                {
                    Singleton<RecommendModule>.Ins.SetBuyState(m_recommendProgram.ID, true);
                    OnDirectlyCloseThisUI();
                }
                else
                {
                    GetGO(iGiftObj.transform, "BuyText").SetText(iGiftPackage.GetTxt_CanBuyCount());
                }
            }, () =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
        });
    }
}
