/*
 * Displays the player's diamond count, rebuilding the text only when the amount changes. When the
 * buy-diamond setting is on, the add button opens the store screen. The store is created on the UI
 * stack with a loading indicator that stays on until creation completes. A click is ignored when
 * the store is already the topmost main UI.
 */
using RPSUtility;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describe : 玉璽UI
/// </summary>
public class Global_Currency_Diamond : Global_Currency_Base
{
    private static System.Action<IAPStore_UIView> doa;
    private void Awake()
    {
        InitBase();
        // InitBase sets m_playerModule, which Init reads to get the diamond item.
        Init();
    }

    private void Update()
    {
        SetText();
    }

    private void Init()
    {
        m_text = GetGO(transform, "Diamond_Text");
        m_addBtn = GetGO(transform, "EnergyAdd_Btn");

        // Keeps the player's diamond item itself, so each frame's amount read is current.
        m_item = m_playerModule.diamond;

        if (RPS_ProjectSettings.Get_BuyDiamondState)
        {
            // The listener is added only when buying is enabled; the next line hides the button
            // otherwise.
            m_addBtn.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eCurrencyType>(eCurrencyType.Diamond, OnCurrencyBtnClick);
        }
        m_addBtn.SetActive(RPS_ProjectSettings.Get_BuyDiamondState);
        SetText();
        InitPosScale();
    }

    public void SetText()
    {
        // Returns early on an unchanged amount, so the per-frame Update does not rebuild the
        // string.
        if (m_amount == m_item.amount) { return; }
        m_amount = m_item.amount;
        m_text.GetComponent<Text>().text = (m_item.amount).ToString();
    }

    private void OnCurrencyBtnClick(bool iBtnStatus, eCurrencyType iEnumOnClick)
    {
        switch (iEnumOnClick)
        {
            case eCurrencyType.Diamond:
                // Returns early when the store is already the topmost main UI, so a second copy is
                // not pushed onto the stack.
                if (Singleton<UIViewStackModule>.Ins.GetStackToppestMainUI() == typeof(IAPStore_UIView))
                {
                    return;
                }
                // The loading indicator is turned on before the asynchronous create, and the
                // creation callback turns it off.
                Singleton<LoadingViewModule>.Ins.Loading(true);
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<IAPStore_UIView>("Gift_Main", delegate (IAPStore_UIView vip) { Singleton<LoadingViewModule>.Ins.Loading(false); });
                break;
            default:
                break;
        }
    }
}
