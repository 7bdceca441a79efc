/*
 * Edits an alliance's recruitment settings. OnSettingLayout opens the panel and copies the join
 * type and level limit from the lobby's current RecruitReq. The three group toggles and the minus
 * and plus buttons then change those two fields locally. Confirm wraps them in a new RecruitReq
 * sent through the lobby panel, and the panel closes in that request's response callback; Return
 * closes it without sending. OnSettingLayout must run before Confirm, which uses the stored lobby
 * panel.
 */
using static AllianceNetWorkModule;
using UnityEngine;
using UnityEngine.UI;

public class Alliance_SubUI_Recruit : SubUIBase
{
    enum eMain
    {
        Click_Return,
        Click_Minus,
        Click_Add,
        Click_Confirm,

        Group_AutoExamine,
        Group_Examin,
        Group_BanRecruit,

        Txt_title_Recruit,
        Txt_Type_Recruit,
        Txt_Type_RecruitLv,

        Txt_RecruitLv_Value,
        Txt_Confirm,
    }

    GameObject[] m_layout_MainGos;
    RecruitReq.eType m_eType_Recruit;
    int m_limitLv;
    Alliance_SubUI_Lobby m_subUI_Lobby;
    /// <summary>
    /// -1 marks a level bound not yet read; the getters below fill these fields on first use.
    /// </summary>
    int m_minRecruitLv = -1;
    int m_maxRecruitLv = -1;

    GameObject Layout(eMain ieMain)
    {
        return m_layout_MainGos[(int)ieMain];
    }
    GameObject ChildTxt(eMain ieMain)
    {
        return GetGO(Layout(ieMain).transform, "Text");
    }
    GameObject ChildClick(eMain ieMain)
    {
        return GetGO(Layout(ieMain).transform, "Btn");
    }
    /// <summary>
    /// Reads the minimum join level from AllianceModule once and caches it; this is the lower clamp
    /// for the recruit level.
    /// </summary>
    int GetLimitLv_ToJoinAlliance()
    {
        if (m_minRecruitLv < 0)
        {
            m_minRecruitLv = Singleton<AllianceModule>.Ins.GetLimitLv_ToJoinAlliance();
        }
        return m_minRecruitLv;
    }
    /// <summary>
    /// Gives the upper clamp for the recruit level, taken from RPS_Const.MAX_PlAYER_LEVEL.
    /// </summary>
    int GetMaxLv_Player()
    {
        if (m_maxRecruitLv < 0)
        {
            m_maxRecruitLv = RPS_Const.MAX_PlAYER_LEVEL;
        }
        return RPS_Const.MAX_PlAYER_LEVEL;
    }
    BtnClickEvent GetClickBtn_AndSetInputId(GameObject iClickGo, string iInputId)
    {
        var intoViewBtn = ExtendFunction.GetorAddComponent<BtnClickEvent>(iClickGo);
        if (intoViewBtn.InputID != iInputId)
        {
            intoViewBtn.InputID = iInputId;
        }
        return intoViewBtn;
    }
    void SetClickComponent(eMain ieMain, System.Action iClickAction, string iInputId = "-1")
    {
        GetClickBtn_AndSetInputId(Layout(ieMain), iInputId).OnBtnClickCall = iClickAction;
    }
    /// <summary>
    /// Hands iData back to iClickAction on click, letting the plus and minus buttons share one
    /// handler that receives their step.
    /// </summary>
    void SetClickComponent<T>(eMain ieMain, T iData, System.Action<T> iClickAction, string iInputId = "-1")
    {
        var clickBtnEvent = GetClickBtn_AndSetInputId(Layout(ieMain), iInputId);
        clickBtnEvent.SetBtnClick_CallWithCustomObj<T>(iData, (iBool, i_Data) =>
        {
            iClickAction(i_Data);
        }, "-1");
    }
    /// <summary>
    /// Recruit groups are clicked through their child "Btn", whose Toggle is first set off. The
    /// chosen eType travels with the click as its data.
    /// </summary>
    void SetClick_Recruit(eMain ieMain, RecruitReq.eType ieType, System.Action<RecruitReq.eType> iClickAction, string iInputId = "-1")
    {
        GetRecruitToggle(ieMain).isOn = false;
        var clickBtnEvent = GetClickBtn_AndSetInputId(ChildClick(ieMain), iInputId);
        clickBtnEvent.SetBtnClick_CallWithCustomObj<RecruitReq.eType>(ieType, (iBool, i_eType) =>
        {
            iClickAction(i_eType);
        }, "-1");
    }
    Toggle GetRecruitToggle(eMain ieMain)
    {
        return ChildClick(ieMain).GetComponent<Toggle>();
    }
    void Awake()
    {
        m_layout_MainGos = GetGOs
            (
                 "close_btn",
                "Less_btn",
                "plus_btn",
                "Confirm_btn",
                "Free",
                "Apply",
                "prohibit",
                "Title_Text",
                "Text_JoinType",
                "Text_LVlimitType",
                "Text_number",
                "Text_Confirm_btn"
            );

        SetClickComponent(eMain.Click_Return, OnClick_Return);
        SetClickComponent(eMain.Click_Confirm, OnClick_Confirm);

        // +1 and -1 are the steps passed to OnClick_Modify_RecruitLv.
        SetClickComponent(eMain.Click_Add, +1, OnClick_Modify_RecruitLv);
        SetClickComponent(eMain.Click_Minus, -1, OnClick_Modify_RecruitLv);

        SetClick_Recruit(eMain.Group_AutoExamine, RecruitReq.eType.AutoExamine, OnClick_RecruitType);
        SetClick_Recruit(eMain.Group_Examin, RecruitReq.eType.Examine, OnClick_RecruitType);
        SetClick_Recruit(eMain.Group_BanRecruit, RecruitReq.eType.BanRecruit, OnClick_RecruitType);
    }

    void Start()
    {
        ExtendFunction.SetText(ChildTxt(eMain.Group_AutoExamine), eGameText.UIPhrase.AllianceUI.auto_examine);
        ExtendFunction.SetText(ChildTxt(eMain.Group_Examin), eGameText.UIPhrase.AllianceUI.examine);
        ExtendFunction.SetText(ChildTxt(eMain.Group_BanRecruit), eGameText.UIPhrase.AllianceUI.ban_examine);
        ExtendFunction.SetText(Layout(eMain.Txt_title_Recruit), eGameText.UIPhrase.AllianceUI.recruit_setting);
        ExtendFunction.SetText(Layout(eMain.Txt_Type_Recruit), eGameText.UIPhrase.AllianceUI.condition);
        ExtendFunction.SetText(Layout(eMain.Txt_Type_RecruitLv), eGameText.UIPhrase.AllianceUI.recruit_limit_lv);
    }
    void OnClick_RecruitType(RecruitReq.eType iStep)
    {
        PlaySE("04_ClickToUse1");
        // Only the local choice changes here; nothing is sent until Confirm.
        m_eType_Recruit = iStep;
    }
    void OnClick_Modify_RecruitLv(int iStep)
    {
        PlaySE("04_ClickToUse1");
        m_limitLv += iStep;
        // Clamps the level into the range from the join limit to the player max. For example, with
        // a join limit of 10 and a max of 60, minus at 10 gives 9, which is raised back to 10.
        // Plus at 60 gives 61, which is cut back to 60.
        m_limitLv = Mathf.Min(Mathf.Max(m_limitLv, GetLimitLv_ToJoinAlliance()), GetMaxLv_Player());
        SetLimitLvContent();
    }

    void OnClick_Confirm()
    {
        PlaySE("04_ClickToUse1");
        var req = new RecruitReq(m_eType_Recruit, m_limitLv);
        // The panel closes only once the server response arrives.
        req.ResponseAction += OffActive;
        m_subUI_Lobby.Require_RecruitSetting(req);
    }

    void OnClick_Return()
    {
        PlaySE("02_ClickBack");
        OffActive();
    }

    /// <summary>
    /// Turns on the toggle matching the current type; any type other than BanRecruit and Examine
    /// shows as AutoExamine.
    /// </summary>
    void SetRecruitContent()
    {
        eMain iMain;
        switch (this.m_eType_Recruit)
        {
            case RecruitReq.eType.BanRecruit:
                iMain = eMain.Group_BanRecruit;
                break;
            case RecruitReq.eType.Examine:
                iMain = eMain.Group_Examin;
                break;
            default:
                iMain = eMain.Group_AutoExamine;
                break;
        }
        GetRecruitToggle(iMain).isOn = true;
    }
    void SetLimitLvContent()
    {
        ExtendFunction.SetText(Layout(eMain.Txt_RecruitLv_Value), m_limitLv.ToString());
    }

    public void OnSettingLayout(Alliance_SubUI_Lobby iSubUI_Lobby)
    {
        // The object is activated before the fields are filled. The type and level texts are
        // refreshed from the lobby's values each time the panel opens.
        gameObject.SetActive(true);
        m_subUI_Lobby = iSubUI_Lobby;
        m_eType_Recruit = m_subUI_Lobby.RecruitReq.euType;
        m_limitLv = m_subUI_Lobby.RecruitReq.LimitLv;
        SetLimitLvContent();
        SetRecruitContent();
    }

    public void OffActive()
    {
        gameObject.SetActive(false);
    }
}
