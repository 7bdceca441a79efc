/*
 * Lists the alliance mine pits from the settings table, shows the remaining mining count against
 * the level's limit, and marks which pits are being mined. OnSettingLayout stores the domain,
 * builds the rows and then calls OnActive. OnActive makes this the domain's second layer, clears
 * the pit red dot and refreshes the state. Mining and invite requests both go through the domain
 * and refresh the state again when they answer. UpdatePitState maps row i to pit i + 1, so the row
 * order set in SetPitList matters.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 公會礦坑：依礦坑表列出每個礦坑與獎勵，顯示今日剩餘挖礦次數，可挖礦或邀請成員一起挖。
/// </summary>
public class Alliance_SubUI_Pit : SubUIBase
{
    private GameObject m_root_PitList;
    private GameObject m_elmt_Pit;
    private GameObject m_txt_RemainCount;

    private Alliance_SubUI_Domain m_domain;

    void Awake()
    {
        m_root_PitList = GetGO("Pit_List");
        m_elmt_Pit = GetGO("Pit_copy");
        m_txt_RemainCount = GetGO("Text_RemainCount");
        // The template is hidden here; SetPitList shows only the copies it makes.
        m_elmt_Pit.SetActive(false);
        GetGO("Btn_Invite").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Invite;
    }

    public void OnSettingLayout(Alliance_SubUI_Domain iSubUI_Domain)
    {
        m_domain = iSubUI_Domain;
        // SetPitList adds rows without removing earlier ones, so each call adds another full set
        // of rows.
        SetPitList();
        OnActive();
    }

    public void OnActive()
    {
        m_domain.SetToSecondLayer(this);
        gameObject.SetActive(true);
        m_domain.OnRedDotClose_Pit();
        UpdatePitState();
    }

    public void OffActive()
    {
        gameObject.SetActive(false);
    }

    private void UpdatePitState()
    {
        // Shows the remaining count over the level's mining limit using the fraction phrase, for
        // example 2 and 5.
        ExtendFunction.SetText(m_txt_RemainCount, string.Format(GetGameText(eGameText.UIPhrase.Global.fraction),
            m_domain.MinePit.RemainCount, Singleton<AllianceModule>.Ins.GetCount_PitMining(m_domain.AllianceLV)));

        Transform _root = m_root_PitList.transform;
        for (int i = 0; i < _root.childCount; i++)
        {
            // Rows without a "Mining" child are skipped.
            GameObject _mining = GetGO(_root.GetChild(i), "Mining");
            if (_mining != null)
            {
                // Relies on the rows being in pit-number order starting at 1, as SetPitList sorts
                // them.
                _mining.SetActive(m_domain.MinePit.IsMining(i + 1));
            }
        }
    }

    /// <summary>礦坑依 number 排列，第 i 列即第 i + 1 號礦坑</summary>
    private void SetPitList()
    {
        List<AlliancePitData> _pits = Singleton<SettingsModule>.Ins.GetSettingsData<AlliancePitData>();
        // The ascending number order set here is the order UpdatePitState indexes by.
        _pits.Sort((iPit1, iPit2) => iPit1.number.CompareTo(iPit2.number));
        foreach (AlliancePitData _pit in _pits)
        {
            // Each button's lambda captures its own pit through this local.
            AlliancePitData _target = _pit;
            GameObject _row = Instantiate(m_elmt_Pit);
            Utility.AddChild(_row, m_root_PitList);
            _row.SetActive(true);
            ExtendFunction.SetText(GetGO(_row.transform, "Text_Number"), _target.number.ToString());
            GetGO(_row.transform, "Btn_Mining").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_Mining(_target);
        }
    }

    private void OnClick_Mining(AlliancePitData iPit)
    {
        // With no count left, the click does nothing: no sound and no request.
        if (m_domain.MinePit.RemainCount <= 0)
        {
            return;
        }
        PlaySE("05_ClickToUse2");
        AllianceNetWorkModule.MiningPitReq _req = AllianceNetWorkModule.MiningPitReq.ToMining(iPit.number);
        // The remaining count and the mining marks are redrawn when the server answers.
        _req.ResponseAction += UpdatePitState;
        m_domain.Require_OperatePit(_req);
    }

    private void OnClick_Invite()
    {
        PlaySE("01_ClickInto");
        // UpdatePitState is passed as the callback, so the state refreshes after the invite.
        m_domain.Require_InvitonToPit(UpdatePitState);
    }
}
