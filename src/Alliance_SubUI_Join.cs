/*
 * Joining page of the alliance UI: wires the create and quick-join buttons to the parent
 * Alliance_SubUI_First and supplies that parent with the recommended-alliance list. The first
 * OnLayoutSetting call stores the parent and requests the list once. Later calls reuse the cached
 * request and only restore the filter toggle and the scroll contents. Members that read
 * m_subUI_First or m_checkListReq need OnLayoutSetting to have run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static AllianceNetWorkModule;
public class Alliance_SubUI_Join : SubUIBase
{

    enum eMain
    {
        Click_Create,
        Click_QuicklyJoin,
    }

    GameObject[] m_layout_MainGOs;
    GameObject Layout(eMain ieMain) { return m_layout_MainGOs[(int)ieMain]; }
    GameObject Child(eMain ieMain, string iName_Child) { return GetGO(Layout(ieMain).transform, iName_Child); }
    /// <summary>
    /// Gets or adds the click component on the object and writes its input id only when it differs
    /// from the current one.
    /// </summary>
    BtnClickEvent GetClickBtn_AndSetInputId(GameObject iClickGo, string iInputId)
    {
        var aClickComp = ExtendFunction.GetorAddComponent<BtnClickEvent>(iClickGo);
        if (aClickComp.InputID != iInputId)
        {
            aClickComp.InputID = iInputId;
        }
        return aClickComp;
    }
    /// <summary>
    /// Both buttons in Awake use the default input id "-1".
    /// </summary>
    void SetClickComponent(eMain ieMain, Action iClickAction, string iInputId = "-1")
    {
         var aClickComp = GetClickBtn_AndSetInputId(Layout(ieMain), iInputId);
         aClickComp.OnBtnClickCall =iClickAction;
    }
    void Awake()
    {
        m_layout_MainGOs = GetGOs(new string[]
        {"Btn_Create",     "Btn_fast" });
        SetClickComponent(eMain.Click_Create, OnClick_Create);
        SetClickComponent(eMain.Click_QuicklyJoin, OnClick_QuicklyJoin);
    }

    // Use this for initialization
    void Start()
    {
        ExtendFunction.SetText(Child(eMain.Click_Create,"Text"),eGameText.UIPhrase.AllianceUI.create_alliance);
        ExtendFunction.SetText(Child(eMain.Click_QuicklyJoin, "Text"), eGameText.UIPhrase.AllianceUI.auto_apply_alliance);
    }
    void OnClick_Create()
    {
        PlaySE("01_ClickInto");
        m_subUI_First.OnIntoCreateAlliancePage();
    }

    void OnClick_QuicklyJoin()
    {
        PlaySE("04_ClickToUse1");
        m_subUI_First.Require_QuicklyApply();
    }

    /// <summary>
    /// Becomes true on the first OnLayoutSetting call; every later call takes the else branch.
    /// </summary>
    bool m_isInitail = false;
    CheckListReq m_checkListReq = null;
    Alliance_SubUI_First m_subUI_First;

    public void OnResetScroll_None_Full_Strength()
    {
        // Reloads the scroll with the cached list that matches the parent's current full-member
        // filter.
        m_subUI_First.SetScrollElement(m_checkListReq.GetLzt_Alliance(IsNoneFullStrength()));
    }

    public void OnLayoutSetting(Alliance_SubUI_First iSubUI_First)
    {       
        // Runs on every call, before the first-time check.
        iSubUI_First.OnAllianceInfo();
        if (!m_isInitail)
        {
            m_isInitail = true;
            m_subUI_First = iSubUI_First;
            // The request is built with the parent's filter at the moment of the first call; its
            // response fills the scroll and then signals that UI creation has ended.
            m_checkListReq = CheckListReq.ToCommend(m_subUI_First.IsNoneFullStrength());
            m_checkListReq.ResponseAction += () =>
            {
                m_subUI_First.SetScrollElement(m_checkListReq);
                m_subUI_First.OnUICreateEnd();
 
            };
            m_subUI_First.Require_AllianceLzt(m_checkListReq);
        }
        else
        {
            // Restores the toggle from the filter stored in the cached request, not from the
            // parent's current state.
            m_subUI_First.SetToggleState_None_Full_Member(m_checkListReq.IsNoneFullMemberFilter());
            m_subUI_First.SetScrollElement(m_checkListReq);
        }
    }

    public bool IsExistCommendList()
    {
        // True when the cached request holds a list for the parent's current filter setting.
        return m_checkListReq.GetLzt_Alliance(IsNoneFullStrength()) != null;
    }
    bool IsNoneFullStrength()
    {
      return  m_subUI_First.IsNoneFullStrength();
    }

    public CheckListReq GetCheckListReq()
    {
        return m_checkListReq;
    }
}
