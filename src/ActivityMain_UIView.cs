/*
 * Hosts the activity page: a tab for each activity that is open now, and beside the tabs the
 * sub-view of the selected activity. Start builds the tabs in a fixed order, opens the activity
 * passed to OnCreateUISend or else the first tab, and sets the red dots. Switching tabs rechecks
 * that the activity is still open, destroys the current sub-view and builds the new one
 * asynchronously. A build that finishes after another tab was chosen is thrown away. OnUpdateUI
 * forwards refreshes to the current sub-view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 活動頁面(Activity_Main)：左側為開放中的活動頁籤，右側放該活動的子介面(IActivitySubUI)
/// OnCreateUISend 的第一個參數為一開始要開啟的活動(eActivityType)
/// </summary>
public class ActivityMain_UIView : ClosableMainUIBase
{
    /// <summary>
    /// 活動頁籤：活動類型與它的子介面
    /// </summary>
    private class ActivityTab
    {
        public eActivityType activityType;
        /// <summary>
        /// Builds the tab's sub-view and hands it to the callback when it is ready; the callback is
        /// how OpenTab learns the build has finished.
        /// </summary>
        public Action<ActivityMain_UIView, Action<SubUIBase>> createSubUI;
        /// <summary>
        /// Null when the tab template or container was not found; such a tab can still be opened as
        /// the start tab, but it has no button, checkmark or red dot.
        /// </summary>
        public GameObject tabBtn;
    }

    private List<ActivityTab> m_lzt_Tab = new List<ActivityTab>();
    private ActivityTab m_nowTab;
    private SubUIBase m_nowSubUI;

    /// <summary>
    /// Stays None unless OnCreateUISend received an eActivityType first; the value is read only in
    /// Start.
    /// </summary>
    private eActivityType m_startActivityType = eActivityType.None;

    private GameObject m_tabListMain;
    private GameObject m_tabListSample;
    private GameObject m_subUIRoot;

    /// <summary>
    /// 目前開啟的活動
    /// </summary>
    public eActivityType ActivityType
    {
        get { return m_nowTab != null ? m_nowTab.activityType : eActivityType.None; }
    }

    public override void OnCreateUISend(params object[] iObject)
    {
        // Any other first argument, or none, leaves the start type at None, which no tab has, so
        // Start opens the first tab.
        if (iObject.Length > 0 && iObject[0] is eActivityType)
        {
            m_startActivityType = (eActivityType)iObject[0];
        }
    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        IActivitySubUI _subUI = m_nowSubUI as IActivitySubUI;
        if (_subUI != null)
        {
            _subUI.UpdateUI();
        }
        Singleton<VipModule>.Ins.ShowVipLevelUp();
    }

    void Awake()
    {
        m_tabListMain = GetGO(GetGO("Sort_Mask").transform, "content");
        m_tabListSample = GetGO(GetGO("Sort_Mask").transform, "Button");
        m_subUIRoot = GetGO("SubUI_Root");

        CreateReturnButton_AndAutoAddParent();
        CreateHomeButton_AndAutoAddParent();
    }

    void Start()
    {
        SetTabs();

        // When the requested activity has no tab, because it is closed or was not named, the first
        // open tab is used; with no open tabs, nothing opens.
        ActivityTab _startTab = m_lzt_Tab.FirstOrDefault(_iTab => _iTab.activityType == m_startActivityType);
        if (_startTab == null && m_lzt_Tab.Count > 0)
        {
            _startTab = m_lzt_Tab[0];
        }
        if (_startTab != null)
        {
            OpenTab(_startTab);
        }
        SetBtnTabRedDot();

        this.UIInitEnd();
    }

    /// <summary>
    /// 開啟後的共用設定：上方玩家資訊與貨幣列
    /// </summary>
    public void OnGlobalSetting_forInitialSubUI()
    {
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetPlayerInfoActiveTrue);
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
            Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
            eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy);
    }

    #region 頁籤

    private void SetTabs()
    {
        AddTab(eActivityType.Eat, (iView, iDone) => iView.CreateSubUI<BBQSystemMain_UIView>("BBQSystemMain", iDone));
        AddTab(eActivityType.NewIAP, (iView, iDone) => iView.CreateSubUI<NewIAP_UIView>("NewIAP", iDone));
        AddTab(eActivityType.GrownUp, (iView, iDone) => iView.CreateSubUI<VIPGrownUp_UIView>("VIPGrownUp", iDone));
        AddTab(eActivityType.EveryDayDeposit, (iView, iDone) => iView.CreateSubUI<DepositMain_UIView>("DepositMain", iDone));
        AddTab(eActivityType.MonthCard, (iView, iDone) => iView.CreateSubUI<MonthCardMain_UIView>("MonthCardMain", iDone));
        // 橫幅指定的禮包類型在開啟完成後就清除，所以在這裡先記下
        int _giftTypeID = Singleton<LoginReWardModule>.Ins.m_SelectGiftPackageTypeId;
        // The lambda captures the id read now, so every later opening of this tab passes that same
        // gift type to SetStartType.
        AddTab(eActivityType.GiftPackage, (iView, iDone) => iView.CreateSubUI<GiftPackageMain_UIView>("GiftPackageMain", iSubUI =>
        {
            iSubUI.SetStartType(_giftTypeID);
            iDone(iSubUI);
        }));
    }

    /// <summary>
    /// 只加入開放中的活動；吃烤肉不是限時活動，一直都有
    /// </summary>
    private void AddTab(eActivityType iActivityType, Action<ActivityMain_UIView, Action<SubUIBase>> iCreateSubUI)
    {
        // Eat is always open, and EveryDayDeposit is open when DepositMain_UIView reports any open
        // deposit type; every other type asks ActivityModule. Closed activities get no tab at all.
        bool _isOpen = iActivityType == eActivityType.Eat;
        if (iActivityType == eActivityType.EveryDayDeposit)
        {
            _isOpen = DepositMain_UIView.GetOpenDepositTypes().Count > 0;
        }
        else if (!_isOpen)
        {
            _isOpen = Singleton<ActivityModule>.Ins.getActivityOpenOrClose((int)iActivityType);
        }
        if (!_isOpen)
        {
            return;
        }

        ActivityTab _tab = new ActivityTab() { activityType = iActivityType, createSubUI = iCreateSubUI };
        if (m_tabListSample != null && m_tabListMain != null)
        {
            _tab.tabBtn = GameObject.Instantiate<GameObject>(m_tabListSample);
            Utility.AddChild(_tab.tabBtn, m_tabListMain);
            _tab.tabBtn.SetActive(true);
            _tab.tabBtn.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(iActivityType, OnTabBtnClick);
        }
        m_lzt_Tab.Add(_tab);
    }

    private void OnTabBtnClick(bool iBtnStatus, eActivityType iActivityType)
    {
        if (iActivityType == ActivityType)
        {
            return;
        }
        Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage", string.Empty);
        // The switch happens only in this callback, after checkActivityOpenOrClose confirms the
        // activity; the current tab stays shown meanwhile.
        checkActivityOpenOrClose((int)iActivityType, () =>
        {
            OpenTab(m_lzt_Tab.FirstOrDefault(_iTab => _iTab.activityType == iActivityType));
        });
    }

    private void OpenTab(ActivityTab iTab)
    {
        if (iTab == null)
        {
            return;
        }
        // m_nowTab is set before the build starts, so the completion callback can tell whether
        // this tab is still the chosen one.
        m_nowTab = iTab;
        foreach (var _tab in m_lzt_Tab)
        {
            if (_tab.tabBtn != null)
            {
                GameObject _checkmark = GetGO(_tab.tabBtn.transform, "Checkmark");
                if (_checkmark != null)
                {
                    _checkmark.SetActive(_tab == iTab);
                }
            }
        }

        if (m_nowSubUI != null)
        {
            Destroy(m_nowSubUI.gameObject);
            m_nowSubUI = null;
        }

        // The loading count is raised once per build and lowered in the callback before the stale
        // check, so it balances whether or not the result is kept.
        Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
        iTab.createSubUI(this, (SubUIBase iSubUI) =>
        {
            Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
            // 建立期間已切到其他頁籤
            if (m_nowTab != iTab)
            {
                // For example, clicking A and then B before A's sub-view is built leaves m_nowTab
                // at B, so A's late result is destroyed here.
                Destroy(iSubUI.gameObject);
                return;
            }
            m_nowSubUI = iSubUI;
            if (m_subUIRoot != null)
            {
                Utility.AddChild(iSubUI.gameObject, m_subUIRoot);
            }
            IActivitySubUI _activitySubUI = iSubUI as IActivitySubUI;
            if (_activitySubUI != null)
            {
                _activitySubUI.CreatUI(m_subUIRoot);
            }
        });
    }

    /// <summary>
    /// 依 ActivityModule 的紅點狀態更新各頁籤的紅點
    /// </summary>
    public void SetBtnTabRedDot()
    {
        foreach (var _tab in m_lzt_Tab)
        {
            if (_tab.tabBtn == null)
            {
                continue;
            }
            GameObject _redPoint = GetGO(_tab.tabBtn.transform, "redPoint");
            if (_redPoint != null)
            {
                _redPoint.SetActive(IsRedDotOn(_tab.activityType));
            }
        }
    }

    private bool IsRedDotOn(eActivityType iActivityType)
    {
        ActivityModule _activityModule = Singleton<ActivityModule>.Ins;
        // Row 0 is never read. Each later row holds an activity type in column 0 and an on flag of
        // 1 in column 1, and the first row matching the type decides.
        for (int i = 1; i < _activityModule.GetActivityRedDotListCount(); i++)
        {
            if (_activityModule.GetActivityRedDotValue(i, 0) == (int)iActivityType)
            {
                return _activityModule.GetActivityRedDotValue(i, 1) == 1;
            }
        }
        return false;
    }

    #endregion

    /// <summary>
    /// 活動仍開放時執行 iOpenCallBack；已關閉時由 ActivityModule 提示並回到首頁
    /// </summary>
    public void checkActivityOpenOrClose(int iActivityID, Action iOpenCallBack)
    {
        // 吃烤肉不是限時活動
        if (iActivityID == (int)eActivityType.Eat)
        {
            iOpenCallBack();
            return;
        }
        // These are the same rules as in AddTab: Eat always passes, and EveryDayDeposit passes
        // while any deposit type is open. Everything else, including a deposit with none open,
        // goes to ActivityModule.
        if (iActivityID == (int)eActivityType.EveryDayDeposit && DepositMain_UIView.GetOpenDepositTypes().Count > 0)
        {
            iOpenCallBack();
            return;
        }
        Singleton<ActivityModule>.Ins.CheckPacketOpenOrClose((eActivityType)iActivityID, iOpenCallBack);
    }
}
