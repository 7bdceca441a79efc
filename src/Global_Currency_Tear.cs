/*
 * Shows the owned amount of the item chosen by m_itemID in Diamond_Text, polling the item module
 * every frame and rewriting the text only when the amount changes.
 */
using RPSUtility;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describe : 時光碎片UI(道具由Prefab上的 m_itemID 指定)
/// </summary>
public class Global_Currency_Tear : Global_Currency_Base
{
    /// <summary>
    /// Set in the inspector; it decides which item is counted.
    /// </summary>
    [SerializeField]
    private int m_itemID;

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
        m_text = GetGO(transform, "Diamond_Text");
        SetText();
        InitPosScale();
    }

    public void SetText()
    {
        // 每次都向背包取，道具數量變動時文字跟著更新
        m_item = Singleton<ItemModule>.Ins.GetItem(m_itemID);
        if (m_amount == m_item.amount) { return; }
        m_amount = m_item.amount;
        m_text.GetComponent<Text>().text = m_item.amount.ToString();
    }
}
