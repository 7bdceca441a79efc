/*
 * Lists every donation option from AllianceModule's settings as rows showing name, cost and
 * contribution, and shows today's remaining donations against the allowance. Alliance_SubUI_Domain
 * owns the remaining count and sends the actual request. This page checks the count and item cost
 * locally, then attaches its own refresh to the same request object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 公會捐獻：依捐獻表列出每種捐獻的花費與回饋，顯示今日剩餘次數。
/// </summary>
public class Alliance_SubUI_Donate : SubUIBase
{
    private GameObject m_root_DonateList;
    private GameObject m_elmt_Donate;
    private GameObject m_txt_RemainCount;

    private Alliance_SubUI_Domain m_domain;

    void Awake()
    {
        m_root_DonateList = GetGO("Donate_List");
        m_elmt_Donate = GetGO("Donate_copy");
        m_txt_RemainCount = GetGO("Text_RemainCount");
        // Rows are active copies of this hidden template.
        m_elmt_Donate.SetActive(false);
    }

    public void OnSettingLayout(Alliance_SubUI_Domain iSubUI_Domain)
    {
        m_domain = iSubUI_Domain;
        // The list is built only here; OnActive, which is used on later openings, only refreshes
        // the count.
        SetDonateList();
        OnActive();
    }

    public void OnActive()
    {
        m_domain.SetToSecondLayer(this);
        gameObject.SetActive(true);
        UpdateRemainCount();
    }

    public void OffActive()
    {
        gameObject.SetActive(false);
    }

    private void UpdateRemainCount()
    {
        // For example, 2 remaining out of an allowance of 5.
        ExtendFunction.SetText(m_txt_RemainCount, string.Format(GetGameText(eGameText.UIPhrase.Global.fraction),
            m_domain.GetRemainCount_Donate(), Singleton<AllianceModule>.Ins.Amount_ToDonate()));
    }

    private void SetDonateList()
    {
        foreach (AllianceDonateData _donate in Singleton<AllianceModule>.Ins.GetDonateSettings())
        {
            AllianceDonateData _target = _donate;
            GameObject _row = Instantiate(m_elmt_Donate);
            Utility.AddChild(_row, m_root_DonateList);
            _row.SetActive(true);
            ExtendFunction.SetText(GetGO(_row.transform, "Text_Name"), _target.name);
            ExtendFunction.SetText(GetGO(_row.transform, "Text_Cost"), _target.costAmount.ToString());
            ExtendFunction.SetText(GetGO(_row.transform, "Text_Contribution"), _target.creditAmount.ToString());
            // Each button captures its own donation entry.
            GetGO(_row.transform, "Btn_Donate").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_Donate(_target);
        }
    }

    /// <summary>沒有次數或花費不足時不送出</summary>
    private void OnClick_Donate(AllianceDonateData iDonate)
    {
        // With no donations left, the red dot is cleared and no request goes out.
        if (m_domain.GetRemainCount_Donate() <= 0)
        {
            m_domain.OnRedDotClose_Donate();
            return;
        }
        // Compares the owned amount of the cost item with the price; for example, 50 owned against
        // 100 needed shows the not-enough dialog.
        if (Singleton<ItemModule>.Ins.GetItem(iDonate.costItemID.itemID).amount < iDonate.costAmount)
        {
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(string.Empty,
                string.Format(GetGameText(eGameText.DialogSentence.message_something_not_enought), iDonate.costItemID.name), null);
            return;
        }

        PlaySE("04_ClickToUse1");
        // The request carries only the donation id.
        AllianceNetWorkModule.DonateReq _req = new AllianceNetWorkModule.DonateReq(iDonate.donateID);
        m_domain.Require_Donate(_req);
        // 領地先關掉沒有次數的紅點(加在它之後)，這裡再刷新
        _req.ResponseAction += () =>
        {
            UpdateRemainCount();
            m_domain.OnRedDotCheck_Donate();
        };
    }
}
