/*
 * Keeps the energy label in step with the player's energy item and its auto-recover limit, and
 * keeps the countdown label in step with the recover timer. Awake sets up the shared base and then
 * runs Init, which finds the labels, binds the add button to the buy window and draws once. After
 * that, Update redraws every frame, but SetText only rewrites the label when the amount or the
 * limit differs from what it last wrote.
 */
using System;
using RPSUtility;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describe : 體力UI(目前體力 / 自動恢復上限，未滿時顯示下一點的恢復倒數)
/// </summary>
public class Global_Currency_Energy : Global_Currency_Base
{
    private GameObject m_timeText;
    private AutoRecoverModule m_autoRecoverModule;
    /// <summary>
    /// Holds the last limit written to the label; together with the cached amount, it lets SetText
    /// skip unchanged frames.
    /// </summary>
    private int m_energyLimit = -1;

    private void Awake()
    {
        InitBase();
        Init();
    }

    private void Update()
    {
        SetText();
        SetTimeText();
    }

    private void Init()
    {
        m_text = GetGO(transform, "Energy_Text");
        m_timeText = GetGO(transform, "Time_Text");
        m_addBtn = GetGO(transform, "EnergyAdd_Btn");
        m_autoRecoverModule = Singleton<AutoRecoverModule>.Ins;

        m_item = m_playerModule.energy;
        ExtendFunction.GetorAddComponent<BtnClickEvent>(m_addBtn).SetBtnClick_CallWithCustomObj<eCurrencyType>(eCurrencyType.Energy, OnCurrencyBtnClick);
        SetText();
        SetTimeText();
        InitPosScale();
    }

    public void SetText()
    {
        int _limit = m_playerModule.AutoRecoverEnergyLimit;
        if (m_amount == m_item.amount && m_energyLimit == _limit) { return; }
        m_amount = m_item.amount;
        m_energyLimit = _limit;
        m_text.GetComponent<Text>().text = m_item.amount + "/" + _limit;
    }

    private void SetTimeText()
    {
        if (m_timeText == null)
        {
            return;
        }
        bool _isRecovering = m_autoRecoverModule.IsExistEnergyRecoverTime();
        m_timeText.SetActive(_isRecovering);
        if (_isRecovering)
        {
            TimeSpan _span = m_autoRecoverModule.EnergyRecoverCountDown;
            // Minutes are whole total minutes, so a span of 1h 05m 30s shows as 65:30.
            m_timeText.GetComponent<Text>().text = string.Format("{0:00}:{1:00}", (int)_span.TotalMinutes, _span.Seconds);
        }
    }

    /// <summary>
    /// 體力從上限被消耗時，開始自動恢復的計時
    /// </summary>
    public void OnTriggerRecover()
    {
        // A timer is triggered only if none is running and energy is below the limit, so a running
        // countdown is not triggered again.
        if (!m_autoRecoverModule.IsExistEnergyRecoverTime() && m_playerModule.GetDiff_EnergyLimitAndCurrent() > 0)
        {
            m_autoRecoverModule.TriggerRecover();
        }
        SetTimeText();
    }

    private void OnCurrencyBtnClick(bool iBtnStatus, eCurrencyType iEnumOnClick)
    {
        switch (iEnumOnClick)
        {
            case eCurrencyType.Energy:
                Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Energy);
                break;
            default:
                break;
        }
    }
}
