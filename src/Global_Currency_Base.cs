/*
 * Shared fields and setup for the currency counters. Each subclass calls InitBase first, which
 * resets the cached amount and fetches PlayerModule, and then ends its setup with InitPosScale,
 * which resets local position and scale.
 */
using RPSUtility;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describe : 貨幣圖示父類
/// </summary>
public class Global_Currency_Base : SubUIBase
{
    #region 變數
    protected Item m_item;
    protected GameObject m_text;
    protected GameObject m_red_text;
    protected GameObject m_addBtn;
    protected GameObject m_infoBtn;
    protected PlayerModule m_playerModule;
    /// <summary>
    /// -1 marks that nothing has been shown yet, so the first SetText in a subclass normally writes
    /// the text.
    /// </summary>
    protected int m_amount = -1;
    protected bool m_selected;
    public bool selected
    {
        get { return m_selected; }
        // Assigning the same value returns early; otherwise the value is only stored, with no
        // other effect.
        set { if (value == m_selected) { return; } m_selected = value; }
    }
    #endregion

    protected void InitBase()
    {
        m_amount = -1;
        m_playerModule = Singleton<PlayerModule>.Ins;
    }

    protected void InitPosScale()
    {
        //2017.10.6 窗口已經是每組Currency 的Parent,此時再設定位置在不同解析度會無效
        transform.localPosition = Vector3.zero;
        GetComponent<RectTransform>().localScale = Vector3.one;
    }
}
