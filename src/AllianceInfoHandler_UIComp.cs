/*
 * Shows one alliance's details in a list entry and lets the player apply to it or cancel an
 * application. SetAlliacneInfo stores the alliance, fills the texts and badge, then chooses which
 * buttons show. Each click builds an apply or cancel request, hooks the button refresh onto its
 * response, and hands it to a callback shared by every instance. SetClickEvent_ApplyOrCancel must
 * set that callback before any click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AllianceInfoHandler_UIComp : SubUIBase
 {
    /// <summary>
    /// Member order must match the name array in Awake, because Layout indexes the found objects by
    /// the enum value.
    /// </summary>
    enum eMain
    {
        Click_Apply,
        Click_CantApply,
        Root_BadgeIcon,

        Txt_Leader,
        Txt_AllianceName,
        Txt_Scope,
        Txt_Message,
        Txt_Limit_Condition,
    }

    GameObject[] m_layout_MainGOs;
    GameObject Layout(eMain ieMain) { return m_layout_MainGOs[(int)ieMain]; }
	void Awake()
    {
        // Eight names, one per enum member in the same order; for example "Text_LV" sits at index
        // 5 and is reached as Txt_Scope.
        m_layout_MainGOs = GetGOs(new string[]
        { "Btn_apply",     "Btn_cancel",  
            "Badge_Root",  "Text_PlayerName",      "Text_AllianceName", 
            "Text_LV",     "Text_Value",           "Text_limit" 
        
        });
        Layout(eMain.Click_Apply).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Apply;
        // The cancel button is registered under the Click_CantApply slot.
        Layout(eMain.Click_CantApply).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Cancel;

    }

    void Start()
    {

    }
   /// <summary>
   /// Static, so one assignment serves every entry; whoever sets it is the one that sends the
   /// request.
   /// </summary>
   static Action<AllianceNetWorkModule.OperateReq> m_stc_OnClickEvent_ApplyOrCancel;

    void OnClick_Apply()
    {
        PlaySE("05_ClickToUse2");
        var aReq = AllianceNetWorkModule.OperateReq.ToApply(m_alliance);
        // When the response arrives, the buttons are refreshed from the alliance's state.
        aReq.ResponseAction += UpdateBtnState_ApplyAllinacne;
        m_stc_OnClickEvent_ApplyOrCancel(aReq);
    }
    void OnClick_Cancel()
    {
        PlaySE("05_ClickToUse2");
        var iReq = AllianceNetWorkModule.OperateReq.ToCancel(m_alliance);
        iReq.ResponseAction += UpdateBtnState_ApplyAllinacne;
        m_stc_OnClickEvent_ApplyOrCancel(iReq);
    }

    public static void SetClickEvent_ApplyOrCancel(Action<AllianceNetWorkModule.OperateReq> iOnClickEvent)
    {
        m_stc_OnClickEvent_ApplyOrCancel = iOnClickEvent;
    }
    AllianceNetWorkModule.Alliance m_alliance;
    public void SetAlliacneInfo(AllianceNetWorkModule.Alliance iAllianceData)
    {
        this.gameObject.SetActive(true);
        m_alliance = iAllianceData;
        ExtendFunction.SetText(Layout(eMain.Txt_AllianceName), m_alliance.Name);
        ExtendFunction.SetText(Layout(eMain.Txt_Leader), m_alliance.LeaderName);

        ExtendFunction.SetText(Layout(eMain.Txt_Scope), GetGameText(eGameText.UIPhrase.AllianceUI.format_scope, m_alliance.Lv, m_alliance.Members,m_alliance.MaxMembers));
        ExtendFunction.SetText(Layout(eMain.Txt_Message), m_alliance.RecruitMessage);
        ExtendFunction.SetText(Layout(eMain.Txt_Limit_Condition), GetGameText(eGameText.UIPhrase.AllianceUI.format_recruit, m_alliance.RecruitLv,m_alliance.RecruitCondition));
        ExtendFunction.GetorAddComponent<SimpleIcon>(Layout(eMain.Root_BadgeIcon)).SetIcon(m_alliance.Badge.Resource);

        // Runs after m_alliance is assigned, since the refresh reads its flags.
        UpdateBtnState_ApplyAllinacne();
    }
    /// <summary>
    /// Each button is set from its own flag, so both or neither can be visible at once.
    /// </summary>
    void UpdateBtnState_ApplyAllinacne()
    {        
        Layout(eMain.Click_CantApply).SetActive( m_alliance.IsHasBeenApply());
        Layout(eMain.Click_Apply).SetActive(m_alliance.IsCanApply());
    }
}
