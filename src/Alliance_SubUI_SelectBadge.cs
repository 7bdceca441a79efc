/*
 * Shows a scrollable grid of alliance badges, lets the player highlight one, and sends the
 * confirmed badge back to whichever panel opened it. Awake fetches the badge list once and binds
 * recycled Elememt_Badge cells to it by index. A cell click goes through a static callback into
 * OnEvent_ClickBadge, which keeps a single highlighted cell in m_current_Elemt. The opener calls
 * an OnSettingLayout overload, which shows the panel, records that opener and refills the list
 * from index zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//==================================================
// 聯盟 徽章 選擇 UI
//================
public class Alliance_SubUI_SelectBadge : SubUIBase
{
    #region ■■■■■■■■■■■ [[編輯器]] ■■■■■■■■■■■■  
    /// <summary>
    /// Values are indexes into m_layout_MainGOs, so they must follow the order of the names passed
    /// to GetGOs in Awake.
    /// </summary>
    private enum eMain : int
    {
        Click_ReturnBack = 0,
        Click_Confirm,
        Scroll_Badges,
        Elmt_Badge,
    }

    private GameObject[] m_layout_MainGOs;
    private LoopVerticalScrollRect m_loopScroll_Badges;
    private List<BadgeInfo> m_lzt_AllianceBadge;
    private Elememt_Badge m_current_Elemt;

    /// <summary>
    /// Only one of these two owners receives the confirmed badge; m_subUI_Create is checked first.
    /// </summary>
    private Alliance_SubUI_Create m_subUI_Create;
    private Alliance_SubUI_Lobby_InfoBase m_subUI_BaseInfo;
    #endregion

    #region ■■■■■■■■■■■公用、私用 函數■■■■■■■■■■■■   
    private GameObject Layout(eMain ieMain) { return m_layout_MainGOs[(int)ieMain]; }
    private BtnClickEvent GetClickBtn_AndSetInputId(GameObject iClickGo, string iInputId)
    {
        BtnClickEvent lo_btnClick = iClickGo.GetorAddComponent<BtnClickEvent>();
        if (lo_btnClick.InputID != iInputId) { lo_btnClick.InputID = iInputId; }
        return lo_btnClick;
    }
    private void SetClickComponent(eMain ieMain, System.Action iClickAction, string iInputId = "-1")
    { GetClickBtn_AndSetInputId(Layout(ieMain), iInputId).OnBtnClickCall = iClickAction; }
    #endregion

    #region ■■■■■■■■■■■ UI事件■■■■■■■■■■■■■■  
    private void Awake()
    {
        // The name order fixes the indexes: "Btn_close" is 0 (Click_ReturnBack) and "badge" is 3
        // (Elmt_Badge).
        m_layout_MainGOs = GetGOs("Btn_close", "Confirm_btn",
                                  "mask",
                                  "badge", "Tilte_Text", "Text_Confirm_btn");
        // The handler is static and shared by every badge cell, so it is set here before any cell
        // can be clicked.
        Elememt_Badge.SetOnClickBadgeEvent(OnEvent_ClickBadge);
        // The template gets its Elememt_Badge before it is passed to InitLoopScrollRect, so the
        // update callback can fetch that component from each cell.
        Layout(eMain.Elmt_Badge).AddComponent<Elememt_Badge>();
        m_loopScroll_Badges = Layout(eMain.Scroll_Badges).
            AddComponent<LoopVerticalScrollRect>().
            InitLoopScrollRect(Layout(eMain.Elmt_Badge), OnUpdateScrollElmt_Badges);

        // The list is read only once here, so totalCount and the index lookups keep using this
        // same list on every refill.
        m_lzt_AllianceBadge = Singleton<AllianceModule>.Ins.GetBadge_CreateAlliance();
        m_loopScroll_Badges.totalCount = m_lzt_AllianceBadge.Count;

        SetClickComponent(eMain.Click_Confirm, OnClick_Confirm);
        SetClickComponent(eMain.Click_ReturnBack, OnClick_ReturnBack);
    }
    private void Start()
    {
    }

    private void OffActive() { gameObject.SetActive(false); }
    #endregion

    #region ......... 刷新動態 物件 ................ 
    /// <summary>
    /// Cells are recycled. If the cell that was highlighted now shows another entry, for example
    /// index 0 scrolled off and reused for index 5, its highlight and the selection are cleared.
    /// The cell is then reselected if the owner already holds this badge.
    /// </summary>
    private void OnUpdateScrollElmt_Badges(Transform iElmtTrans, int iIdx)
    {
        Elememt_Badge lo_Elmt_Badge = iElmtTrans.GetComponent<Elememt_Badge>();
        lo_Elmt_Badge.OnSettingLayout(m_lzt_AllianceBadge[iIdx]);
        if (m_current_Elemt == lo_Elmt_Badge)
        {
            lo_Elmt_Badge.OffHightLight();
            m_current_Elemt = null;
        }

        //選取狀態顯示
        if (m_subUI_Create && m_subUI_Create.IsSameBadge(lo_Elmt_Badge.Badge))
        { OnEvent_ClickBadge(lo_Elmt_Badge); }
        else if (m_subUI_BaseInfo && m_subUI_BaseInfo.IsSameBadge(lo_Elmt_Badge.Badge))
        { OnEvent_ClickBadge(lo_Elmt_Badge); }

    }
    #endregion


    #region ■■■■■■■■■■■  Elements ■■■■■■■■■■■■■■  
    //==========================================
    //  單項元素 
    private class Elememt_Badge : SubUIBase
    {
        private GameObject m_highLightGO;

        private GameObject m_root_BadgeIcon;
        private BadgeInfo m_badge;
        public BadgeInfo Badge { get { return m_badge; } }

        private static System.Action<Elememt_Badge> m_stc_OnClick_Badge;
        private void Awake()
        {
            // The highlight and the badge root are looked up before anything else in Awake,
            // because the steps below use them.
            m_highLightGO = GetGO("Anima_Badge_Select");
            m_root_BadgeIcon = GetGO("badge_root");
            if (m_root_BadgeIcon.transform.childCount > 0)
            { foreach (Transform loTrans in m_root_BadgeIcon.transform) { Destroy(loTrans.gameObject); } }
            m_root_BadgeIcon.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Badge;
            m_highLightGO.SetActive(false);

            // The cell stays hidden until OnSettingLayout first gives it a badge.
            gameObject.SetActive(false);
        }

        //==================================
        //=== UI事件:
        //=============
        private void OnClick_Badge()
        {
            PlaySE("04_ClickToUse1");
            m_stc_OnClick_Badge(this);
        }

        public void OnHighLight() { m_highLightGO.SetActive(true); }
        public void OffHightLight() { m_highLightGO.SetActive(false); }

        public void OnSettingLayout(BadgeInfo iBadge)
        {
            if (!gameObject.activeSelf) { gameObject.SetActive(true); }
            // The badge is stored at once, but the icon arrives later through the callback.
            // Unity's overloaded bool check skips the icon if the cell has been destroyed by then.
            m_badge = iBadge;
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(iBadge.Resource, (iBadgeGO) =>
            {
                if (gameObject)
                { Utility.AddChild_OnlyMe(iBadgeGO, m_root_BadgeIcon); }
            }, false);
        }

        //==================================
        //===( 事件 )===
        //===========================
        public static void SetOnClickBadgeEvent(System.Action<Elememt_Badge> iClickBadgeEvent) { m_stc_OnClick_Badge = iClickBadgeEvent; }
    }
    #endregion

    #region ■■■■■■■■■■■ 其他自身Function ■■■■■■■■■■■■■  
    private void OnEvent_ClickBadge(Elememt_Badge iElmt_Badge)
    {
        // Clicking the cell that is already highlighted changes nothing.
        if (m_current_Elemt != iElmt_Badge)
        {
            if (m_current_Elemt != null) { m_current_Elemt.OffHightLight(); }
            m_current_Elemt = iElmt_Badge;
            m_current_Elemt.OnHighLight();
        }
    }
    private void OnClick_ReturnBack()
    {
        PlaySE("02_ClickBack");
        // Closing this way keeps m_current_Elemt and does not tell the owner anything.
        OffActive();
    }
    private void OnClick_Confirm()
    {
        PlaySE("04_ClickToUse1");
        // With no badge highlighted, the click only plays the sound and the panel stays open.
        if (m_current_Elemt == null) { return; }
        OffActive();
        if (m_subUI_Create)
        { m_subUI_Create.OnEvent_ConfirmSelectedBadge(m_current_Elemt.Badge); }
        else if (m_subUI_BaseInfo)
        { m_subUI_BaseInfo.OnEvent_ConfirmSelectedBadge(m_current_Elemt.Badge); }
    }
    //===============================
    //=== 被呼叫的
    //===============
    public void OnSettingLayout(Alliance_SubUI_Create iSubUI_Create)
    {
        gameObject.SetActive(true);
        m_subUI_Create = iSubUI_Create;
        // Refilling from index 0 rebuilds every cell, so the highlight is worked out again from
        // this owner's badge.
        m_loopScroll_Badges.RefillCells(0);
    }
    public void OnSettingLayout(Alliance_SubUI_Lobby_InfoBase iSubUI_BaseInfo)
    {
        gameObject.SetActive(true);
        // m_subUI_Create is cleared so that the m_subUI_BaseInfo branches take effect in the
        // scroll update and in OnClick_Confirm.
        m_subUI_Create = null;
        m_subUI_BaseInfo = iSubUI_BaseInfo;
        m_loopScroll_Badges.RefillCells(0);
    }
    #endregion
}
