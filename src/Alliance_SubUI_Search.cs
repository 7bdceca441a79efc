/*
 * Provides the alliance name search box for the alliance list panel. A valid keyword builds a
 * search CheckListReq, whose response hands the results to the parent Alliance_SubUI_First and
 * hides the search background. The request is kept, so reopening the panel through OnLayoutSetting
 * shows the last results again. Re_Search drops the request and restores the empty search state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Alliance_SubUI_Search : SubUIBase
{
    enum eMain
    {
        Click_Search,
        Click_Re_Search,
        Input_SearchName,

        Group_Bg,
    }
    GameObject[] m_layout_MainGOs;
    InputField m_keywordInputField;
    AllianceNetWorkModule.CheckListReq m_search_CheckListReq;
    Alliance_SubUI_First m_subUI_First;

    GameObject Layout(eMain ieMain)
    {
        return m_layout_MainGOs[(int)ieMain];
    }
    void Awake()
    {
        m_layout_MainGOs = GetGOs
            (
                "Btn_Confirm",
                "Btn_Search",
                "Bg_text",
                "Group_Bg"
            );
        m_keywordInputField = Layout(eMain.Input_SearchName).GetComponent<InputField>();
        Layout(eMain.Click_Search).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Search;
        Layout(eMain.Click_Re_Search).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Re_Search;

    }
    void Start()
    {

    }
    void OnClick_Search()
    {
        PlaySE("05_ClickToUse2");
        // An empty keyword, or one longer than the alliance name limit, only shows a hint; with a
        // limit of 12, a 13-character keyword is refused.
        if (m_keywordInputField.text.Length < 1)
        {
            HintViewMessge(eGameText.UIPhrase.HintTip.tip_input_keyword);
        }
        else if (m_keywordInputField.text.Length > Singleton<AllianceModule>.Ins.MaxLength_CreateAllianceName())
        {
            HintViewMessge(GetGameText(eGameText.UIPhrase.HintTip.tip_text_cant_overstep, Singleton<AllianceModule>.Ins.MaxLength_CreateAllianceName()));
        }
        else
        {
            // The search carries the parent's not-full filter state as it stands at the time of
            // the click.
            m_search_CheckListReq = AllianceNetWorkModule.CheckListReq.ToSearch(m_keywordInputField.text, m_subUI_First.IsNoneFullStrength());
            m_search_CheckListReq.ResponseAction += () =>
            {
                m_subUI_First.OnAllianceInfo();
                m_subUI_First.SetScrollElement(m_search_CheckListReq);
                Layout(eMain.Group_Bg).SetActive(false);
                // Hides the loading view once the results are shown.
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
            };
            m_subUI_First.Require_AllianceLzt(m_search_CheckListReq);
        }
    }
    void OnClick_Re_Search()
    {
        // Null marks that no search exists, which makes IsExistSearchList return false and skips
        // the restore in OnLayoutSetting.
        m_search_CheckListReq = null;
        m_keywordInputField.text = string.Empty;
        Layout(eMain.Group_Bg).SetActive(true);

        m_subUI_First.OffAllianceInfo();
    }
    public void OnLayoutSetting(Alliance_SubUI_First iSubUI_First)
    {
        m_subUI_First = iSubUI_First;
        m_subUI_First.OffAllianceInfo();
        // Restores a previous search: the filter toggle is set from the saved request, and the
        // list is re-read through the current filter.
        if (m_search_CheckListReq != null)
        {
            m_subUI_First.OnAllianceInfo();
            m_subUI_First.SetToggleState_None_Full_Member(m_search_CheckListReq.IsNoneFullMemberFilter());
            m_subUI_First.SetScrollElement(m_search_CheckListReq.GetLzt_Alliance(IsNoneFullStrength()));
            Layout(eMain.Group_Bg).SetActive(false);
        }
    }
    /// <summary>
    /// Assumes a search request exists, and re-reads its saved results under the current not-full
    /// filter.
    /// </summary>
    public void OnResetScroll_None_Full_Strength()
    {
        m_subUI_First.SetScrollElement(m_search_CheckListReq.GetLzt_Alliance(IsNoneFullStrength()));
    }
    bool IsNoneFullStrength()
    {
        return m_subUI_First.IsNoneFullStrength();
    }
    public bool IsExistSearchList()
    {
        return m_search_CheckListReq != null && m_search_CheckListReq.GetLzt_Alliance(IsNoneFullStrength()) != null;
    }

    public AllianceNetWorkModule.CheckListReq GetCheckListReq()
    {
        return m_search_CheckListReq;
    }
}
