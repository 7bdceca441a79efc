/*
 * Shows the alliance's bonus boxes as rows cloned from a hidden template. The player can open
 * unopened boxes and, when allowed, send a new one. Alliance_SubUI_Domain supplies the list, the
 * remaining send count and the alliance level, and OnActive registers this page as the domain's
 * second layer. Opening a box only hides that row's button and shows the rewards, while sending
 * refreshes the domain info and then rebuilds the whole list.
 */
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// 公會寶箱：成員送出的寶箱列表，可開啟未開過的寶箱；VIP 等級足夠時可以送寶箱給公會。
/// </summary>
public class Alliance_SubUI_Box : SubUIBase
{
    private GameObject m_root_BoxList;
    private GameObject m_elmt_Box;
    private GameObject m_click_Send;
    private GameObject m_txt_SendCount;

    private Alliance_SubUI_Domain m_domain;

    void Awake()
    {
        m_root_BoxList = GetGO("Box_List");
        m_elmt_Box = GetGO("Box_copy");
        m_click_Send = GetGO("Btn_Send");
        m_txt_SendCount = GetGO("Text_SendCount");
        // The template stays inactive; each row is an active copy of it.
        m_elmt_Box.SetActive(false);
        m_click_Send.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Send;
    }

    public void OnSettingLayout(Alliance_SubUI_Domain iSubUI_Domain, List<AllianceNetWorkModule.BonusBox> iLzt_RewardBox)
    {
        m_domain = iSubUI_Domain;
        OnActive(iLzt_RewardBox);
    }

    public void OnActive(List<AllianceNetWorkModule.BonusBox> iLzt_RewardBox)
    {
        // Registering as the second layer first lets the return button close this page back to the
        // domain.
        m_domain.SetToSecondLayer(this);
        gameObject.SetActive(true);
        // Opening the page clears the box red dot.
        m_domain.OnRedDotClose_Box();
        SetBoxList(iLzt_RewardBox);
        UpdateSendState();
    }

    public void OffActive()
    {
        gameObject.SetActive(false);
    }

    private void UpdateSendState()
    {
        // Shows the remaining sends over the allowance for the current alliance level, for example
        // 1 remaining out of 3.
        ExtendFunction.SetText(m_txt_SendCount, string.Format(GetGameText(eGameText.UIPhrase.Global.fraction),
            m_domain.RemainCount_SendBox, Singleton<AllianceModule>.Ins.GetCount_SendBoxBonus(m_domain.AllianceLV)));
        // Both the module's permission check and a positive remaining count are required, so with
        // 0 left the button hides even when sending is allowed.
        m_click_Send.SetActive(Singleton<AllianceModule>.Ins.IsCanSendBoxBonus() && m_domain.RemainCount_SendBox > 0);
    }

    private void SetBoxList(List<AllianceNetWorkModule.BonusBox> iLzt_RewardBox)
    {
        Transform _root = m_root_BoxList.transform;
        // Unity defers Destroy to the end of the frame, so childCount and the child indices stay
        // valid through this loop.
        for (int i = 0; i < _root.childCount; i++)
        {
            Destroy(_root.GetChild(i).gameObject);
        }

        foreach (AllianceNetWorkModule.BonusBox _box in iLzt_RewardBox)
        {
            // Each row's click handler captures its own box and its own open button.
            AllianceNetWorkModule.BonusBox _target = _box;
            GameObject _row = Instantiate(m_elmt_Box);
            Utility.AddChild(_row, m_root_BoxList);
            _row.SetActive(true);
            ExtendFunction.SetText(GetGO(_row.transform, "Text_PlayerName"), _target.SenderName);
            ExtendFunction.SetText(GetGO(_row.transform, "Text_BoxName"), Singleton<AllianceModule>.Ins.GetItem_BoxBy(_target.BoxDataID).Name);

            GameObject _click_Open = GetGO(_row.transform, "Btn_Open");
            // Boxes that are already opened show no open button.
            _click_Open.SetActive(!_target.IsOpened);
            _click_Open.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_Open(_target, _click_Open);
        }
    }

    private void OnClick_Open(AllianceNetWorkModule.BonusBox iBox, GameObject iClick_Open)
    {
        PlaySE("05_ClickToUse2");
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<AllianceNetWorkModule>.Ins.Request_OpenBonusBox(iBox, (List<GetObjClass> iRewards) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
            // Only this row's button is hidden; the list is not requested again.
            iClick_Open.SetActive(false);
            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(RPSUtility.Convert.GetObjClassMany_to_One(iRewards), false, null);
        });
    }

    private void OnClick_Send()
    {
        PlaySE("05_ClickToUse2");
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<AllianceNetWorkModule>.Ins.Request_SendBonusBox(() =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
            // 送出後重新取得領地資料(剩餘次數)與寶箱列表
            m_domain.Require_DomainInfo(false, () =>
            {
                // The handler is attached before the request is sent, so the list and the send
                // state are rebuilt from the response.
                AllianceNetWorkModule.BonusBoxReq _req = new AllianceNetWorkModule.BonusBoxReq();
                _req.ResponseAction += () =>
                {
                    SetBoxList(_req.Lzt_RewardBox);
                    UpdateSendState();
                };
                m_domain.AllianceNet.Request_CheckList_BonusBox(_req);
            });
        });
    }
}
