/*
 * Shows and hides the loading masks that make up the loading page, one child object per enum
 * member. Every mask starts hidden, and each public method switches its own mask. Both tip masks
 * share one tip text, which is drawn at random by weight from TipLoadingPictureData for the given
 * condition. Masks that are missing are skipped without error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 過場Loading畫面(LoadingPage_Main)：LoadingViewModule 的各種 Loading 遮罩
/// </summary>
public class LaowdingUI : MainUIBase
{
    /// <summary>
    /// 各遮罩的物件名稱
    /// </summary>
    private enum eLoadingObj
    {
        /// <summary>
        /// The value of each member is used as an index into m_loadingObjs, so the order of the
        /// members matters.
        /// </summary>
        Loading,            //一般Loading
        Loading_BlackBG,    //一般Loading的全黑背景
        TipLoading,         //有提示的Loading(背景全黑)
        TipLoading_Text,    //提示文字
        AlphaLoading,       //透明遮罩
        GlobalDialog_AlphaLoading,
        SystemIcon_AlphaLoading,
        Force_AlphaLoading,
        Betty_AlphaLoading,
        CountedLoading,
        Counted_TipLoading,
    }

    /// <summary>
    /// Filled in Awake. An entry can be null when its child object is not found.
    /// </summary>
    private GameObject[] m_loadingObjs;

    public override void OnCreateUISend(params object[] iObject)
    {
    }

    public override void OnEscKeyCalled()
    {
    }

    public override void OnDirectlyCloseThisUI()
    {
        // Closing destroys the whole loading page object.
        Destroy(this.gameObject);
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
    }

    void Awake()
    {
        m_loadingObjs = GetGOs<eLoadingObj>();
        // Every mask starts hidden, so showing any of them needs an explicit call.
        foreach (eLoadingObj _obj in Enum.GetValues(typeof(eLoadingObj)))
        {
            SetObjActive(_obj, false);
        }
    }

    void Start()
    {
        // Init is reported in Start, after Awake has found and hidden the masks.
        this.UIInitEnd();
    }

    private void SetObjActive(eLoadingObj iObj, bool iShow)
    {
        // A missing array or child is skipped without error.
        if (m_loadingObjs != null && m_loadingObjs[(int)iObj] != null)
        {
            m_loadingObjs[(int)iObj].SetActive(iShow);
        }
    }

    public void Loading(bool iShow, bool iIsAllBalck)
    {
        SetObjActive(eLoadingObj.Loading, iShow);
        // The black background shows only when both flags are true. Hiding Loading also hides the
        // background.
        SetObjActive(eLoadingObj.Loading_BlackBG, iShow && iIsAllBalck);
    }

    public void TipLoading(bool iShow, int iCondition)
    {
        SetObjActive(eLoadingObj.TipLoading, iShow);
        // A new tip is drawn only when showing, so hiding leaves the old text in place.
        if (iShow)
        {
            SetTip(iCondition);
        }
    }

    public void AlphaLoading(bool iShow)
    {
        SetObjActive(eLoadingObj.AlphaLoading, iShow);
    }

    public void SystemGlobalDialogAlphaLoading(bool iShow)
    {
        SetObjActive(eLoadingObj.GlobalDialog_AlphaLoading, iShow);
    }

    public void SystemIcon_AlphaLoading(bool iShow)
    {
        SetObjActive(eLoadingObj.SystemIcon_AlphaLoading, iShow);
    }

    public void AlphaLoading_Force(bool iShow)
    {
        SetObjActive(eLoadingObj.Force_AlphaLoading, iShow);
    }

    public void AlphaLoading_Betty(bool iShow)
    {
        SetObjActive(eLoadingObj.Betty_AlphaLoading, iShow);
    }

    public void CountedLoading(bool iShow)
    {
        SetObjActive(eLoadingObj.CountedLoading, iShow);
    }

    public void Counted_TipLoading(bool iShow, int iCondition)
    {
        SetObjActive(eLoadingObj.Counted_TipLoading, iShow);
        if (iShow)
        {
            SetTip(iCondition);
        }
    }

    /// <summary>
    /// 依條件(iCondition，-1 為不指定)以機率(chance)挑一則提示文字
    /// </summary>
    private void SetTip(int iCondition)
    {
        // TipLoading and Counted_TipLoading both write to this one text object.
        GameObject _tipText = m_loadingObjs != null ? m_loadingObjs[(int)eLoadingObj.TipLoading_Text] : null;
        // -1 leaves the current text as it is.
        if (_tipText == null || iCondition == -1)
        {
            return;
        }

        List<TipLoadingPictureData> _tips = Singleton<SettingsModule>.Ins.GetSettingsData<TipLoadingPictureData>();
        if (_tips == null)
        {
            return;
        }
        List<TipLoadingPictureData> _conditionTips = _tips.Where(_iTip => _iTip.condition == iCondition).ToList();
        int _totalChance = _conditionTips.Sum(_iTip => _iTip.chance);
        // This covers no matching tips, or all chances at zero; in both cases the text stays
        // unchanged.
        if (_totalChance <= 0)
        {
            return;
        }

        // Weighted pick: with chances 1 and 3, the total is 4. A pick of 0 goes below zero at the
        // first tip, and picks of 1 to 3 land on the second.
        int _pick = UnityEngine.Random.Range(0, _totalChance);
        foreach (var _tip in _conditionTips)
        {
            _pick -= _tip.chance;
            if (_pick < 0)
            {
                SetText(_tipText, _tip.tip);
                return;
            }
        }
    }
}
