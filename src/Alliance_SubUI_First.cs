/*
 * Shown before the player has an alliance. The join (recommended) tab and the search tab share one
 * recycling scroll list, a toggle that filters full alliances and an alliance info panel, and the
 * create page opens over them. Child pages call back into this class: SetScrollElement fills the
 * list, and OnUICreateEnd tells the main UI that loading has finished. OnCreateAllianceSuccess or
 * a successful quick apply calls Alliance_MainUI.OnJoinAlliance. All layout objects are fetched
 * once in Awake and reached through Layout by enum index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 尚未加入公會時的畫面：推薦(加入)與搜尋兩頁共用一個公會列表，可過濾滿員公會，
/// 也可以快速申請或進入創建公會頁。
/// </summary>
public class Alliance_SubUI_First : SubUIBase
{
    /// <summary>順序需與 Awake 中的物件名稱相同</summary>
    private enum eMain
    {
        /// <summary>
        /// Index example: Scroll_Alliance is 6, so Layout returns the seventh name in the Awake
        /// array, "Alliance_List". Inserting a member here without its matching name shifts every
        /// later lookup.
        /// </summary>
        Click_Join,
        Click_Search,
        Root_Join,
        Root_Search,
        Root_Create,
        Group_AllianceInfo,
        Scroll_Alliance,
        Elmt_Alliance,
        Toggle_NoneFullMember,
    }

    private GameObject[] m_layout_MainGOs;
    private LoopVerticalScrollRect m_loop_Alliance;
    /// <summary>
    /// Starts empty so that OnUpdateScrollElement's bounds check works before any data arrives.
    /// </summary>
    private List<AllianceNetWorkModule.Alliance> m_lzt_Alliance = new List<AllianceNetWorkModule.Alliance>();

    private Alliance_MainUI m_mainUI;
    private Alliance_SubUI_Join m_joinUI;
    private Alliance_SubUI_Search m_searchUI;
    private Alliance_SubUI_Create m_createUI;

    private GameObject Layout(eMain ieMain)
    {
        return m_layout_MainGOs[(int)ieMain];
    }

    void Awake()
    {
        m_layout_MainGOs = GetGOs(new string[] { "Btn_Join", "Btn_Search", "Join_parent", "Search_parent", "Create_parent",
            "AllianceInfo", "Alliance_List", "Alliance_copy", "Toggle_NoneFull" });

        // The handler is added to the template before the template is handed to the scroll rect
        // and hidden; OnUpdateScrollElement reads it from each cell.
        Layout(eMain.Elmt_Alliance).AddComponent<AllianceInfoHandler_UIComp>();
        m_loop_Alliance = Layout(eMain.Scroll_Alliance).AddComponent<LoopVerticalScrollRect>()
            .InitLoopScrollRect(Layout(eMain.Elmt_Alliance), OnUpdateScrollElement);
        Layout(eMain.Elmt_Alliance).SetActive(false);

        // 申請與取消申請都送到伺服器，回應後由列表元素自己刷新按鈕
        AllianceInfoHandler_UIComp.SetClickEvent_ApplyOrCancel((AllianceNetWorkModule.OperateReq iReq) =>
        {
            // Apply and cancel requests go straight to Request_Operate without a loading view.
            Singleton<AllianceNetWorkModule>.Ins.Request_Operate(iReq);
        });

        // Both tab controllers are attached once here; OnClick_Join and OnClick_Search only switch
        // the roots and call setup again.
        m_joinUI = Layout(eMain.Root_Join).GetorAddComponent<Alliance_SubUI_Join>();
        m_searchUI = Layout(eMain.Root_Search).GetorAddComponent<Alliance_SubUI_Search>();

        Layout(eMain.Click_Join).GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Join;
        Layout(eMain.Click_Search).GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Search;
        Layout(eMain.Toggle_NoneFullMember).GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_NoneFullMember;
        // Hidden at start, so IsOnCreatePage returns false until the create page is opened.
        Layout(eMain.Root_Create).SetActive(false);
    }

    public void OnSettingLayout(Alliance_MainUI iMainUI)
    {
        m_mainUI = iMainUI;
        // Every opening starts on the join tab.
        OnClick_Join();
    }

    #region 頁面
    private void OnClick_Join()
    {
        PlaySE("03_SwitchPage");
        Layout(eMain.Root_Join).SetActive(true);
        Layout(eMain.Root_Search).SetActive(false);
        m_joinUI.OnLayoutSetting(this);
    }

    private void OnClick_Search()
    {
        PlaySE("03_SwitchPage");
        Layout(eMain.Root_Join).SetActive(false);
        Layout(eMain.Root_Search).SetActive(true);
        m_searchUI.OnLayoutSetting(this);
    }

    public void OnAllianceInfo()
    {
        Layout(eMain.Group_AllianceInfo).SetActive(true);
    }

    public void OffAllianceInfo()
    {
        Layout(eMain.Group_AllianceInfo).SetActive(false);
    }

    /// <summary>推薦列表第一次回來時主畫面才算建立完成</summary>
    public void OnUICreateEnd()
    {
        m_mainUI.OnSubUICreateEnd();
    }
    #endregion

    #region 創建公會
    public void OnIntoCreateAlliancePage()
    {
        Layout(eMain.Root_Create).SetActive(true);
        // The return title switches to the create wording; Alliance_MainUI.OnClick_Return restores
        // it when leaving this page.
        m_mainUI.SetReturnTxt(eGameText.UIPhrase.AllianceUI.create_alliance);
        if (m_createUI == null)
        {
            // Created on first entry and reused afterwards, so the page keeps its entered name and
            // badge while it is only hidden.
            m_createUI = Layout(eMain.Root_Create).GetorAddComponent<Alliance_SubUI_Create>();
        }
        m_createUI.OnSettingLayout(this);
    }

    public bool IsOnCreatePage()
    {
        return Layout(eMain.Root_Create).activeSelf;
    }

    public void OffCreateAlliancePage()
    {
        Layout(eMain.Root_Create).SetActive(false);
    }

    /// <summary>創建成功，換到公會領地</summary>
    public void OnCreateAllianceSuccess()
    {
        m_mainUI.OnJoinAlliance();
    }
    #endregion

    #region 滿員過濾
    public bool IsNoneFullStrength()
    {
        Toggle _toggle = Layout(eMain.Toggle_NoneFullMember).GetComponent<Toggle>();
        // Without a Toggle component, the filter counts as off.
        return _toggle != null && _toggle.isOn;
    }

    public void SetToggleState_None_Full_Member(bool iIsOn)
    {
        Toggle _toggle = Layout(eMain.Toggle_NoneFullMember).GetComponent<Toggle>();
        if (_toggle != null && _toggle.isOn != iIsOn)
        {
            _toggle.isOn = iIsOn;
        }
    }

    private void OnClick_NoneFullMember()
    {
        PlaySE("04_ClickToUse1");
        // Refilters whichever tab is visible, and only when that tab already has a list to filter.
        if (Layout(eMain.Root_Search).activeSelf)
        {
            if (m_searchUI.IsExistSearchList())
            {
                m_searchUI.OnResetScroll_None_Full_Strength();
            }
        }
        else if (m_joinUI.IsExistCommendList())
        {
            m_joinUI.OnResetScroll_None_Full_Strength();
        }
    }
    #endregion

    #region 公會列表
    public void SetScrollElement(AllianceNetWorkModule.CheckListReq iCheckListReq)
    {
        // The toggle state is passed to GetLzt_Alliance, so the same response can be shown with or
        // without the filter.
        SetScrollElement(iCheckListReq.GetLzt_Alliance(IsNoneFullStrength()));
    }

    public void SetScrollElement(List<AllianceNetWorkModule.Alliance> iLzt_Alliance)
    {
        // A null list becomes empty. The count sets the number of cells, and RefillCells(0)
        // restarts from the first entry.
        m_lzt_Alliance = iLzt_Alliance ?? new List<AllianceNetWorkModule.Alliance>();
        m_loop_Alliance.totalCount = m_lzt_Alliance.Count;
        m_loop_Alliance.RefillCells(0);
    }

    private void OnUpdateScrollElement(Transform iElementTrans, int iIdx)
    {
        // Indices past the current list are left untouched; for example, cell index 5 is skipped
        // when there are 5 alliances.
        if (iIdx < m_lzt_Alliance.Count)
        {
            iElementTrans.GetComponent<AllianceInfoHandler_UIComp>().SetAlliacneInfo(m_lzt_Alliance[iIdx]);
        }
    }
    #endregion

    #region 網路需求
    public void Require_AllianceLzt(AllianceNetWorkModule.CheckListReq iCheckListReq)
    {
        Singleton<AllianceNetWorkModule>.Ins.Request_CheckList(iCheckListReq);
    }

    /// <summary>快速申請：伺服器直接把玩家放進一個可加入的公會</summary>
    public void Require_QuicklyApply()
    {
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<AllianceNetWorkModule>.Ins.Request_QuicklyApply((bool iIsJoin) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
            // When the server does not place the player in an alliance, only the loading view is
            // hidden.
            if (iIsJoin)
            {
                m_mainUI.OnJoinAlliance();
            }
        });
    }
    #endregion
}
