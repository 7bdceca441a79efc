/*
 * Shows one VIP level at a time from VipModule's list, with page arrows, the player's own level
 * and experience, and the buy state of that level's gift. Awake loads the list and wires the
 * buttons. Start opens the page of the player's current level. A gift purchase checks
 * GetGiftStatus first, then asks VipNetWorkModule to buy it. On success it marks the gift bought
 * in VipModule and redraws the page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// VIP(榮譽)介面(Honor_Main)：一次顯示一個VIP等級的說明與等級禮包，左右切換等級；
/// 玩家目前VIP等級與到下一級的經驗
/// </summary>
public class Vip_UIView : ClosableMainUIBase
{
    private VipModule m_vipModule;
    private List<Vip> m_vipList;
    /// <summary>
    /// Index into m_vipList of the page on screen. Start sets it to 0 or higher, and OnChangePage
    /// clamps it to the last index.
    /// </summary>
    private int m_showIndex;

    /// <summary>
    /// Redraws the player's level and the current page, then lets VipModule show any level-up it
    /// has pending.
    /// </summary>
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        SetPlayerVip();
        SetVipPage();
        m_vipModule.ShowVipLevelUp();
    }

    void Awake()
    {
        m_vipModule = Singleton<VipModule>.Ins;
        // The list is built from settings only while VipModule's list is empty, so later opens
        // reuse the same list and any gift states already marked in it.
        if (m_vipModule.GetVipList().Count <= 0)
        {
            m_vipModule.SetSettingsVipList();
        }
        m_vipList = m_vipModule.GetVipList();

        GetGO("Left_Btn").AddComponent<BtnClickEvent>().OnBtnClickCall = () => { OnChangePage(-1); };
        GetGO("Right_Btn").AddComponent<BtnClickEvent>().OnBtnClickCall = () => { OnChangePage(1); };
        GetGO("Buy_Btn").AddComponent<BtnClickEvent>().OnBtnClickCall = OnBuyGiftClick;
        CreateReturnButton_AndAutoAddParent();
    }

    void Start()
    {
        // 從玩家目前的VIP等級開始顯示
        int _index = m_vipList.FindIndex(_iVip => _iVip.vipLV == Singleton<PlayerModule>.Ins.vip);
        // FindIndex gives -1 when no entry has the player's level, so the view falls back to the
        // first page.
        m_showIndex = _index < 0 ? 0 : _index;

        SetPlayerVip();
        SetVipPage();
        this.UIInitEnd();
    }

    private void SetPlayerVip()
    {
        int _vipLv = Singleton<PlayerModule>.Ins.vip;
        GetGO("NowVip_Text").SetText(_vipLv.ToString());

        // The next level is looked up as vipLV + 1. With 150 exp and a next level needing 300, the
        // hint shows 150 more to go and the counter reads "150/300". With no next level, the
        // counter shows only the raw exp.
        Vip _nextVip = m_vipList.Find(_iVip => _iVip.vipLV == _vipLv + 1);
        int _vipExp = Singleton<PlayerModule>.Ins.vipExp.amount;
        if (_nextVip == null)
        {
            GetGO("NextVip_Text").SetText(GetGameText(eGameText.UIPhrase.VipHonor.highest));
            GetGO("Exp_Text").SetText(_vipExp.ToString());
        }
        else
        {
            GetGO("NextVip_Text").SetText(GetGameText(eGameText.UIPhrase.VipHonor.levelup, _nextVip.vipExp - _vipExp, _nextVip.vipName));
            GetGO("Exp_Text").SetText(_vipExp + "/" + _nextVip.vipExp);
        }
    }

    private void OnChangePage(int iStep)
    {
        // At index 0, a step of -1 clamps back to 0, which equals m_showIndex, so the method
        // returns with no sound and no redraw.
        int _index = Mathf.Clamp(m_showIndex + iStep, 0, m_vipList.Count - 1);
        if (_index == m_showIndex)
        {
            return;
        }
        Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage", string.Empty);
        m_showIndex = _index;
        SetVipPage();
    }

    private void SetVipPage()
    {
        // The arrows hide at either end of the list. With an empty list both are hidden, and the
        // page fields are left as they were.
        GetGO("Left_Btn").SetActive(m_showIndex > 0);
        GetGO("Right_Btn").SetActive(m_showIndex < m_vipList.Count - 1);
        if (m_vipList.Count <= 0)
        {
            return;
        }

        Vip _vip = m_vipList[m_showIndex];
        GetGO("Title_Text").SetText(_vip.vipName);
        GetGO("Info_Text").SetText(Utility.GetTextByNewLineSymbol(_vip.depiction));
        GetGO("Price_Text").SetText(_vip.price.ToString());
        GetGO("SellPrice_Text").SetText(_vip.sellPrice.ToString());

        GameObject _iconRoot = GetGO("IconRoot");
        if (_vip.vipGiftReward != null)
        {
            ExtendFunction.ShowItemOrRole(_vip.vipGiftReward.otherRewardID, _iconRoot, true, true, true, false, null);
        }

        // Buy_Btn stays visible for the locked states too, so pressing it can give a failure hint
        // instead of a purchase.
        eVipGiftStatus _status = GetGiftStatus(_vip);
        GetGO("Buy_Btn").SetActive(_status != eVipGiftStatus.haveBuy);
        GetGO("HaveBuy").SetActive(_status == eVipGiftStatus.haveBuy);
    }

    /// <summary>
    /// 已買過的以外：VIP等級不到不能買，玉璽不夠不能買
    /// </summary>
    private eVipGiftStatus GetGiftStatus(Vip iVip)
    {
        // The checks run in a fixed order: bought, then level, then diamonds. A gift above the
        // player's level reports buyVipLimit even when diamonds are short too.
        if (iVip.buyState == (int)eVipGiftStatus.haveBuy)
        {
            return eVipGiftStatus.haveBuy;
        }
        if (Singleton<PlayerModule>.Ins.vip < iVip.vipLV)
        {
            return eVipGiftStatus.buyVipLimit;
        }
        // The diamond check uses sellPrice. The price field is only displayed.
        if (Singleton<PlayerModule>.Ins.diamond.amount < iVip.sellPrice)
        {
            return eVipGiftStatus.moneyNotEnough;
        }
        return eVipGiftStatus.canBuy;
    }

    private void OnBuyGiftClick()
    {
        Vip _vip = m_vipList[m_showIndex];
        // The haveBuy state matches no case, so a press on a bought gift does nothing.
        switch (GetGiftStatus(_vip))
        {
            case eVipGiftStatus.buyVipLimit:
                Singleton<SoundModule>.Ins.PlaySE("20_BuyingFail");
                HintViewMessge(eGameText.DialogSentence.message_vip_not_enough);
                break;
            case eVipGiftStatus.moneyNotEnough:
                Singleton<SoundModule>.Ins.PlaySE("20_BuyingFail");
                HintViewMessge(eGameText.UIPhrase.HintTip.tip_diamond_failure);
                break;
            case eVipGiftStatus.canBuy:
                // On success this loading is released inside the callback. On an error code,
                // VipNetWorkModule releases it with Loading(false) and never runs the callback.
                Singleton<LoadingViewModule>.Ins.Loading(true);
                Singleton<VipNetWorkModule>.Ins.RequestBuyVipGiftPacket(_vip.vipLV, () =>
                {
                    Singleton<SoundModule>.Ins.PlaySE("19_BuyingSuccess");
                    // The bought state is set locally in VipModule, not fetched again from the
                    // server, before the page is redrawn.
                    m_vipModule.SetVipGiftStatus(_vip.vipLV, (int)eVipGiftStatus.haveBuy);
                    SetVipPage();
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                });
                break;
        }
    }
}
