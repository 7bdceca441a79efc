/*
 * Shows a scrollable list of battle reports, cloned from one hidden row template. Awake finds the
 * scroll view and the "Report_List" row and hides that row, and Start wires the close button.
 * ShowReport_PvP sets the title, puts a handler on the template and gives the scroll content to
 * the caller to fill. ShowReport_WuDouPvP puts Element_WuDouPvPReport on the template first, so
 * every clone carries it. It then stores one static detail callback for all rows, clones a row per
 * report under the scroll content and fills it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;



public class Global_MainUI_BattleReport : MainUIBase
{
    #region > -----------Private-----------
    /// <summary>
    /// Holds the "mask" object, whose ScrollRect content becomes the parent of every report row.
    /// </summary>
    GameObject m_scrollGO;
    UnityEngine.GameObject m_rootObj_ScrollContent;
    /// <summary>
    /// Template row. It is hidden in Awake and never shown, so every clone starts inactive until
    /// OnSettingLayout turns it on.
    /// </summary>
    GameObject m_elmt_DefenseReport;
    #endregion

    #region > -----------Motoning-----------
    ScrollRect m_scrollRect;
    #endregion


    #region > -----------MainUIBase Methods-----------
    public override void OnCreateUISend(params object[] iObject)
    {
    }
    public override void OnEscKeyCalled()
    {
        DesrtoyUIView_MySelf();
    }
    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(this.gameObject);
    }
    public override void OnUIMessage(params object[] iObject)
    {
        //Control The UI

    }
    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {
        //Update UI Status
    }
    #endregion




    void Awake()
    {
        m_scrollGO = GetGO("mask");
        m_elmt_DefenseReport = GetGO("Report_List");

        // This line needs a ScrollRect on "mask". Its content object is where ShowReport_WuDouPvP
        // adds rows and what ShowReport_PvP hands to its callback.
        m_scrollRect = m_scrollGO.GetComponent<ScrollRect>();
        m_rootObj_ScrollContent = m_scrollRect.content.gameObject;

        m_elmt_DefenseReport.SetActive(false);
    }

    void Start()
    {
        GetGO("Close_Btn").AddComponent<BtnClickEvent>().OnBtnClickCall = OnCloseClick;

        UIInitEnd();
    }

    void OnCloseClick()
    {
        PlaySE("02_ClickBack");
        OnEscKeyCalled();
    }

    public GameObject GetInstantiate_Report()
    {
        // The clone copies the template's active state and the components on it at this moment.
        // Add a component to the template before calling this if the clones must have it.
        return GameObject.Instantiate(m_elmt_DefenseReport) as GameObject;
    }


    public void ShowReport_PvP(string iTitle, Action<GameObject> iPassScrollGObjToCallback)
    {
        GameObject tTitle = GetGO("Military_PowerTitle_Text");
        ExtendFunction.SetText(tTitle, iTitle);
        tTitle.SetActive(true);

        // This adds the handler to the template only. The caller then builds the rows from the
        // content object it receives.
        m_elmt_DefenseReport.AddComponent<ReportElementHandler_UIComp>();
        iPassScrollGObjToCallback(m_rootObj_ScrollContent);
    }

    public void ShowReport_WuDouPvP(List<WuDouPvPNetWorkModule.BattleReport> iLzt_Report, Action<WuDouPvPNetWorkModule.BattleReport> iClick_GetDetail)
    {
        GameObject tTitle = GetGO("Military_PowerTitle_Text");
        ExtendFunction.SetText(tTitle, eGameText.UIPhrase.SpecialWord.pvp_report);
        tTitle.SetActive(true);

        // Added before the loop so that each clone made by GetInstantiate_Report already has the
        // component that OnSettingLayout is called on.
        m_elmt_DefenseReport.AddComponent<Element_WuDouPvPReport>();
        // The callback is static, so every row shares it. A later call replaces it for rows that
        // already exist.
        Element_WuDouPvPReport.SetClick_GetDetail(iClick_GetDetail);

        foreach (var tReport in iLzt_Report)
        {
            GameObject tElmt_Report = GetInstantiate_Report();
            Utility.AddChild(tElmt_Report, m_rootObj_ScrollContent);
            // This runs on an inactive clone. The row's own OnSettingLayout turns it on before it
            // reads its layout.
            tElmt_Report.GetComponent<Element_WuDouPvPReport>().OnSettingLayout(tReport);
        }
    }


    /// <summary>
    /// One report row. Its clicks call the shared static callback with the stored report, after
    /// setting which detail mode the report asks for.
    /// </summary>
    class Element_WuDouPvPReport : SubUIBase
    {
        #region > -----------Layout-----------
        GameObject[] m_layout_MainGOs;
        /// <summary>
        /// Each value is an index into m_layout_MainGOs, so the order must match the names given to
        /// GetGOs in Awake. For example, Click_CheckBattleNumerical = 9 maps to "Data_Btn".
        /// </summary>
        enum eMain
        {
            TxtObj_PlayerName,
            Txt_FightingPowerValue,
            IconObj_Success,
            IconObj_Failure,
            TxtObj_ReportTime,
            RootObj_PlayerIcon,
            ClickObj_PlayerDetail,
            Txt_FightingPower,
            UIbg_FightingPower,
            Click_CheckBattleNumerical,
            Group_Rank,
            Txt_Rank_Previously,
            Txt_Rank_New,
            Txt_Rank
        }
        GameObject Layout(eMain ieMain)
        {
            return m_layout_MainGOs[(int)ieMain];
        }
        #endregion

        #region > -----------Private-----------
        WuDouPvPNetWorkModule.BattleReport m_report;
        static Action<WuDouPvPNetWorkModule.BattleReport> m_stc_click_GetDetail;
        #endregion

        void Awake()
        {
            m_layout_MainGOs = GetGOs("ReportName_Text", "FightingForce_Text", "Success_img", "Failure_img", "Repor_Time", "Icon", "bg", "Title_Text1", "img", "Data_Btn", "Rank", "RankNumberOld_Text", "RankNumberNew_Text", "Rank_Text1");

            // Both buttons send the same m_report to the same callback. They differ only in the
            // mode they set on the report first.
            Layout(eMain.ClickObj_PlayerDetail).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_ReviewDetail;
            Layout(eMain.Click_CheckBattleNumerical).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_CheckBattleNumerical;
            Layout(eMain.Click_CheckBattleNumerical).SetActive(true);

            // The rank group starts hidden and is shown only for lost battles in OnSettingLayout.
            Layout(eMain.Group_Rank).SetActive(false);
        }

        void Start()
        {
            ExtendFunction.SetText(Layout(eMain.Txt_FightingPower), eGameText.UIPhrase.PvPUI.team_fight_power);
            ExtendFunction.SetText(Layout(eMain.Txt_Rank), eGameText.UIPhrase.WuDouPvPUI.rank);
        }

        void OnClick_ReviewDetail()
        {
            PlaySE("01_ClickInto");
            // The mode is set on the report object itself before the shared callback gets it, so
            // the callback can read which view was asked for.
            m_report.SetBaseInfoType();
            m_stc_click_GetDetail(m_report);
        }

        void OnClick_CheckBattleNumerical()
        {
            PlaySE("01_ClickInto");
            m_report.SetBattleNumerical();
            m_stc_click_GetDetail(m_report);
        }

        public void OnSettingLayout(WuDouPvPNetWorkModule.BattleReport iReport)
        {
            // Clones start inactive, so Awake has not yet filled m_layout_MainGOs. Turning the
            // object on here runs Awake before the Layout calls below, and those calls would fail
            // without it.
            if (!this.gameObject.activeSelf)
                this.gameObject.SetActive(true);

            m_report = iReport;
            bool tb_lose = !iReport.IsWin;
            Layout(eMain.IconObj_Success).SetActive(iReport.IsWin);
            Layout(eMain.IconObj_Failure).SetActive(tb_lose);

            ExtendFunction.SetText(Layout(eMain.TxtObj_PlayerName), iReport.Name);
            ExtendFunction.SetText(Layout(eMain.Txt_FightingPowerValue), iReport.FightingPower.ToString());
            ExtendFunction.SetText(Layout(eMain.TxtObj_ReportTime), iReport.Time);

            ExtendFunction.GetorAddComponent<CachePlayerIcon_SubUI>(Layout(eMain.RootObj_PlayerIcon)).SetBehalfRole(iReport.PlayerIcon);


            // The old and new rank are shown only on a loss. On a win the group keeps the hidden
            // state Awake gave it.
            if (tb_lose)
            {
                Layout(eMain.Group_Rank).SetActive(tb_lose);
                ExtendFunction.SetText(Layout(eMain.Txt_Rank_Previously), iReport.Rank_Previously.ToString());
                ExtendFunction.SetText(Layout(eMain.Txt_Rank_New), iReport.Rank_New.ToString());
            }
        }

        public static void SetClick_GetDetail(Action<WuDouPvPNetWorkModule.BattleReport> iClick_GetDetail)
        {
            m_stc_click_GetDetail = iClick_GetDetail;
        }
    }
}
