using RPSUtility;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describe : VIP(榮譽)等級UI
/// </summary>
public class Global_Currency_HV : Global_Currency_Base
{
    private void Awake()
    {
        InitBase();
        Init();
    }

    private void Update()
    {
        SetText();
    }

    private void Init()
    {
        m_text = GetGO(transform, "Hv_Text");
        SetText();
        InitPosScale();
    }

    public void SetText()
    {
        if (m_amount == m_playerModule.vip) { return; }
        m_amount = m_playerModule.vip;
        m_text.GetComponent<Text>().text = m_amount.ToString();
    }
}
