/*
 * Hosts the alliance screen and picks one of two sub-screens under SubUI_Root. Start checks
 * AllianceModule.IsJoinAlliance and loads either the domain or the join/search/create page, each
 * built asynchronously through CreateSubUI while the loading view is on. The return button and the
 * kick-out broadcast can end in CloseSystem, and Esc always does. OnJoinAlliance swaps the first
 * page for the domain once a join, quick apply or create succeeds. Both sub-screens report back
 * through OnSubUICreateEnd, and the static OpenSelectBadge lets the create page and lobby share
 * one lazily built badge picker.
 */
using System;
using UnityEngine;

/// <summary>
/// 公會主畫面：已加入公會時顯示公會領地(Alliance_SubUI_Domain)，未加入時顯示加入/搜尋/創建公會(Alliance_SubUI_First)。
/// 返回鍵在領地的第二層畫面時先回到領地，否則離開公會系統。
/// </summary>
public class Alliance_MainUI : MainUIBase
{
    /// <summary>
    /// 公會徽章圖示：在物件底下建立徽章資源，換成同一個徽章時不重建
    /// </summary>
    public class BadgeIcon : MonoBehaviour
    {
        /// <summary>
        /// Last badge requested; it is set before the asynchronous load so that a late callback can
        /// tell whether it is still current.
        /// </summary>
        private BadgeInfo m_badge;

        public void SetIcon(BadgeInfo iBadge)
        {
            // A null badge is ignored, and a badge equal to the current one skips the rebuild so
            // the existing icon stays.
            if (iBadge == null || iBadge.IsSameBadge(m_badge))
            {
                return;
            }
            m_badge = iBadge;
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(iBadge.Resource, (GameObject iBadgeGO) =>
            {
                // 圖示以 callback 建立，期間可能已換成別的徽章或物件已被刪除
                if (this == null || m_badge != iBadge)
                {
                    // m_badge != iBadge is a reference check, so a later SetIcon that passed the
                    // equality test makes this result stale even if the art would match.
                    Destroy(iBadgeGO);
                    return;
                }
                Utility.AddChild_OnlyMe(iBadgeGO, gameObject);
            }, false);
        }
    }

    private ReturnBtnScript m_returnBtn;
    private GameObject m_root_SubUI;
    /// <summary>
    /// Filled by OpenDomain or OpenFirst inside their creation callbacks, so both stay null until
    /// the asynchronous load finishes; the null checks in OnUIMessage, OnClick_Return and
    /// OnActiveRTCamera rely on that.
    /// </summary>
    private Alliance_SubUI_Domain m_domain;
    private Alliance_SubUI_First m_first;
    /// <summary>
    /// Guards UIInitEnd so it runs on the first OnSubUICreateEnd only; later calls, such as after
    /// OnJoinAlliance rebuilds the domain, just hide the loading view.
    /// </summary>
    private bool m_isInitEnd;

    public AllianceNetWorkModule AllianceNet
    {
        get { return Singleton<AllianceNetWorkModule>.Ins; }
    }

    #region MainUIBase
    public override void OnCreateUISend(params object[] iObject)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, eSettingState.OnUpdate);
    }

    public override void OnEscKeyCalled()
    {
        // Esc closes the whole system directly, without the layer checks that OnClick_Return
        // performs.
        CloseSystem();
    }

    /// <summary>公會廣播：被踢出時離開系統，其他狀態更新領地的紅點</summary>
    public override void OnUIMessage(params object[] iObject)
    {
        // Messages whose first argument is missing or is not an AllianceModule.eState are dropped;
        // eState values not listed below pass through the switch with no effect.
        if (iObject.Length == 0 || !(iObject[0] is AllianceModule.eState))
        {
            return;
        }

        switch ((AllianceModule.eState)iObject[0])
        {
            case AllianceModule.eState.BeKickOut:
                // CloseSystem is passed as the dialog's callback, so the screen stays open until
                // the dialog invokes it.
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    GetGameText(eGameText.DialogSentence.title_system),
                    GetGameText(eGameText.DialogSentence.message_no_alliance), CloseSystem);
                break;
            case AllianceModule.eState.Join:
                // 申請被同意，從加入公會頁換到領地
                if (m_domain == null)
                {
                    OnJoinAlliance();
                }
                break;
            case AllianceModule.eState.InviteMine:
                // Red dots are added only while the domain exists; on the join page these messages
                // have no effect.
                if (m_domain != null)
                {
                    m_domain.OnRedDotAdd_Lobby();
                }
                break;
            case AllianceModule.eState.HaveBox:
                if (m_domain != null)
                {
                    m_domain.OnRedDotAdd_Box();
                }
                break;
        }
    }

    public override void OnDirectlyCloseThisUI()
    {
        Destroy(gameObject);
    }
    #endregion

    void Awake()
    {
        m_root_SubUI = GetGO("SubUI_Root");
        // The return button must exist before SetDefaultReturn, because that method writes to
        // m_returnBtn.
        m_returnBtn = CreateReturnButton_AndAutoAddParent().AddComponent<ReturnBtnScript>();
        m_returnBtn.AddReturnBtnCloseEvent(OnClick_Return);
        SetDefaultReturn();
        CreateHomeButton_AndAutoAddParent();
    }

    void Start()
    {
        // Decided once at Start; later membership changes arrive through OnUIMessage or
        // OnJoinAlliance.
        if (IsOwendAlliance())
        {
            OpenDomain();
        }
        else
        {
            OpenFirst();
        }
    }

    public bool IsOwendAlliance()
    {
        return Singleton<AllianceModule>.Ins.IsJoinAlliance;
    }

    public void OnActiveRTCamera()
    {
        if (m_domain != null)
        {
            m_domain.OnActiveRTCamera();
        }
    }

    #region 返回鍵
    public void SetReturnTxt(eGameText.UIPhrase.AllianceUI ieTitle)
    {
        m_returnBtn.SetReturnBtnTitleName(GetGameText(ieTitle));
    }

    public void SetDefaultReturn()
    {
        m_returnBtn.SetReturnBtnTitleName(eSystemIDData.Alliance);
    }

    private void OnClick_Return()
    {
        PlaySE("02_ClickBack");
        // Back steps out one level at a time: a domain sub-page returns to the domain, and the
        // create page returns to the join page with the default title restored. Only when neither
        // applies does the system close.
        if (m_domain != null && m_domain.IsOnSecondLayer())
        {
            m_domain.SetToFirstLayer();
        }
        else if (m_first != null && m_first.IsOnCreatePage())
        {
            m_first.OffCreateAlliancePage();
            SetDefaultReturn();
        }
        else
        {
            CloseSystem();
        }
    }
    #endregion

    /// <summary>徽章選擇(創建公會與大廳共用)：第一次在 iRoot 底下建立，之後沿用；iSetLayout 帶入開啟者</summary>
    public static void OpenSelectBadge(Alliance_SubUI_SelectBadge iSelectBadgeUI, GameObject iRoot, Action<Alliance_SubUI_SelectBadge> iSetLayout)
    {
        // Example: the first call from the create page passes null, so the prefab is built under
        // iRoot and handed to iSetLayout. The caller's lambda stores it, and the next call passes
        // that stored instance and skips the load.
        if (iSelectBadgeUI != null)
        {
            iSetLayout(iSelectBadgeUI);
            return;
        }
        Singleton<UIPrefabCreatorModule>.Ins.CreateSubUI("Alliance_SubUI_SelectBadge", (GameObject iViewGO) =>
        {
            Alliance_SubUI_SelectBadge _selectBadgeUI = iViewGO.AddComponent<Alliance_SubUI_SelectBadge>();
            Utility.AddChild(iViewGO, iRoot, false);
            iSetLayout(_selectBadgeUI);
        });
    }

    public void RemoveSystemRedDot()
    {
        Singleton<RedDotModule>.Ins.RemoveHomePageRedDot(eSystemIDData.Alliance);
    }

    public void CloseSystem()
    {
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetChatBounceFalse);
        OnUIDismiss(() => DesrtoyUIView_MySelf());
    }

    /// <summary>加入或創建公會成功後，從加入公會頁換到領地</summary>
    public void OnJoinAlliance()
    {
        // Module state is switched to joined before the page swap.
        Singleton<AllianceModule>.Ins.ToJoinAlliance();
        if (m_first != null)
        {
            Destroy(m_first.gameObject);
            // Clearing m_first keeps OnClick_Return from asking a destroyed join page about its
            // create page.
            m_first = null;
        }
        // The create page may have changed the return title through SetReturnTxt, so it is reset
        // here.
        SetDefaultReturn();
        OpenDomain();
        // Global settings are reapplied in the OnStart state for the new domain view.
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, eSettingState.OnStart);
    }

    private void OpenDomain()
    {
        // The loading view stays on through the whole chain: the domain is created, domain info is
        // requested, red dots are updated and the lobby is requested. Only after that does
        // OnSubUICreateEnd turn the loading view off.
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        CreateSubUI<Alliance_SubUI_Domain>("Alliance_SubUI_Domain", (Alliance_SubUI_Domain iDomain) =>
        {
            m_domain = iDomain;
            Utility.AddChild(iDomain.gameObject, m_root_SubUI, false);
            iDomain.SetSystemClickRedDot();
            iDomain.Require_DomainInfo(true, () =>
            {
                // 捐獻與礦坑的紅點依領地資料的剩餘次數
                iDomain.OnUpdateRedDotState();
                iDomain.Require_AllianceLobby(OnSubUICreateEnd);
            });
        });
    }

    private void OpenFirst()
    {
        // Turned off by OnSubUICreateEnd once Alliance_SubUI_First reports through its
        // OnUICreateEnd.
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        CreateSubUI<Alliance_SubUI_First>("Alliance_SubUI_First", (Alliance_SubUI_First iFirst) =>
        {
            m_first = iFirst;
            Utility.AddChild(iFirst.gameObject, m_root_SubUI, false);
            iFirst.OnSettingLayout(this);
        });
    }

    /// <summary>第一個子畫面的資料回來後才算初始化完成</summary>
    public void OnSubUICreateEnd()
    {
        // The loading view is hidden on every call, including the second one after a join.
        Singleton<LoadingViewModule>.Ins.Loading(false, false);
        if (!m_isInitEnd)
        {
            m_isInitEnd = true;
            UIInitEnd();
        }
    }
}
