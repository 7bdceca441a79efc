using RPSUtility;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describe : 玩家等級UI
/// </summary>
public class Global_Currency_LV : Global_Currency_Base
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
        m_text = GetGO(transform, "Lv_Text");
        SetText();
        InitPosScale();
    }

    public void SetText()
    {
        if (m_amount == m_playerModule.lv) { return; }
        m_amount = m_playerModule.lv;
        m_text.GetComponent<Text>().text = m_amount.ToString();
    }
}
