/*
 * Draws one player level value. Awake finds the child named by TextName and draws it, then Update
 * re-reads Level every frame and rewrites the label only when the value differs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describe : 顯示玩家一個等級數值的UI(文字物件名稱與數值由子類提供)
/// </summary>
public abstract class Global_Currency_Level : Global_Currency_Base
{
    protected abstract string TextName { get; }

    protected abstract int Level { get; }

    private void Awake()
    {
        InitBase();
        m_text = GetGO(transform, TextName);
        SetText();
        InitPosScale();
    }

    private void Update()
    {
        SetText();
    }

    void SetText()
    {
        if (m_amount == Level) { return; }
        m_amount = Level;
        m_text.GetComponent<Text>().text = m_amount.ToString();
    }
}
