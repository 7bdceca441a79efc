/*
 * Owns the loading overlays shown by a single view created in Awake. Each kind has its own flag,
 * so repeated show or hide requests are ignored instead of reaching the view twice. Loading and
 * TipLoading share one flag. The counted variants use reference counts, so several callers can
 * overlap and the overlay hides only when the last one finishes. isGameLogicLoading folds most
 * flags and both counts into one busy check, and every show or hide call needs the view to exist
 * already.
 */
using UnityEngine;
using System;

/// <summary>
/// [系統模組] 過場動畫模組
/// </summary>
public sealed class LoadingViewModule : DataModuleBase
{
    public static LoadingViewModule Ins { get { return Singleton<LoadingViewModule>.Ins; } }
    /// <summary>
    /// Set only when the creation callback in Awake runs; every show or hide method calls it.
    /// </summary>
    LaowdingUI m_View;
    private bool m_isLoading = false; //讀取中
    private bool m_isAlphaLoading = false; //公共loading

    private bool m_SystemGlobalDialog_IsAlphaLoading = false;		// 共用彈跳窗的 Loading
    private bool m_SystemIcon_IsAlphaLoading = false;		// 功能按鈕 的 Loading

    private bool m_IsAlphaLoading_Force = false;	// 強制性 Loading
    private bool m_IsAlphaLoading_Betty = false;	// 備援開關

    private bool m_IsAlphaLoading_Clark = false;    // 新模組用

    /// <summary>
    /// Reference counts for the counted overlays; each must return to zero through matching Sub
    /// calls for its overlay to hide.
    /// </summary>
    private int m_loadingCount = 0;
    private int m_Tip_loadingCount = 0;

    void Awake()
    {
        // The view is created outside the UI stack. The inherited init-complete callback, if set,
        // fires only after the view exists.
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<LaowdingUI>("LoadingPage_Main", delegate(LaowdingUI iloadingView)
        {
            m_View = iloadingView;

            if (InitComplete_OutCallBack != null)
                InitComplete_OutCallBack();
        });
    }

    #region 强制实作父类别方法
    public override void OnDataModuleMessage(params object[] iObjects)
    {

    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }
    #endregion

    public bool isLoading
    {
        get
        {
            return m_isLoading;
        }
    }

    /// <summary>
    /// 不帶參數時切換：開著就關閉(例：首頁按鈕的 Loading(true) 之後)，關著就開啟(例：關卡準備送出前)
    /// </summary>
    public void Loading()
    {
        // Toggles the shared flag, so after TipLoading(true) this call hides, since both use the
        // same flag.
        Loading(!m_isLoading);
    }

    public void Loading(bool iShow, bool iIsAllBalck = false)
    {
        Debug.Log("呼叫Loading：" + iShow + ((iIsAllBalck == true) ? "(背景全黑)" : ""));
        // A request for the current state returns early, so the view only receives real changes.
        if (m_isLoading == iShow) return;
        m_isLoading = iShow;

        m_View.Loading(iShow, iIsAllBalck);
    }

    public void TipLoading(bool iShow = true, int iCondition = -1)
    {
        Debug.Log("呼叫TipLoading：" + iShow + "  背景一定全黑");
        // Shares m_isLoading with Loading. TipLoading(true) while Loading(true) is active is
        // ignored, and TipLoading(false) clears the flag set by Loading(true).
        if (m_isLoading == iShow)
        {
            Debug.Log("呼叫TipLoading-->無效，已經是Loading狀態");
            return;
        }
        m_isLoading = iShow;

        m_View.TipLoading(iShow, iCondition);
    }

    public bool isAlphaLoading
    {
        get
        {
            return m_isAlphaLoading;
        }
    }

    public void AlphaLoading(bool iShow = true)
    {
        Debug.Log("呼叫AlphaLoading：" + iShow);
        if (m_isAlphaLoading == iShow) return;
        m_isAlphaLoading = iShow;

        m_View.AlphaLoading(iShow);
    }

    public bool isSystemGlobalDialog_AlphaLoading
    {
        get
        {
            return m_SystemGlobalDialog_IsAlphaLoading;
        }
    }

    public void SystemGlobalDialogAlphaLoading(bool iShow)
    {
        Debug.Log("呼叫GlobalDialogLoading(共用彈跳窗專用)：" + iShow);
        if (m_SystemGlobalDialog_IsAlphaLoading == iShow) return;
        m_SystemGlobalDialog_IsAlphaLoading = iShow;

        m_View.SystemGlobalDialogAlphaLoading(iShow);
    }

    public bool isSystemIcon_AlphaLoading
    {
        get
        {
            return m_SystemIcon_IsAlphaLoading;
        }
    }

    public void SystemIcon_AlphaLoading(bool iShow)
    {
        if (m_SystemIcon_IsAlphaLoading == iShow) return;
        m_SystemIcon_IsAlphaLoading = iShow;

        m_View.SystemIcon_AlphaLoading(iShow);
    }

    public bool is_AlphaLoading_Force
    {
        get
        {
            return m_IsAlphaLoading_Force;
        }
    }

    public void AlphaLoading_Force(bool iShow)
    {
        Debug.Log("呼叫Force AlphaLoading：" + iShow);
        if (m_IsAlphaLoading_Force == iShow) return;
        m_IsAlphaLoading_Force = iShow;

        m_View.AlphaLoading_Force(iShow);
    }

    public bool is_AlphaLoading_Betty
    {
        get
        {
            return m_IsAlphaLoading_Betty;
        }
    }

    public void AlphaLoading_Betty(bool iShow)
    {
        Debug.Log("呼叫Dana AlphaLoading：" + iShow);
        if (m_IsAlphaLoading_Betty == iShow) return;
        m_IsAlphaLoading_Betty = iShow;

        m_View.AlphaLoading_Betty(iShow);
    }

    public bool is_AlphaLoading_Clark
    {
        get
        {
            return m_IsAlphaLoading_Clark;
        }
    }

    public void AlphaLoading_Clark(bool iShow)
    {
        Debug.Log("呼叫Evan AlphaLoading：" + iShow);
        if (m_IsAlphaLoading_Clark == iShow) return;
        m_IsAlphaLoading_Clark = iShow;

        m_View.AlphaLoading_Force(iShow);
    }

    public bool isGameLogicLoading
    {
        get
        {
            // Busy if any checked flag is set or either count is positive; the system icon flag is
            // not part of this check.
            if (isLoading == false &&
                isSystemGlobalDialog_AlphaLoading == false &&
                isAlphaLoading == false &&
                is_AlphaLoading_Force == false &&
                is_AlphaLoading_Clark == false &&
                is_AlphaLoading_Betty == false &&
                m_loadingCount <= 0 && m_Tip_loadingCount <= 0)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// 新制的Loading，可以讓呼叫端自由控制開關
    /// </summary>
    public void LoadingCount_Add()
    {
        Debug.Log("[Loading] Add  Loading count，現在數值：" + m_loadingCount);

        // Only the step from 0 to 1 shows the overlay; later adds just count. Example: Add, Add,
        // Sub keeps it shown, and the second Sub hides it.
        m_loadingCount++;
        if (m_loadingCount == 1)
        {
            m_View.CountedLoading(true);
        }

        // A count still at or below zero means earlier Sub calls outnumbered Adds; in that case
        // the overlay is not shown.
        if (m_loadingCount <= 0)
        {
            Debug.LogError("加上Loading count 之後，數值依然 <= 0，現在數值：" + m_loadingCount);
        }
    }

    public void LoadingCount_Sub()
    {
        m_loadingCount--;

        Debug.Log("[Loading] Sub  Loading count，現在數值：" + m_loadingCount);

        // Hides only on reaching exactly zero; dropping further below zero hides nothing more and
        // is logged as an error.
        if (m_loadingCount == 0)
        {
            m_View.CountedLoading(false);
        }

        if (m_loadingCount < 0)
        {
            Debug.LogError("Loading count 已經被扣到變成負的，現在數值：" + m_loadingCount);
        }
    }

    /// <summary>
    /// 可以把這個想成，就是有 Tip 的 Loading (在 iCondition 之下)
    /// </summary>
    public void Tip_LoadingCount_Add(int iCondition = -1)
    {
        m_Tip_loadingCount++;
        Debug.Log("[Loading] Add  Tip Loading count，現在數值：" + m_Tip_loadingCount);

        // iCondition reaches the view only on the first add; later adds while the count is
        // positive ignore their condition.
        if (m_Tip_loadingCount == 1)
        {
            m_View.Counted_TipLoading(true, iCondition);
        }

        if (m_Tip_loadingCount <= 0)
        {
            Debug.LogError("加上Tip Loading count 之後，數值依然 <= 0，現在數值：" + m_Tip_loadingCount);
        }
    }

    public void Tip_LoadingCount_Sub()
    {
        m_Tip_loadingCount--;
        Debug.Log("[Loading] Sub  Tip Loading count，現在數值：" + m_Tip_loadingCount);

        if (m_Tip_loadingCount == 0)
        {
            // Hiding always passes -1 as the condition.
            m_View.Counted_TipLoading(false, -1);
        }

        if (m_Tip_loadingCount < 0)
        {
            Debug.LogError("Tip Loading count 已經被扣到變成負的，現在數值：" + m_Tip_loadingCount);
        }
    }
}
