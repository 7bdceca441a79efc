/*
 * Displays the player's coin count. Update calls SetText every frame, and the text is rebuilt only
 * when the amount differs from the cached one. When the buy-coin project setting is on, the add
 * button opens the coin purchase window through VipModule; when it is off, the button is hidden.
 */
using RPSUtility;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describe : 銅錢幣UI
/// </summary>
public class Global_Currency_Coin : Global_Currency_Base
{
    private void Awake()
    {
        // InitBase must come first, because Init reads m_playerModule.
        InitBase();
        Init();
    }

    private void Update()
    {
        SetText();
    }

    private void Init()
    {
        m_text = GetGO(transform, "Money_Text");
        m_addBtn = GetGO(transform, "EnergyAdd_Btn");

        // Holds the player's coin item itself, so each later amount read reflects its current
        // value.
        m_item = m_playerModule.coins;
        if (RPS_ProjectSettings.Get_BuyCoinState)
        {
            // The click listener is attached only when buying is enabled; the line after hides the
            // button otherwise.
            ExtendFunction.GetorAddComponent<BtnClickEvent>(m_addBtn).SetBtnClick_CallWithCustomObj<eCurrencyType>(eCurrencyType.Coin, OnCurrencyBtnClick);
        }

        m_addBtn.SetActive(RPS_ProjectSettings.Get_BuyCoinState);
        SetText();
        InitPosScale();
    }

    public void SetText()
    {
        // The comparison against the cached amount keeps the per-frame Update from rebuilding the
        // string when the amount has not changed.
        if (m_amount == m_item.amount) { return; }
        m_amount = m_item.amount;
        m_text.GetComponent<Text>().text = (m_item.amount).ToString();
    }

    private void OnCurrencyBtnClick(bool iBtnStatus, eCurrencyType iEnumOnClick)
    {
        switch (iEnumOnClick)
        {
            case eCurrencyType.Coin:
                Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
                break;
            default:
                break;
        }
    }
}
